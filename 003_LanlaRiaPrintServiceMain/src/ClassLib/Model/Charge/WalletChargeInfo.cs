/*
 * Holds one wallet top-up record as plain mutable data: card and member identity, contact details,
 * shop and operator, the payment method, the amounts paid, donated and credited, the resulting
 * balance, and bill status and linkage numbers. Every string property reads back string.Empty
 * whenever its backing field is null, while the setters store null unchanged, so code that reads
 * only through properties never receives a null string. Clone builds a new instance by reading
 * each property of the source and assigning it to the copy, which carries those empty strings into
 * the copy's fields. No amount is derived or checked here; all values come from whoever fills the
 * object.
 */
using System;

namespace LanlaRia.PrintService.Main.ClassLib.Model.Charge
{
    /// <summary>
    /// The runtime serializer writes the private fields rather than the properties, so a serialized
    /// instance keeps null where a string was never set, unlike what the getters or Clone produce.
    /// </summary>
    [Serializable]
    public class WalletChargeInfo
    {
        #region 字段和属性
        /// <summary>
        /// Value-type fields start at their defaults (0 for int and decimal, DateTime.MinValue for
        /// the date) and string fields start as null until a setter runs.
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

        /// <summary>
        /// 累加流水号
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
            get 
            {
                // A null field is reported as string.Empty, so a card number that was never
                // assigned, or was assigned null, reads as "".
                if (this._CardNo == null)
                {
                    return string.Empty;
                }
                return this._CardNo;
            }
            set 
            {
                // No validation, trimming or format check is done; any string, including null or
                // empty, is stored exactly as given.
                this._CardNo = value; 
            }
        }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string MemberID
        {
            get
            {
                if (this._MemberID == null)
                {
                    return string.Empty;
                }
                return this._MemberID;
            }
            set
            {
                this._MemberID = value;
            }
        }

