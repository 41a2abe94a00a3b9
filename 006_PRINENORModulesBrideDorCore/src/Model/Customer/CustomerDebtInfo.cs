/*
 * Holds one customer debt record: the consumption that created it, who recorded it, its amount,
 * and whether and by whom it was repaid. Each property wraps a backing field, and the string
 * getters return string.Empty in place of null. Clone copies all fifteen properties into a new
 * instance. None of the repayment fields updates another, so recording a repayment means setting
 * Is_Repaied, the Repay_Operator fields and Repay_Date together.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Customer
{
    /// <summary>
    /// 欠款信息表
    /// </summary>
    [Serializable]
    public class CustomerDebtInfo
    {
        #region Properties
        private int _RID;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        private string _Shop_Code;

        public string Shop_Code
        {
            get { if (this._Shop_Code == null)return string.Empty; return _Shop_Code; }
            set { _Shop_Code = value; }
        }
        private string _Shop_Name;

        public string Shop_Name
        {
            get { if (this._Shop_Name == null)return string.Empty; return _Shop_Name; }
            set { _Shop_Name = value; }
        }
        private string _Customer_Name;

        public string Customer_Name
        {
            get { if (this._Customer_Name == null)return string.Empty; return _Customer_Name; }
            set { _Customer_Name = value; }
        }
        private string _MobileNo;

        public string MobileNo
        {
            get { if (this._MobileNo == null)return string.Empty; return _MobileNo; }
            set { _MobileNo = value; }
        }
        private string _Consume_BizNo;

        public string Consume_BizNo
        {
            get { if (this._Consume_BizNo == null)return string.Empty; return _Consume_BizNo; }
            set { _Consume_BizNo = value; }
        }
        private DateTime _Consume_Date;

        public DateTime Consume_Date
        {
            get { return _Consume_Date; }
            set { _Consume_Date = value; }
        }
        private string _Consume_Operator_Code;

        public string Consume_Operator_Code
        {
            get { if (this._Consume_Operator_Code == null)return string.Empty; return _Consume_Operator_Code; }
            set { _Consume_Operator_Code = value; }
        }
        private string _Consume_Operator_Name;

        public string Consume_Operator_Name
        {
            get { if (this._Consume_Operator_Name == null)return string.Empty; return _Consume_Operator_Name; }
            set { _Consume_Operator_Name = value; }
        }
        /// <summary>
        /// A single stored amount. This type tracks no partial repayment or remaining balance.
        /// </summary>
        private decimal _Consume_Amount;

        public decimal Consume_Amount
        {
            get { return _Consume_Amount; }
            set { _Consume_Amount = value; }
        }
        /// <summary>
        /// A string flag, not a bool, so any text is accepted and an unset value reads as empty. It
        /// is not tied to Repay_Date, so a record can carry the flag without a repay date, or a
        /// repay date without the flag.
        /// </summary>
        private string _Is_Repaied;

        public string Is_Repaied
        {
            get { if (this._Is_Repaied == null)return string.Empty; return _Is_Repaied; }
            set { _Is_Repaied = value; }
        }
        private string _Repay_Operator_Code;

        public string Repay_Operator_Code
        {
            get { if (this._Repay_Operator_Code == null)return string.Empty; return _Repay_Operator_Code; }
            set { _Repay_Operator_Code = value; }
        }
        private string _Repay_Operator_Name;

        public string Repay_Operator_Name
        {
            get { if (this._Repay_Operator_Name == null)return string.Empty; return _Repay_Operator_Name; }
            set { _Repay_Operator_Name = value; }
        }
        /// <summary>
        /// Reads DateTime.MinValue until assigned; in this type that is the only sign that no repay
        /// date has been set.
        /// </summary>
        private DateTime _Repay_Date;

        public DateTime Repay_Date
        {
            get { return _Repay_Date; }
            set { _Repay_Date = value; }
        }
        private string _Remark;

        public string Remark
        {
            get { if (this._Remark == null)return string.Empty; return _Remark; }
            set { _Remark = value; }
        }
        #endregion

        #region Method

        /// <summary>
        /// Copies through the getters, so null strings become "" in the copy. Consume_Amount and
        /// both dates are copied by value.
        /// </summary>
        public CustomerDebtInfo Clone()
        {
            return new CustomerDebtInfo
            {
                RID = this.RID,
                Shop_Code = this.Shop_Code,
                Shop_Name = this.Shop_Name,
                Customer_Name = this.Customer_Name,
                MobileNo = this.MobileNo,
                Consume_BizNo = this.Consume_BizNo,
                Consume_Date = this.Consume_Date,
                Consume_Operator_Code = this.Consume_Operator_Code,
                Consume_Operator_Name = this.Consume_Operator_Name,
                Consume_Amount = this.Consume_Amount,
                Is_Repaied = this.Is_Repaied,
                Repay_Operator_Code = this.Repay_Operator_Code,
                Repay_Operator_Name = this.Repay_Operator_Name,
                Repay_Date = this.Repay_Date,
                Remark = this.Remark
            };
        }
        #endregion
    }
}
