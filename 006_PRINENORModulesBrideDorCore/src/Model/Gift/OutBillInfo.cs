/*
 * Holds one outbound stock bill as a serializable data object: header fields such as bill numbers,
 * shop, storage, receiver, register and check data, amount and print data, plus a list of
 * BillItemInfo lines. Every string property reads a null field as string.Empty, while int, decimal
 * and DateTime properties return their stored values as they are. Clone builds a new bill by
 * copying each header property except RID. It copies the item lines only when asked, through each
 * line's own Clone. No setter checks or derives any value, so callers keep the header and lines
 * consistent.
 */
using System;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.Core.Model.Gift
{
    /// <summary>
    /// 出库单
    /// </summary>
    [Serializable]
    public class OutBillInfo
    {
        /// <summary>
        /// Stays 0 on a new instance, and Clone never copies it, so a cloned bill also carries 0
        /// here.
        /// </summary>
        private int _RID;
        private string _Bill_No;
        private string _In_Bill_No;
        private string _Shop_Code;
        private string _Shop_Name;
        private string _Storage_Code;
        private string _Storage_Name;
        private string _Out_Class_Code;
        private string _Out_Class_Name;
        private string _Receiver_Type;
        private string _Receiver_Code;
        private string _Receiver_Name;
        private string _Register_Code;
        private string _Register_Name;
        /// <summary>
        /// DateTime fields such as this one, Check_Date and Last_Print_Date default to
        /// DateTime.MinValue until assigned, and no getter replaces that default.
        /// </summary>
        private DateTime _Register_Date;
        private string _Checker_Code;
        private string _Checker_Name;
        private DateTime _Check_Date;
        /// <summary>
        /// Stored as given: nothing in this class sums Items into it, so a bill with lines still
        /// reads 0 until a caller sets it.
        /// </summary>
        private decimal _Bill_Amount;
        private int _Print_Count;
        private DateTime _Last_Print_Date;
        private string _Status;
        private string _Remark;
        /// <summary>
        /// Starts as an empty list, so a new bill, and a clone made with withItems false, can take
        /// Add calls at once without a null check.
        /// </summary>
        private List<BillItemInfo> _Items = new List<BillItemInfo>();

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        public string Bill_No
        {
            // Every string getter here maps a null field to string.Empty; the field itself still
            // holds null, which is what [Serializable] field-based serialization sees.
            get { return (_Bill_No == null) ? string.Empty : _Bill_No; }
            set { _Bill_No = value; }
        }
        public string In_Bill_No
        {
            get { return (_In_Bill_No == null) ? string.Empty : _In_Bill_No; }
            set { _In_Bill_No = value; }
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
        public string Out_Class_Code
        {
            get { return (_Out_Class_Code == null) ? string.Empty : _Out_Class_Code; }
            set { _Out_Class_Code = value; }
        }
        public string Out_Class_Name
        {
            get { return (_Out_Class_Name == null) ? string.Empty : _Out_Class_Name; }
            set { _Out_Class_Name = value; }
        }
        public string Receiver_Type
        {
            get { return (_Receiver_Type == null) ? string.Empty : _Receiver_Type; }
            set { _Receiver_Type = value; }
        }
        public string Receiver_Code
        {
            get { return (_Receiver_Code == null) ? string.Empty : _Receiver_Code; }
            set { _Receiver_Code = value; }
        }
        public string Receiver_Name
        {
            get { return (_Receiver_Name == null) ? string.Empty : _Receiver_Name; }
            set { _Receiver_Name = value; }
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
        public DateTime Check_Date
        {
            get { return _Check_Date; }
            set { _Check_Date = value; }
        }
        public decimal Bill_Amount
        {
            get { return _Bill_Amount; }
            set { _Bill_Amount = value; }
        }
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
            // Stores the caller's reference rather than a copy, so later changes to that list show
            // up in this bill.
            set { _Items = value; }
        }

        /// <summary>
        /// 复制出库单（不含 RID）；withItems 为 false 时明细为空列表
        /// </summary>
        public OutBillInfo Clone(bool withItems)
        {
            // The new instance already has its own empty Items list from the field initializer,
            // and its RID stays 0.
            OutBillInfo model = new OutBillInfo();
            // Copying goes through the getters, so a null source field arrives as string.Empty: a
            // bill with an unset Remark gives a clone whose _Remark is "" rather than null.
            model.Bill_No = this.Bill_No;
            model.In_Bill_No = this.In_Bill_No;
            model.Shop_Code = this.Shop_Code;
            model.Shop_Name = this.Shop_Name;
            model.Storage_Code = this.Storage_Code;
            model.Storage_Name = this.Storage_Name;
            model.Out_Class_Code = this.Out_Class_Code;
            model.Out_Class_Name = this.Out_Class_Name;
            model.Receiver_Type = this.Receiver_Type;
            model.Receiver_Code = this.Receiver_Code;
            model.Receiver_Name = this.Receiver_Name;
            model.Register_Code = this.Register_Code;
            model.Register_Name = this.Register_Name;
            model.Register_Date = this.Register_Date;
            model.Checker_Code = this.Checker_Code;
            model.Checker_Name = this.Checker_Name;
            model.Check_Date = this.Check_Date;
            model.Bill_Amount = this.Bill_Amount;
            model.Print_Count = this.Print_Count;
            model.Last_Print_Date = this.Last_Print_Date;
            model.Status = this.Status;
            model.Remark = this.Remark;
            // With withItems false, the clone keeps its empty list and shares no lines with this
            // bill.
            if (withItems)
            {
                foreach (BillItemInfo item in this.Items)
                {
                    // Each line is added in source order as the result of BillItemInfo.Clone, into
                    // a list separate from this bill's own.
                    model.Items.Add(item.Clone());
                }
            }
            return model;
        }
    }
}