        /// <summary>
        /// 所属客户名称
        /// </summary>
        public string Name
        {
            get 
            {
                if (this._Name == null)
                {
                    return string.Empty;
                }
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex
        {
            get 
            {
                if (this._Sex == null)
                {
                    return string.Empty;
                }
                return this._Sex; 
            }
            set 
            { 
                this._Sex = value; 
            }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string MobileNo
        {
            get 
            {
                if (this._MobileNo == null)
                {
                    return string.Empty;
                }
                return this._MobileNo;
            }
            set
            {
                this._MobileNo = value;
            }
        }

        /// <summary>
        /// 业务编号
        /// </summary>
        public string BizNo
        {
            get 
            {
                // An unset business number and one explicitly set to "" both read back as
                // string.Empty, so callers cannot tell those two cases apart through this
                // property.
                if (this._BizNo == null)
                {
                    return string.Empty;
                }
                return this._BizNo; 
            }
            set 
            {
                this._BizNo = value;
            }
        }

        /// <summary>
        /// 收银日期
        /// </summary>
        public DateTime Charge_Date
        {
            // There is no substitute for an unset date: an instance whose Charge_Date was never
            // assigned reports DateTime.MinValue, which callers printing or filtering by date must
            // allow for.
            get { return _Charge_Date; }
            set { _Charge_Date = value; }
        }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string Operator_Code
        {
            get 
            {
                if (this._Operator_Code == null)
                {
                    return string.Empty;
                }
                return this._Operator_Code;
            }
            set
            {
                this._Operator_Code = value;
            }
        }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string Operator_Name
        {
            get
            {
                if (this._Operator_Name == null)
                {
                    return string.Empty;
                }
                return this._Operator_Name;
            }
            set
            {
                this._Operator_Name = value;
            }
        }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string Shop_Code
        {
            get 
            {
                if (this._Shop_Code == null)
                {
                    return string.Empty;
                }
                return this._Shop_Code;
            }
            set
            {
                this._Shop_Code = value;
            }
        }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string Shop_Name
        {
            get 
            {
                if (this._Shop_Name == null)
                {
                    return string.Empty;
                }
                return this._Shop_Name;
            }
            set
            {
                this._Shop_Name = value;
            }
        }

        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string PayType_Code
        {
            get
            {
                if (this._PayType_Code == null)
                {
                    return string.Empty;
                }
                return this._PayType_Code;
            }
            set
            {
                this._PayType_Code = value;
            }
        }

        /// <summary>
        /// 支付方式说明
        /// </summary>
        public string PayType_Name
        {
            get 
            {
                if (this._PayType_Name == null)
                {
                    return string.Empty;
                }
                return this._PayType_Name; 
            }
            set 
            { 
                this._PayType_Name = value; 
            }
        }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal Pay_Amount
        {
            // Pay_Amount, Donate_Amount, Charge_Amount and Account_Balance are independent stored
            // decimals; nothing here adds or reconciles them, so Pay_Amount 100 with Donate_Amount
            // 20 leaves Charge_Amount at 0 unless the caller sets it to 120.
            get { return _Pay_Amount; }
            set { _Pay_Amount = value; }
        }

        /// <summary>
        /// 充值类型
        /// </summary>
        public string Charge_Type
        {
            get 
            {
                if (this._Charge_Type == null)
                {
                    return string.Empty;
                }
                return this._Charge_Type;
            }
            set
            {
                this._Charge_Type = value;
            }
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
            get { return _Charge_Amount; }
            set { _Charge_Amount = value; }
        }

        /// <summary>
        /// 消费后账户余额
        /// </summary>
        public decimal Account_Balance
        {
            // The balance is whatever value was assigned; the setter accepts negative numbers and
            // does not recompute it from the amounts above.
            get { return _Account_Balance; }
            set { _Account_Balance = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get 
            {
                if (this._Remark == null)
                {
                    return string.Empty;
                }
                return this._Remark;
            }
            set
            {
                this._Remark = value;
            }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        public string Bill_Status
        {
            get 
            {
                if (this._Bill_Status == null)
                {
                    return string.Empty;
                }
                return this._Bill_Status; 
            }
            set 
            { 
                // Any string is accepted as a status; no fixed set of values is enforced, and an
                // unset status reads as empty.
                this._Bill_Status = value; 
            }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string Bill_Type
        {
            get
            {
                if (this._Bill_Type == null)
                {
                    return string.Empty;
                }
                return this._Bill_Type;
            }
            set
            {
                this._Bill_Type = value;
            }
        }

        /// <summary>
        /// 补差单的原始单据编号
        /// </summary>
        public string BCX_BizNo
        {
            get 
            {
                // The original bill number is held as plain text only; no lookup of or link to
                // that other record is made here.
                if (this._BCX_BizNo == null)
                {
                    return string.Empty;
                }
                return this._BCX_BizNo; 
            }
            set 
            {
                this._BCX_BizNo = value; 
            }
        }

        /// <summary>
        /// 冲销单的原始单据编号
        /// </summary>
        public string CX_BizNo
        {
            get 
            {
                if (this._CX_BizNo == null)
                {
                    return string.Empty;
                }
                return this._CX_BizNo; 
            }
            set
            {
                this._CX_BizNo = value;
            }
        }

        /// <summary>
        /// 挂账客户结算标志
        /// </summary>
        public string Settle_Account_Flag
        {
            get 
            {
                // The flag is free text with no default applied by this class, so an unset flag
                // reads as string.Empty rather than any yes/no value.
                if (this._Settle_Account_Flag == null)
                {
                    return string.Empty;
                }
                return this._Settle_Account_Flag; 
            }
            set
            {
                this._Settle_Account_Flag = value;
            }
        }


        #endregion       

        #region 克隆方法
        /// <summary>
        /// Returns a new instance with the same values, reading every source value through its
        /// property. Because the string getters substitute string.Empty, a null field becomes "" in
        /// the copy: a record with CardNo never set gives a clone whose _CardNo field holds ""
        /// rather than null. All members are strings or value types, so later assignments on either
        /// object do not show up in the other.
        /// </summary>
        public WalletChargeInfo Clone()
        {
            WalletChargeInfo chargeInfo = new WalletChargeInfo();
            // Each property is copied by its own line; a property added to the class must also be
            // added here or the clone will keep that property's default value.
            chargeInfo.RID = this.RID;
            chargeInfo.CardNo = this.CardNo;
            chargeInfo.MemberID = this.MemberID;
            chargeInfo.Name = this.Name;
            chargeInfo.Sex = this.Sex;
            chargeInfo.MobileNo = this.MobileNo;
            chargeInfo.BizNo = this.BizNo;
            chargeInfo.Charge_Date = this.Charge_Date;
            chargeInfo.Operator_Code = this.Operator_Code;
            chargeInfo.Operator_Name = this.Operator_Name;
            chargeInfo.Shop_Code = this.Shop_Code;
            chargeInfo.Shop_Name = this.Shop_Name;
            chargeInfo.PayType_Code = this.PayType_Code;
            chargeInfo.PayType_Name = this.PayType_Name;
            chargeInfo.Pay_Amount = this.Pay_Amount;
            chargeInfo.Charge_Type = this.Charge_Type;
            chargeInfo.Donate_Amount = this.Donate_Amount;
            chargeInfo.Charge_Amount = this.Charge_Amount;
            chargeInfo.Account_Balance = this.Account_Balance;
            chargeInfo.Remark = this.Remark;
            chargeInfo.Bill_Status = this.Bill_Status;
            chargeInfo.Bill_Type = this.Bill_Type;
            chargeInfo.BCX_BizNo = this.BCX_BizNo;
            chargeInfo.CX_BizNo = this.CX_BizNo;
            chargeInfo.Settle_Account_Flag = this.Settle_Account_Flag;
            return chargeInfo;
        }
        #endregion
    }
}
