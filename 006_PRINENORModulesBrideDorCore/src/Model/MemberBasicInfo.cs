/*
 * Represents one member's profile and account state as a serializable data object. It holds
 * identity and contact details, card number and password, and the prepaid balance and points. It
 * also holds the introducer, operator, salesman and shop, the last charge and consume times, the
 * status, two verification codes, and running totals for charges, withdrawals, consumption, point
 * card use and donated amounts. String getters return an empty string for a null field, while
 * decimal, int and DateTime properties return raw values. Nothing is computed from these values;
 * Clone, the only method, produces a detached copy of all 40 properties.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model
{
    /// <summary>
    /// 会员基本信息
    /// </summary>
    [Serializable]
    public class MemberBasicInfo
    {
        #region 私有属性变量

        /// <summary>
        /// The backing fields are declared together inside the same region that also wraps the
        /// public properties below. They start as null, 0 or DateTime.MinValue until a setter runs.
        /// </summary>
        private string _MemberID;
        private string _MemberName;
        private string _Sex;
        private DateTime _BirthDate;
        private string _IDCardNo;
        private string _Photo;
        private string _MobileNo;
        private string _WeixinNo;
        private string _Email;
        private string _Contact_Address;
        private string _Postal_Code;
        private string _Level_Code;
        private string _CardNo;
        private string _Password;
        /// <summary>
        /// Account_Balance is decimal while Account_Points is int, so points hold whole numbers
        /// only; a fractional points value needs an explicit conversion by the caller.
        /// </summary>
        private decimal _Account_Balance;
        private int _Account_Points;
        private string _Introducer_ID;
        private string _Introducer_Name;
        private DateTime _Create_Date;
        private DateTime _Operate_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Salesman_Code;
        private string _Salesman_Name;
        private string _Shop_Code;
        private string _Shop_Name;
        private DateTime _Last_Charge_Date;
        private DateTime _Last_Consume_Date;
        private string _Last_Cosume_ShopID;
        private string _Remark;
        private string _Status;
        /// <summary>
        /// The two verification code strings are only stored and copied. Nothing in this class
        /// computes them or checks them against Account_Balance or Account_Points, so updating a
        /// balance leaves its code unchanged.
        /// </summary>
        private string _AccountBalance_Verification_Code;
        private string _AccountPoints_Verification_Code;

        /// <summary>
        /// The running totals are independent decimals that start at 0. No code here adds a charge
        /// or consumption to them, so whoever records a transaction must update the matching total.
        /// </summary>
        private decimal _Total_Charge_Amount;
        private decimal _Total_Withdraw_Amount;
        private decimal _Total_Consume_Amount;

        private decimal _Total_PointCardCharge_Amount;
        private decimal _Total_PointCardConsume_Amount;

        private decimal _Total_BeDonated_Amount;
        private decimal _Total_DonatedConsume_Amount;

        
        
        /// <summary>
        /// 会员ID
        /// </summary>
        public string MemberID
        {
            // An empty string rather than null is returned, so an unfilled member reads MemberID
            // as an empty string. A caller that treats emptiness as a missing member cannot tell a
            // null field from an explicitly empty value.
            get { return (_MemberID == null) ? string.Empty : _MemberID; }
            set { _MemberID = value; }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string MemberName
        {
            get { return (_MemberName == null) ? string.Empty : _MemberName; }
            set { _MemberName = value; }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex
        {
            get { return (_Sex == null) ? string.Empty : _Sex; }
            set { _Sex = value; }
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate
        {
            // BirthDate has no null state: an unset date reads DateTime.MinValue (year 1), not an
            // empty value.
            get { return _BirthDate; }
            set { _BirthDate = value; }
        }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string IDCardNo
        {
            get { return (_IDCardNo == null) ? string.Empty : _IDCardNo; }
            set { _IDCardNo = value; }
        }

        /// <summary>
        /// 照片
        /// </summary>
        public string Photo
        {
            // Photo is kept as a plain string; this class neither loads nor checks what it holds.
            get { return (_Photo == null) ? string.Empty : _Photo; }
            set { _Photo = value; }
        }

        /// <summary>
        /// 移动电话
        /// </summary>
        public string MobileNo
        {
            get { return (_MobileNo == null) ? string.Empty : _MobileNo; }
            set { _MobileNo = value; }
        }
        /// <summary>
        /// 微信
        /// </summary>
        public string WeixinNo
        {
            get { return (_WeixinNo == null) ? string.Empty : _WeixinNo; }
            set { _WeixinNo = value; }
        }

        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string Email
        {
            get { return (_Email == null) ? string.Empty : _Email; }
            set { _Email = value; }
        }

        /// <summary>
        /// 联系地址
        /// </summary>
        public string Contact_Address
        {
            get { return (_Contact_Address == null) ? string.Empty : _Contact_Address; }
            set { _Contact_Address = value; }
        }

        /// <summary>
        /// 邮政编码
        /// </summary>
        public string Postal_Code
        {
            get { return (_Postal_Code == null) ? string.Empty : _Postal_Code; }
            set { _Postal_Code = value; }
        }

        /// <summary>
        /// 会员级别编码
        /// </summary>
        public string Level_Code
        {
            get { return (_Level_Code == null) ? string.Empty : _Level_Code; }
            set { _Level_Code = value; }
        }

        /// <summary>
        /// 沃钱包卡号
        /// </summary>
        public string CardNo
        {
            // CardNo here and CardNo on WalletChargeInfo or PointCardChargeInfo are separate
            // strings; changing one does not update the others.
            get { return (_CardNo == null) ? string.Empty : _CardNo; }
            set { _CardNo = value; }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return (_Password == null) ? string.Empty : _Password; }
            set { _Password = value; }
        }

        /// <summary>
        /// 预存款账户余额
        /// </summary>
        public decimal Account_Balance
        {
            // Setting Account_Balance replaces the value outright. The class keeps no history and
            // does not adjust Total_Charge_Amount or Total_Consume_Amount to match.
            get { return _Account_Balance; }
            set { _Account_Balance = value; }
        }

        /// <summary>
        /// 会员积分账户余额
        /// </summary>
        public int Account_Points
        {
            // Account_Points is a plain int; the setter accepts negative values and any value up
            // to int.MaxValue.
            get { return _Account_Points; }
            set { _Account_Points = value; }
        }

        /// <summary>
        /// 介绍人会员ID
        /// </summary>
        public string Introducer_ID
        {
            // Introducer_ID and Introducer_Name are stored side by side with no check that they
            // belong to the same member.
            get { return (_Introducer_ID == null) ? string.Empty : _Introducer_ID; }
            set { _Introducer_ID = value; }
        }

        /// <summary>
        /// 介绍人姓名
        /// </summary>
        public string Introducer_Name
        {
            get { return (_Introducer_Name == null) ? string.Empty : _Introducer_Name; }
            set { _Introducer_Name = value; }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime Create_Date
        {
            // Create_Date and Operate_Date are set independently; nothing here updates
            // Operate_Date when another property changes.
            get { return _Create_Date; }
            set { _Create_Date = value; }
        }

        /// <summary>
        /// 最后操作时间
        /// </summary>
        public DateTime Operate_Date
        {
            get { return _Operate_Date; }
            set { _Operate_Date = value; }
        }

        /// <summary>
        /// 操作员代码
        /// </summary>
        public string Operator_Code
        {
            get { return (_Operator_Code == null) ? string.Empty : _Operator_Code; }
            set { _Operator_Code = value; }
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
        /// 销售员代码
        /// </summary>
        public string Salesman_Code
        {
            get { return (_Salesman_Code == null) ? string.Empty : _Salesman_Code; }
            set { _Salesman_Code = value; }
        }

        /// <summary>
        /// 销售员姓名
        /// </summary>
        public string Salesman_Name
        {
            get { return (_Salesman_Name == null) ? string.Empty : _Salesman_Name; }
            set { _Salesman_Name = value; }
        }

        /// <summary>
        /// 门店代码
        /// </summary>
        public string Shop_Code
        {
            // Shop_Code and Shop_Name are independent; setting one leaves the other as it was.
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value;}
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
        /// 最后一次充值时间
        /// </summary>
        public DateTime Last_Charge_Date
        {
            // Last_Charge_Date and Last_Consume_Date read DateTime.MinValue on a member object
            // where they were never set.
            get { return _Last_Charge_Date; }
            set { _Last_Charge_Date = value; }
        }

        /// <summary>
        /// 最后一次消费时间
        /// </summary>
        public DateTime Last_Consume_Date
        {
            get { return _Last_Consume_Date; }
            set { _Last_Consume_Date = value; }
        }

        /// <summary>
        /// 最后一次消费地点ID
        /// </summary>
        public string Last_Cosume_ShopID
        {
            // Last_Cosume_ShopID is kept under this exact spelling; Clone and any code reading the
            // property refer to it by the same name.
            get { return (_Last_Cosume_ShopID == null) ? string.Empty : _Last_Cosume_ShopID; }
            set { _Last_Cosume_ShopID = value; }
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
        /// 状态
        /// </summary>
        public string Status
        {
            // Status is an unconstrained string; the class defines no status codes and accepts any
            // value.
            get { return (_Status == null) ? string.Empty : _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// 账户余额验证码
        /// </summary>
        public string AccountBalance_Verification_Code
        {
            get { return (_AccountBalance_Verification_Code == null) ? string.Empty : _AccountBalance_Verification_Code; }
            set { _AccountBalance_Verification_Code = value; }
        }
        /// <summary>
        /// 积分账户验证码
        /// </summary>
        public string AccountPoints_Verification_Code
        {
            get { return (_AccountPoints_Verification_Code == null) ? string.Empty : _AccountPoints_Verification_Code; }
            set { _AccountPoints_Verification_Code = value; }
        }



        /// <summary>
        /// 累计充值金额
        /// </summary>
        public decimal Total_Charge_Amount
        {
            // For example, a member with Total_Charge_Amount 500 and Total_Consume_Amount 320
            // still holds whatever Account_Balance was last assigned. The class does not derive
            // 180, or any balance, from the totals.
            get { return _Total_Charge_Amount; }
            set { _Total_Charge_Amount = value; }
        }
        /// <summary>
        /// 累计消费金额
        /// </summary>
        public decimal Total_Consume_Amount
        {
            get { return _Total_Consume_Amount; }
            set { _Total_Consume_Amount = value; }
        }
       /// <summary>
       /// 累计沃钱包提现金额
       /// </summary>
        public decimal Total_Withdraw_Amount
        {
            // Total_Withdraw_Amount, like the other totals, starts at 0 and changes only through
            // its setter.
            get { return _Total_Withdraw_Amount; }
            set { _Total_Withdraw_Amount = value; }
        }


        /// <summary>
        /// 累计套餐充值金额
        /// </summary>
        public decimal Total_PointCardCharge_Amount
        {
            // The point card totals are kept apart from the prepaid totals above; nothing here
            // folds them into Total_Charge_Amount or Total_Consume_Amount.
            get { return _Total_PointCardCharge_Amount; }
            set { _Total_PointCardCharge_Amount = value; }
        }

        /// <summary>
        /// 累计套餐消费金额
        /// </summary>
        public decimal Total_PointCardConsume_Amount
        {
            get { return _Total_PointCardConsume_Amount; }
            set { _Total_PointCardConsume_Amount = value; }
        }


        /// <summary>
        /// 累计受赠金额
        /// </summary>
        public decimal Total_BeDonated_Amount
        {
            // Total_BeDonated_Amount and Total_DonatedConsume_Amount are separate figures; the
            // class does not compute a remaining donated amount from them.
            get { return _Total_BeDonated_Amount; }
            set { _Total_BeDonated_Amount = value; }
        }
        /// <summary>
        /// 累计受赠额消耗
        /// </summary>
        public decimal Total_DonatedConsume_Amount
        {
            get { return _Total_DonatedConsume_Amount; }
            set { _Total_DonatedConsume_Amount = value; }
        }
        #endregion


        /// <summary>
        /// Returns a new MemberBasicInfo whose 40 properties are copied one by one. All of them are
        /// strings, decimals, ints or DateTimes, so the copy shares no mutable state with the
        /// source.
        /// </summary>
        public MemberBasicInfo Clone()
        {
            // Values pass through the getters, so null string fields arrive as empty strings in
            // the clone. The order of assignments in the initializer does not matter because every
            // setter just stores its value. A property added later must be listed here, or the
            // clone gets its default.
            return new MemberBasicInfo()
            {
                MemberID=this.MemberID,
                MemberName=this.MemberName,
                Sex =this.Sex,
                BirthDate=this.BirthDate,
                IDCardNo=this.IDCardNo,
                Photo=this.Photo,
                MobileNo=this.MobileNo,
                WeixinNo=this.WeixinNo,
                Email=this.Email,
                Contact_Address=this.Contact_Address,
                Postal_Code=this.Postal_Code,
                Level_Code=this.Level_Code,
                CardNo=this.CardNo,
                Password=this.Password,
                Account_Balance=this.Account_Balance,
                Account_Points=this.Account_Points,
                Introducer_ID = this.Introducer_ID,
                Introducer_Name=this.Introducer_Name,
                Create_Date=this.Create_Date,
                Operate_Date = this.Operate_Date,
                Operator_Code = this.Operator_Code,
                Operator_Name = this.Operator_Name,
                Salesman_Code=this.Salesman_Code,
                Salesman_Name=this.Salesman_Name,
                Shop_Code=this.Shop_Code,
                Shop_Name=this.Shop_Name,
                Last_Charge_Date=this.Last_Charge_Date,
                Last_Consume_Date=this.Last_Consume_Date,
                Last_Cosume_ShopID =this.Last_Cosume_ShopID,
                Remark=this.Remark,
                AccountBalance_Verification_Code=this.AccountBalance_Verification_Code,
                AccountPoints_Verification_Code=this.AccountPoints_Verification_Code,
                Status =this.Status,
                Total_Charge_Amount =this.Total_Charge_Amount,
                Total_Withdraw_Amount=this.Total_Withdraw_Amount,
                Total_Consume_Amount=this.Total_Consume_Amount,
                Total_PointCardCharge_Amount=this.Total_PointCardCharge_Amount,
                Total_PointCardConsume_Amount=this.Total_PointCardConsume_Amount,
                Total_BeDonated_Amount=this.Total_BeDonated_Amount,
                Total_DonatedConsume_Amount=this.Total_DonatedConsume_Amount
            };
        }
    }
}
