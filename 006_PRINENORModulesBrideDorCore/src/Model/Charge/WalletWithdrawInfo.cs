/*
 * Holds one wallet withdrawal record as a plain serializable data object whose only logic is field
 * access and copying. Each property wraps a private backing field. The string getters return
 * string.Empty when the field is null, so a caller reading a string never sees null, even though
 * the setter accepts and stores null. Clone builds a new instance by reading every property of
 * this one, so the copy shares only immutable strings with the original.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Charge
{
    /// <summary>
    /// 钱包提现
    /// </summary>
    [Serializable]
    public class WalletWithdrawInfo
    {
        #region Properties

        /// <summary>
        /// Zero until assigned. Nothing here generates or checks it, so two unsaved instances both
        /// report 0.
        /// </summary>
        private int _RID;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        private string _CardNo;

        public string CardNo
        {
            // The null check runs on every read. After CardNo = null the field stays null but the
            // getter returns "", and that empty value is what Clone and any other caller pass
            // onward.
            get { if (this._CardNo == null)return string.Empty; return _CardNo; }
            set { _CardNo = value; }
        }
        private string _MemberID;

        public string MemberID
        {
            get { if (this._MemberID == null)return string.Empty; return _MemberID; }
            set { _MemberID = value; }
        }
        private string _Name;

        public string Name
        {
            get { if (this._Name == null)return string.Empty; return _Name; }
            set { _Name = value; }
        }
        private string _Sex;

        public string Sex
        {
            get { if (this._Sex == null)return string.Empty; return _Sex; }
            set { _Sex = value; }
        }
        private string _MobileNo;

        public string MobileNo
        {
            get { if (this._MobileNo == null)return string.Empty; return _MobileNo; }
            set { _MobileNo = value; }
        }
        private string _BizNo;

        public string BizNo
        {
            get { if (this._BizNo == null)return string.Empty; return _BizNo; }
            set { _BizNo = value; }
        }
        /// <summary>
        /// Reads as DateTime.MinValue, the struct default, until assigned. No code here records the
        /// current time.
        /// </summary>
        private DateTime _Withdraw_Date;

        public DateTime Withdraw_Date
        {
            get { return _Withdraw_Date; }
            set { _Withdraw_Date = value; }
        }
        private decimal _Withdraw_Amount;

        public decimal Withdraw_Amount
        {
            get { return _Withdraw_Amount; }
            set { _Withdraw_Amount = value; }
        }
        /// <summary>
        /// Stored independently of Withdraw_Amount. Setting Withdraw_Amount to 100 leaves
        /// Account_Balance unchanged, so whoever fills the record has to keep the two consistent.
        /// </summary>
        private decimal _Account_Balance;

        public decimal Account_Balance
        {
            get { return _Account_Balance; }
            set { _Account_Balance = value; }
        }
        private string _Operator_Code;

        public string Operator_Code
        {
            get { if (this._Operator_Code == null)return string.Empty; return _Operator_Code; }
            set { _Operator_Code = value; }
        }
        private string _Operator_Name;

        public string Operator_Name
        {
            get { if (this._Operator_Name == null)return string.Empty; return _Operator_Name; }
            set { _Operator_Name = value; }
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
        private string _PayType_Code;

        public string PayType_Code
        {
            get { if (this._PayType_Code == null)return string.Empty; return _PayType_Code; }
            set { _PayType_Code = value; }
        }
        private string _PayType_Name;

        public string PayType_Name
        {
            get { if (this._PayType_Name == null)return string.Empty; return _PayType_Name; }
            set { _PayType_Name = value; }
        }
        private string _Remark;

        public string Remark
        {
            get { if (this._Remark == null)return string.Empty; return _Remark; }
            set { _Remark = value; }
        }
        /// <summary>
        /// A free-form string with no fixed set of values enforced here. When unset it reads as
        /// empty, exactly like a flag explicitly set to "".
        /// </summary>
        private string _Settle_Account_Flag;

        public string Settle_Account_Flag
        {
            get { if (this._Settle_Account_Flag == null)return string.Empty; return _Settle_Account_Flag; }
            set { _Settle_Account_Flag = value; }
        }
        /// <summary>
        /// Defaults to 0 and is not tied to Settle_Account_Flag by any code in this class.
        /// </summary>
        private int _Settle_Account_ID;

        public int Settle_Account_ID
        {
            get { return _Settle_Account_ID; }
            set { _Settle_Account_ID = value; }
        }
        #endregion

        #region Method

        /// <summary>
        /// Copies all nineteen properties through their getters in an object initializer. Because
        /// the getters are used, a null string field turns into "" in the copy. Reads look the same
        /// on both objects, but the copy's backing field is no longer null, so the serialized forms
        /// of the two differ. Int, decimal and DateTime values are copied by value.
        /// </summary>
        public WalletWithdrawInfo Clone()
        {
            return new WalletWithdrawInfo
            {
                RID = this.RID,
                CardNo = this.CardNo,
                MemberID = this.MemberID,
                Name = this.Name,
                Sex = this.Sex,
                MobileNo = this.MobileNo,
                BizNo = this.BizNo,
                Withdraw_Date = this.Withdraw_Date,
                Withdraw_Amount = this.Withdraw_Amount,
                Account_Balance = this.Account_Balance,
                Operator_Code = this.Operator_Code,
                Operator_Name = this.Operator_Name,
                Shop_Code = this.Shop_Code,
                Shop_Name = this.Shop_Name,
                PayType_Code = this.PayType_Code,
                PayType_Name = this.PayType_Name,
                Remark = this.Remark,
                Settle_Account_Flag = this.Settle_Account_Flag,
                Settle_Account_ID = this.Settle_Account_ID
            };

        }
        #endregion
    }
}
