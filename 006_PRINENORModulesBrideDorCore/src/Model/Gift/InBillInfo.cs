/*
 * Holds a stock-in bill header: bill, external bill and invoice numbers, shop and storage, an
 * in-class and supplier, register and check operators with their dates, a bill amount, print
 * tracking, status and remark, and a list of BillItemInfo lines. It carries no logic: string
 * getters map null to string.Empty, numbers default to 0, dates to DateTime.MinValue, and Items
 * starts as an empty list. Register, check and print fields sit side by side with nothing here
 * enforcing their order, such as a check date falling after the register date.
 */
using System;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.Core.Model.Gift
{
    /// <summary>
    /// 入库单（收费项目、礼品共用库存）
    /// </summary>
    [Serializable]
    public class InBillInfo
    {
        private int _RID;
        private string _Bill_No;
        private string _Out_Bill_No;
        private string _Invoice_No;
        private string _Shop_Code;
        private string _Shop_Name;
        private string _Storage_Code;
        private string _Storage_Name;
        private string _In_Class_Code;
        private string _In_Class_Name;
        /// <summary>
        /// Supplier_Type, Supplier_Code and Supplier_Name are stored independently, with no lookup
        /// tying the name to the code.
        /// </summary>
        private string _Supplier_Type;
        private string _Supplier_Code;
        private string _Supplier_Name;
        private string _Register_Code;
        private string _Register_Name;
        private DateTime _Register_Date;
        private string _Checker_Code;
        private string _Checker_Name;
        private DateTime _Check_Date;
        private decimal _Bill_Amount;
        private int _Print_Count;
        private DateTime _Last_Print_Date;
        private string _Status;
        private string _Remark;
        /// <summary>
        /// Items starts empty so lines can be added right away; the setter accepts null, after
        /// which the getter returns null, and lines added here keep whatever MasterID they already
        /// had.
        /// </summary>
        private List<BillItemInfo> _Items = new List<BillItemInfo>();

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        public string Bill_No
        {
            get { return (_Bill_No == null) ? string.Empty : _Bill_No; }
            set { _Bill_No = value; }
        }
        public string Out_Bill_No
        {
            get { return (_Out_Bill_No == null) ? string.Empty : _Out_Bill_No; }
            set { _Out_Bill_No = value; }
        }
        public string Invoice_No
        {
            get { return (_Invoice_No == null) ? string.Empty : _Invoice_No; }
            set { _Invoice_No = value; }
        }
        public string Shop_Code
        {
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value; }
        }
        public string Shop_Name
        {
            get { return (_Shop_Name == null) ? string.Empty : _Shop_Name; }
            set { _Shop_Name = value; }
        }
        public string Storage_Code
        {
            get { return (_Storage_Code == null) ? string.Empty : _Storage_Code; }
            set { _Storage_Code = value; }
        }
        public string Storage_Name
        {
            get { return (_Storage_Name == null) ? string.Empty : _Storage_Name; }
            set { _Storage_Name = value; }
        }
        public string In_Class_Code
        {
            get { return (_In_Class_Code == null) ? string.Empty : _In_Class_Code; }
            set { _In_Class_Code = value; }
        }
        public string In_Class_Name
        {
            get { return (_In_Class_Name == null) ? string.Empty : _In_Class_Name; }
            set { _In_Class_Name = value; }
        }
        public string Supplier_Type
        {
            get { return (_Supplier_Type == null) ? string.Empty : _Supplier_Type; }
            set { _Supplier_Type = value; }
        }
        public string Supplier_Code
        {
            get { return (_Supplier_Code == null) ? string.Empty : _Supplier_Code; }
            set { _Supplier_Code = value; }
        }
        public string Supplier_Name
        {
            get { return (_Supplier_Name == null) ? string.Empty : _Supplier_Name; }
            set { _Supplier_Name = value; }
        }
        public string Register_Code
        {
            get { return (_Register_Code == null) ? string.Empty : _Register_Code; }
            set { _Register_Code = value; }
        }
        public string Register_Name
        {
            get { return (_Register_Name == null) ? string.Empty : _Register_Name; }
            set { _Register_Name = value; }
        }
        public DateTime Register_Date
        {
            get { return _Register_Date; }
            set { _Register_Date = value; }
        }
        public string Checker_Code
        {
            get { return (_Checker_Code == null) ? string.Empty : _Checker_Code; }
            set { _Checker_Code = value; }
        }
        public string Checker_Name
        {
            get { return (_Checker_Name == null) ? string.Empty : _Checker_Name; }
            set { _Checker_Name = value; }
        }
        /// <summary>
        /// Check_Date is non-nullable, so a bill whose check date was never set reads as
        /// DateTime.MinValue rather than null; code that shows or compares it must treat that value
        /// as not set.
        /// </summary>
        public DateTime Check_Date
        {
            get { return _Check_Date; }
            set { _Check_Date = value; }
        }
        /// <summary>
        /// Bill_Amount is stored on its own and not summed from Items; a bill with two lines of
        /// Amount 10 and 15 keeps Bill_Amount at 0 until 25 is assigned, so changing lines means
        /// updating it too.
        /// </summary>
        public decimal Bill_Amount
        {
            get { return _Bill_Amount; }
            set { _Bill_Amount = value; }
        }
        /// <summary>
        /// Print_Count and Last_Print_Date are independent fields; nothing here increments the
        /// count or stamps the date, so both change only when a caller sets them.
        /// </summary>
        public int Print_Count
        {
            get { return _Print_Count; }
            set { _Print_Count = value; }
        }
        public DateTime Last_Print_Date
        {
            get { return _Last_Print_Date; }
            set { _Last_Print_Date = value; }
        }
        public string Status
        {
            get { return (_Status == null) ? string.Empty : _Status; }
            set { _Status = value; }
        }
        public string Remark
        {
            get { return (_Remark == null) ? string.Empty : _Remark; }
            set { _Remark = value; }
        }
        public List<BillItemInfo> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
    }
}
