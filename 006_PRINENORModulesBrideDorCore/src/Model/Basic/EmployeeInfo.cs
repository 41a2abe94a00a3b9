/*
 * Serializable holder for one employee record, with no logic beyond its accessors. Every string
 * property maps a null backing field to string.Empty on read. A freshly created instance therefore
 * reports "" for each text field, while the two DateTime fields report DateTime.MinValue.
 * Assigning null is accepted and is simply read back as "".
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Basic
{
    /// <summary>
    /// 员工
    /// </summary>
    [Serializable]
    public class EmployeeInfo
    {
        /// <summary>
        /// The backing fields start as null and only the getters substitute the empty string.
        /// Because [Serializable] serialization works on fields, an unset string travels as null
        /// even though its property reads as empty.
        /// </summary>
        private string _Employee_Code;
        private string _Employee_Name;
        private string _Input_Code;
        private string _Shop_Code;
        private string _Employee_Type;
        private string _Sex;
        /// <summary>
        /// BirthDate is a non-nullable DateTime, so an unknown birth date cannot be told apart from
        /// DateTime.MinValue; Create_Date behaves the same way.
        /// </summary>
        private DateTime _BirthDate;
        private string _IDCardNo;
        private string _MobileNo;
        private string _Contact_Address;
        private string _Dept_Code;
        /// <summary>
        /// Status is kept as a code string; when never set it reads as "", which matches no numeric
        /// code such as "1".
        /// </summary>
        private string _Status;
        private DateTime _Create_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        /// <summary>
        /// Is_SysDefine and Is_Show are flag strings; an unset flag reads as "", so a comparison
        /// against "1" treats it as off.
        /// </summary>
        private string _Is_SysDefine;
        private string _Is_Show;

        public string Employee_Code
        {
            get { return (_Employee_Code == null) ? string.Empty : _Employee_Code; }
            set { _Employee_Code = value; }
        }
        public string Employee_Name
        {
            get { return (_Employee_Name == null) ? string.Empty : _Employee_Name; }
            set { _Employee_Name = value; }
        }
        public string Input_Code
        {
            get { return (_Input_Code == null) ? string.Empty : _Input_Code; }
            set { _Input_Code = value; }
        }
        public string Shop_Code
        {
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value; }
        }
        public string Employee_Type
        {
            get { return (_Employee_Type == null) ? string.Empty : _Employee_Type; }
            set { _Employee_Type = value; }
        }
        public string Sex
        {
            get { return (_Sex == null) ? string.Empty : _Sex; }
            set { _Sex = value; }
        }
        public DateTime BirthDate
        {
            // No null mapping is needed here because DateTime is a value type.
            get { return _BirthDate; }
            set { _BirthDate = value; }
        }
        public string IDCardNo
        {
            get { return (_IDCardNo == null) ? string.Empty : _IDCardNo; }
            set { _IDCardNo = value; }
        }
        public string MobileNo
        {
            get { return (_MobileNo == null) ? string.Empty : _MobileNo; }
            set { _MobileNo = value; }
        }
        public string Contact_Address
        {
            get { return (_Contact_Address == null) ? string.Empty : _Contact_Address; }
            set { _Contact_Address = value; }
        }
        public string Dept_Code
        {
            get { return (_Dept_Code == null) ? string.Empty : _Dept_Code; }
            set { _Dept_Code = value; }
        }
        public string Status
        {
            get { return (_Status == null) ? string.Empty : _Status; }
            set { _Status = value; }
        }
        public DateTime Create_Date
        {
            get { return _Create_Date; }
            set { _Create_Date = value; }
        }
        public string Operator_Code
        {
            get { return (_Operator_Code == null) ? string.Empty : _Operator_Code; }
            set { _Operator_Code = value; }
        }
        public string Operator_Name
        {
            get { return (_Operator_Name == null) ? string.Empty : _Operator_Name; }
            set { _Operator_Name = value; }
        }
        public string Is_SysDefine
        {
            get { return (_Is_SysDefine == null) ? string.Empty : _Is_SysDefine; }
            set { _Is_SysDefine = value; }
        }
        public string Is_Show
        {
            get { return (_Is_Show == null) ? string.Empty : _Is_Show; }
            set { _Is_Show = value; }
        }
    }
}
