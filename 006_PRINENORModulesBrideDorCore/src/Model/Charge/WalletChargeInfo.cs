/*
 * Carries one wallet charge record as a serializable data object: member and card details, the
 * operator and shop, the payment type and amounts, and billing and settlement codes. Every string
 * property returns an empty string in place of a null backing field. Numeric and date properties
 * return their raw values, so an unset decimal reads 0 and an unset DateTime reads
 * DateTime.MinValue. The class does no calculation or validation, and Clone, its only behaviour,
 * yields an independent copy built from the property values.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Charge
{
    /// <summary>
    /// 沃钱包充值
    /// </summary>
    [Serializable]
    public class WalletChargeInfo
    {

        #region 私有变量定义
        /// <summary>
        /// Backing fields hold whatever the setters receive, including null. The null-to-empty rule
        /// lives only in the getters, so field-based serialization keeps nulls that the properties
        /// never expose.
        /// </summary>
        private int _RID;
        private string _CardNo;

        private string _MemberID;
        private string _Name;
        private string _Sex;
        private string _MobileNo;

        private string _BizNo;
        private DateTime _Charge_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Shop_Code;
        private string _Shop_Name;
        private string _PayType_Code;
        private string _PayType_Name;
        /// <summary>
        /// The four decimal amounts are independent fields: Pay_Amount here, plus Donate_Amount,
        /// Charge_Amount and Account_Balance below. Nothing in this class keeps any sum between
        /// them, so a caller filling one must set the others consistently itself.
        /// </summary>
        private decimal _Pay_Amount;

        private string _Charge_Type;

        private decimal _Donate_Amount;
        private decimal _Charge_Amount;
        private decimal _Account_Balance;
        private string _Remark;
        private string _Bill_Status;
        private string _Bill_Type;
        private string _BCX_BizNo;
        private string _CX_BizNo;
        private string _Settle_Account_Flag;
        #endregion


        #region 公共属性

        /// <summary>
        /// 记录ID
        /// </summary>
        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string CardNo
        {
            // Returning string.Empty for null lets callers compare or concatenate without a null
            // check; for example, a record created with new and never filled reads CardNo as an
            // empty string, not null.
            get { return (_CardNo == null) ? string.Empty : _CardNo; }
            set { _CardNo = value; }
        }

        /// <summary>
        /// 会员ID
        /// </summary>
        public string MemberID
        {
            get { return (_MemberID == null) ? string.Empty : _MemberID; }
            set { _MemberID = value; }
        }

        /// <summary>
        /// 会员姓名
        /// </summary>
        public string Name
        {
            get { return (_Name == null) ? string.Empty : _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 会员性别
        /// </summary>
        public string Sex
        {
            get { return (_Sex == null) ? string.Empty : _Sex; }
            set { _Sex = value; }
        }

        /// <summary>
        /// 会员移动电话
        /// </summary>
        public string MobileNo
        {
            get { return (_MobileNo == null) ? string.Empty : _MobileNo; }
            set { _MobileNo = value; }
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string BizNo
        {
            get { return (_BizNo == null) ? string.Empty : _BizNo; }
            set { _BizNo = value; }
        }

        /// <summary>
        /// 充值日期
        /// </summary>

        public DateTime Charge_Date
        {
            // No null coalescing applies to a value type: an instance never given a date returns
            // DateTime.MinValue, which a caller can test for to recognise an unset date.
            get { return _Charge_Date; }
            set { _Charge_Date = value; }
        }

        /// <summary>
        /// 操作员代码
        /// </summary>
        public string Operator_Code
        {
            get { return (_Operator_Code == null) ? string.Empty : _Operator_Code; }
            set { _Operator_Code = value;}
        }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string Operator_Name
        {
            get { return (_Operator_Name == null) ? string.Empty : _Operator_Name; }
            set { _Operator_Name = value; }
        }

        /// <summary>
        /// 门店代码
        /// </summary>
        public string Shop_Code
        {
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value; }
        }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string Shop_Name
        {
            get { return (_Shop_Name == null) ? string.Empty : _Shop_Name; }
            set { _Shop_Name = value; }
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayType_Code
        {
            get { return (_PayType_Code == null) ? string.Empty : _PayType_Code; }
            set { _PayType_Code = value;}
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayType_Name
        {
            get { return (_PayType_Name == null) ? string.Empty : _PayType_Name; }
            set { _PayType_Name = value; }
        }

        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal Pay_Amount
        {
            get { return _Pay_Amount; }
            set { _Pay_Amount = value; }
        }

        /// <summary>
        /// 充值类型
        /// </summary>
        public string Charge_Type
        {
            // Charge_Type is a free-form string; the class accepts any value and defines no codes
            // for it.
            get { return (_Charge_Type == null) ? string.Empty : _Charge_Type; }
            set { _Charge_Type = value;}
        }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal Donate_Amount
        {
            get { return _Donate_Amount; }
            set { _Donate_Amount = value; }
        }


        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal Charge_Amount
        {
            // Charge_Amount, Donate_Amount and Pay_Amount are stored as entered. For instance,
            // setting Pay_Amount to 100 and Donate_Amount to 20 leaves Charge_Amount at 0 until a
            // caller assigns it.
            get { return _Charge_Amount; }
            set { _Charge_Amount = value; }
        }

        /// <summary>
        /// 账户余额
        /// </summary>
        public decimal Account_Balance
        {
            // Account_Balance is a value carried in the record; setting it here does not touch any
            // other object such as a MemberBasicInfo instance.
            get { return _Account_Balance; }
            set { _Account_Balance = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (_Remark == null) ? string.Empty : _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// 开票状态
        /// </summary>
        public string Bill_Status
        {
            get { return (_Bill_Status == null) ? string.Empty : _Bill_Status; }
            set { _Bill_Status = value;}
        }

        /// <summary>
        /// 单据类别编码
        /// </summary>
        public string Bill_Type
        {
            get { return (_Bill_Type == null) ? string.Empty : _Bill_Type; }
            set { _Bill_Type = value;}
        }

        /// <summary>
        /// 充减账业务单号
        /// </summary>
        public string BCX_BizNo
        {
            // BCX_BizNo and CX_BizNo are separate strings with no link checked here; either may be
            // empty while the other is set.
            get { return (_BCX_BizNo == null) ? string.Empty : _BCX_BizNo; }
            set { _BCX_BizNo = value; }
        }

        /// <summary>
        /// 冲减账业务单号
        /// </summary>
        public string CX_BizNo
        {
            get { return (_CX_BizNo == null) ? string.Empty : _CX_BizNo; }
            set { _CX_BizNo = value;}
        }

        /// <summary>
        /// 结算账户标志
        /// </summary>
        public string Settle_Account_Flag
        {
            get { return (_Settle_Account_Flag == null) ? string.Empty : _Settle_Account_Flag; }
            set { _Settle_Account_Flag = value;}
        }

        #endregion


        #region 方法
        /// <summary>
        /// Builds a new instance through an object initializer that assigns all 25 properties.
        /// Every value is a string, decimal, int or DateTime, so the copy shares nothing mutable
        /// with the source and editing one never changes the other.
        /// </summary>
        public WalletChargeInfo Clone()
        {
            // The copy reads through the getters, so any null string field in the source becomes
            // an empty string in the clone. A property added to the class must also be added here,
            // or the clone keeps its default.
            return new WalletChargeInfo()
            {
                RID=this.RID,
                CardNo=this.CardNo,
                MemberID = this.MemberID,
                Name = this.Name,
                Sex = this.Sex,
                MobileNo = this.MobileNo,
                BizNo = this.BizNo,
                Charge_Date = this.Charge_Date,
                Operator_Code = this.Operator_Code,
                Operator_Name = this.Operator_Name,
                Shop_Code = this.Shop_Code,
                Shop_Name = this.Shop_Name,
                PayType_Code = this.PayType_Code,
                PayType_Name = this.PayType_Name,
                Pay_Amount = this.Pay_Amount,
                Charge_Type = this.Charge_Type,
                Donate_Amount = this.Donate_Amount,
                Charge_Amount = this.Charge_Amount,
                Account_Balance = this.Account_Balance,
                Remark = this.Remark,
                Bill_Status = this.Bill_Status,
                Bill_Type = this.Bill_Type,
                BCX_BizNo=this.BCX_BizNo,
                CX_BizNo=this.CX_BizNo,
                Settle_Account_Flag = this.Settle_Account_Flag
            };
        }
        #endregion
    }
}
