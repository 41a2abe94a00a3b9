/*
 * Carries one point card charge record as a serializable data object. It holds a snapshot of the
 * member and card, operator, shop and payment details, the card's type, name, price, service count
 * and validity dates, and billing and settlement codes. Most string getters return an empty string
 * for a null field, but PointCard_ID returns its raw value and can be null. Nothing here
 * calculates or validates, and the values are plain copies rather than references to
 * MemberBasicInfo or PointCardInfo objects. Clone produces an independent copy of all 29
 * properties.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.PointCard
{
    /// <summary>
    /// 点点卡充值信息
    /// </summary>
    [Serializable]
    public class PointCardChargeInfo
    {

        #region 私有变量定义
        /// <summary>
        /// 记录ID
        /// </summary>
        private int _RID;
        /// <summary>
        /// 会员卡号
        /// </summary>
        private string _CardNo;

        /// <summary>
        /// 会员ID
        /// </summary>
        private string _MemberID;

        /// <summary>
        /// 会员姓名
        /// </summary>
        private string _Name;

        /// <summary>
        /// 会员性别
        /// </summary>
        private string _Sex;
        /// <summary>
        /// 会员移动电话
        /// </summary>
        private string _MobileNo;
        /// <summary>
        /// 单据编号
        /// </summary>
        private string _BizNo;
        /// <summary>
        /// 充值日期
        /// </summary>
        private DateTime _Charge_Date;

        /// <summary>
        /// 操作员代码
        /// </summary>
        private string _Operator_Code;

        /// <summary>
        /// 操作员姓名
        /// </summary>
        private string _Operator_Name;

        /// <summary>
        /// 门店代码
        /// </summary>
        private string _Shop_Code;

        /// <summary>
        /// 门店名称
        /// </summary>
        private string _Shop_Name;

        /// <summary>
        /// 支付方式
        /// </summary>
        private string _PayType_Code;

        /// <summary>
        /// 支付方式
        /// </summary>
        private string _PayType_Name;
        /// <summary>
        /// 实付金额
        /// </summary>
        private decimal _Pay_Amount;
        /// <summary>
        /// 点点卡ID
        /// </summary>
        private string _PointCard_ID;

        /// <summary>
        /// 点点卡类型
        /// </summary>
        private string _PointCard_Type;

        /// <summary>
        /// 点点卡名称
        /// </summary>
        private string _PointCard_Name;

        /// <summary>
        /// 点点卡售价
        /// </summary>
        private decimal _PointCard_Price;

        /// <summary>
        /// 点点卡服务次数
        /// </summary>
        private int _PointCard_SrvCount;

        /// <summary>
        /// 点点卡服务有效期起始日
        /// </summary>
        private DateTime _PointCard_Begin_Date;

        /// <summary>
        /// 点点卡服务有效期截至日
        /// </summary>
        private DateTime _PointCard_End_Date;

        /// <summary>
        /// 点点卡服务有效期
        /// </summary>
        private string _PointCard_Term;

        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark;

        /// <summary>
        /// 开票状态
        /// </summary>
        private string _Bill_Status;

        /// <summary>
        /// 单据类别编码
        /// </summary>
        private string _Bill_Type;

        /// <summary>
        /// 充减账业务单号
        /// </summary>
        private string _BCX_BizNo;

        /// <summary>
        /// 冲减账业务单号
        /// </summary>
        private string _CX_BizNo;

        /// <summary>
        /// 结算账户标志
        /// </summary>
        private string _Settle_Account_Flag;
        #endregion


        #region 公共属性

        /// <summary>
        /// 记录ID
        /// </summary>
        public int RID
        {
            // RID is an int that starts at 0; the class never assigns it, so a fresh record reads
            // 0 until a caller sets it.
            get { return _RID; }
            set { _RID = value; }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string CardNo
        {
            get { return (_CardNo == null) ? string.Empty : _CardNo; }
            set { _CardNo = value; }
        }

        /// <summary>
        /// 会员ID
        /// </summary>
        public string MemberID
        {
            // MemberID, Name, Sex and MobileNo are stored on the record itself, so later edits to
            // a MemberBasicInfo do not flow into an existing charge record.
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
            // BizNo is just a stored string; the class neither generates it nor checks that it is
            // unique.
            get { return (_BizNo == null) ? string.Empty : _BizNo; }
            set { _BizNo = value; }
        }

        /// <summary>
        /// 充值日期
        /// </summary>
        public DateTime Charge_Date
        {
            // An unset Charge_Date reads DateTime.MinValue, since a DateTime cannot be null.
            get { return _Charge_Date; }
            set { _Charge_Date = value; }
        }

        /// <summary>
        /// 操作员代码
        /// </summary>
        public string Operator_Code
        {
            // Operator_Code and Operator_Name are set separately; nothing checks that they match.
            get { return (_Operator_Code == null) ? string.Empty : _Operator_Code; }
            set { _Operator_Code = value;}
        }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string Operator_Name
        {
            get { return (_Operator_Name == null) ? string.Empty : _Operator_Name; }
            set { _Operator_Name = value;}
        }

        /// <summary>
        /// 门店代码
        /// </summary>
        public string Shop_Code
        {
            // Shop_Code and Shop_Name are stored independently with no lookup between them.
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value;}
        }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string Shop_Name
        {
            get { return (_Shop_Name == null) ? string.Empty : _Shop_Name; }
            set { _Shop_Name = value;}
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayType_Code
        {
            // PayType_Code and PayType_Name are set separately; the class does not look one up
            // from the other.
            get { return (_PayType_Code == null) ? string.Empty : _PayType_Code; }
            set { _PayType_Code = value;}
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayType_Name
        {
            get { return (_PayType_Name == null) ? string.Empty : _PayType_Name; }
            set { _PayType_Name = value;}
        }

        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal Pay_Amount
        {
            // Pay_Amount and PointCard_Price are kept apart with no check between them; for
            // example, a Pay_Amount of 80 on a card priced 100 is stored as given.
            get { return _Pay_Amount; }
            set { _Pay_Amount = value;}
        }

        /// <summary>
        /// 点点卡ID
        /// </summary>
        public string PointCard_ID
        {
            // Only this getter returns the raw field, so PointCard_ID is null on a record that
            // never had it set. Callers comparing it must allow for null, while every other string
            // property here reads an empty string.
            get { return _PointCard_ID; }
            set { _PointCard_ID = value;}
        }

        /// <summary>
        /// 点点卡类型
        /// </summary>
        public string PointCard_Type
        {
            // PointCard_Type and PointCard_Name are plain strings held on the record, so renaming
            // a PointCardInfo later does not change them here.
            get { return (_PointCard_Type == null) ? string.Empty : _PointCard_Type; }
            set { _PointCard_Type = value;}
        }

        /// <summary>
        /// 点点卡名称
        /// </summary>
        public string PointCard_Name
        {
            get { return (_PointCard_Name == null) ? string.Empty : _PointCard_Name; }
            set { _PointCard_Name = value;}
        }

        /// <summary>
        /// 点点卡售价
        /// </summary>
        public decimal PointCard_Price
        {
            get { return _PointCard_Price; }
            set { _PointCard_Price = value;}
        }

        /// <summary>
        /// 点点卡服务次数
        /// </summary>
        public int PointCard_SrvCount
        {
            // PointCard_SrvCount is an int that may be set to zero or a negative number; the class
            // enforces no minimum.
            get { return _PointCard_SrvCount; }
            set { _PointCard_SrvCount = value;}
        }

        /// <summary>
        /// 点点卡服务有效期起始日
        /// </summary>
        public DateTime PointCard_Begin_Date
        {
            // PointCard_Begin_Date and PointCard_End_Date are independent. Nothing checks that the
            // start comes before the end, and either reads DateTime.MinValue if never set.
            get { return _PointCard_Begin_Date; }
            set { _PointCard_Begin_Date = value; }
        }

        /// <summary>
        /// 点点卡服务有效期截至日
        /// </summary>
        public DateTime PointCard_End_Date
        {
            get { return _PointCard_End_Date; }
            set { _PointCard_End_Date = value; }
        }

        /// <summary>
        /// 点点卡服务有效期
        /// </summary>
        public string PointCard_Term
        {
            // PointCard_Term is a separate string, not computed from the two dates above, so it
            // can disagree with them unless the caller keeps them aligned.
            get { return (_PointCard_Term == null) ? string.Empty : _PointCard_Term; }
            set { _PointCard_Term = value;}
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (_Remark == null) ? string.Empty : _Remark; }
            set { _Remark = value;}
        }

        /// <summary>
        /// 开票状态
        /// </summary>
        public string Bill_Status
        {
            // Bill_Status and Bill_Type accept any string; no codes are defined in this class.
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
            get { return (_BCX_BizNo == null) ? string.Empty : _BCX_BizNo; }
            set { _BCX_BizNo = value;}
        }

        /// <summary>
        /// 冲减账业务单号
        /// </summary>
        public string CX_BizNo
        {
            // BCX_BizNo and CX_BizNo are stored independently; either can be empty while the other
            // holds a number.
            get { return (_CX_BizNo == null) ? string.Empty : _CX_BizNo; }
            set { _CX_BizNo = value;}
        }

        /// <summary>
        /// 结算账户标志
        /// </summary>
        public string Settle_Account_Flag
        {
            // Settle_Account_Flag is a string, not a bool, so any text a caller stores is kept as
            // is.
            get { return (_Settle_Account_Flag == null) ? string.Empty : _Settle_Account_Flag; }
            set { _Settle_Account_Flag = value;}
        }

        #endregion


        #region 方法
        /// <summary>
        /// Builds a new record through an object initializer listing all 29 properties. Each value
        /// is a string, decimal, int or DateTime, so the copy shares nothing mutable with the
        /// source.
        /// </summary>
        public PointCardChargeInfo Clone()
        {
            // Strings are read through their getters, so null fields become empty strings in the
            // clone, except PointCard_ID, whose getter passes null through. For example, a source
            // with a null Remark and a null PointCard_ID yields a clone with an empty Remark and a
            // null PointCard_ID. Any new property must be added here, or the clone keeps its
            // default.
            return new PointCardChargeInfo()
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
                PointCard_ID = this.PointCard_ID,
                PointCard_Type = this.PointCard_Type,
                PointCard_Name = this.PointCard_Name,
                PointCard_Price = this.PointCard_Price,
                PointCard_SrvCount = this.PointCard_SrvCount,
                PointCard_Begin_Date = this.PointCard_Begin_Date,
                PointCard_End_Date = this.PointCard_End_Date,
                PointCard_Term = this.PointCard_Term,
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
