/*
 * Holds one points donation bill: shop, member, operator and status text, a donation type, a
 * related bill number, and the points given as a whole number. It repeats most of
 * GiftExchangeInfo's fields with the same null-to-empty string getters but shares no base type
 * with it, so a change to the shared fields of one class does not reach the other. It has no lines
 * and no logic between fields.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Sale
{
    /// <summary>
    /// 积分赠送单
    /// </summary>
    [Serializable]
    public class PointDonateInfo
    {
        private int _RID;
        private string _Shop_Code;
        private string _Shop_Name;
        private string _BizNo;
        /// <summary>
        /// Donate_Type and Donate_BizNo are free text; nothing here requires the bill number when a
        /// type is set, or the reverse.
        /// </summary>
        private string _Donate_Type;
        private string _Donate_BizNo;
        private string _CardNo;
        private string _MemberID;
        private string _Name;
        private string _MobileNo;
        /// <summary>
        /// Any int is accepted, zero and negative included; no total or balance is updated from it
        /// here.
        /// </summary>
        private int _Donate_Points;
        private DateTime _Operate_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Remark;
        private string _Bill_Status;
        private string _Bill_Type;
        private string _BCX_BizNo;
        private string _CX_BizNo;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        public string Shop_Code
        {
            // As in the other bill classes, null is kept in the field but read back as empty text:
            // after Shop_Code = null, Shop_Code gives "". The later string properties do the same.
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value; }
        }
        public string Shop_Name
        {
            get { return (_Shop_Name == null) ? string.Empty : _Shop_Name; }
            set { _Shop_Name = value; }
        }
        public string BizNo
        {
            get { return (_BizNo == null) ? string.Empty : _BizNo; }
            set { _BizNo = value; }
        }
        public string Donate_Type
        {
            get { return (_Donate_Type == null) ? string.Empty : _Donate_Type; }
            set { _Donate_Type = value; }
        }
        public string Donate_BizNo
        {
            get { return (_Donate_BizNo == null) ? string.Empty : _Donate_BizNo; }
            set { _Donate_BizNo = value; }
        }
        public string CardNo
        {
            get { return (_CardNo == null) ? string.Empty : _CardNo; }
            set { _CardNo = value; }
        }
        public string MemberID
        {
            get { return (_MemberID == null) ? string.Empty : _MemberID; }
            set { _MemberID = value; }
        }
        public string Name
        {
            get { return (_Name == null) ? string.Empty : _Name; }
            set { _Name = value; }
        }
        public string MobileNo
        {
            get { return (_MobileNo == null) ? string.Empty : _MobileNo; }
            set { _MobileNo = value; }
        }
        public int Donate_Points
        {
            get { return _Donate_Points; }
            set { _Donate_Points = value; }
        }
        /// <summary>
        /// Reads as DateTime.MinValue, the type's default, until set; no current time is filled in
        /// here.
        /// </summary>
        public DateTime Operate_Date
        {
            get { return _Operate_Date; }
            set { _Operate_Date = value; }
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
        public string Remark
        {
            get { return (_Remark == null) ? string.Empty : _Remark; }
            set { _Remark = value; }
        }
        public string Bill_Status
        {
            get { return (_Bill_Status == null) ? string.Empty : _Bill_Status; }
            set { _Bill_Status = value; }
        }
        public string Bill_Type
        {
            get { return (_Bill_Type == null) ? string.Empty : _Bill_Type; }
            set { _Bill_Type = value; }
        }
        public string BCX_BizNo
        {
            get { return (_BCX_BizNo == null) ? string.Empty : _BCX_BizNo; }
            set { _BCX_BizNo = value; }
        }
        /// <summary>
        /// BCX_BizNo and CX_BizNo, like BizNo, are stored as given and not checked against one
        /// another.
        /// </summary>
        public string CX_BizNo
        {
            get { return (_CX_BizNo == null) ? string.Empty : _CX_BizNo; }
            set { _CX_BizNo = value; }
        }
    }
}
