/*
 * Describes the header of one sales strategy: its code, name and description, business type and
 * category, who it is limited to, how discounts apply, its validity dates and status, which kinds
 * of benefit it turns on, and who created it at which shop. It is a serializable data holder with
 * no rule logic of its own; both CharegeSaleStrategyInfo and ConsumeSaleStrategyInfo embed one and
 * copy it through Clone. Every string property reads null as String.Empty, so callers never see
 * null from this class.
 */
#region PRINENOR Using

using System;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model.Sale.Strategy
{
    [Serializable]
    public class SaleStrategyInfo
    {
        /// <summary>
        /// Strategy_Code is a free string, not generated or checked here; the rule classes carry
        /// their own Strategy_Code, and nothing in this class ties the two together.
        /// </summary>
        private string _Strategy_Code;
        private string _Strategy_Name;
        private string _Strategy_Desc;
        /// <summary>
        /// Biz_Type and Category_Code are stored as text and not checked against any list of
        /// values.
        /// </summary>
        private string _Biz_Type;
        private string _Category_Code;
        /// <summary>
        /// Limit_Age_Range is a single string, not a pair of numbers, and is not parsed here;
        /// whatever form the range takes is up to the code that writes and reads it.
        /// </summary>
        private string _Limit_Age_Range;
        /// <summary>
        /// Limit_Sex, Limit_Customer_Type and Limit_Member_Level are free strings; an empty value
        /// reads the same as an unset one, and this class gives neither a special meaning.
        /// </summary>
        private string _Limit_Sex;
        private string _Limit_Customer_Type;
        private string _Limit_Member_Level;
        /// <summary>
        /// Discount_Range_Type is a string with no fixed set of values here.
        /// </summary>
        private string _Discount_Range_Type;
        /// <summary>
        /// Begin_Date and End_Date are not compared, so an end before the begin is accepted; both
        /// read as DateTime.MinValue until set, and this class does not decide whether a strategy
        /// is in force on a given day.
        /// </summary>
        private DateTime _Begin_Date;
        private DateTime _End_Date;
        /// <summary>
        /// Status is free text; nothing here changes it as dates pass or checks it against a list.
        /// </summary>
        private string _Status;
        /// <summary>
        /// The six Is_ flags are strings, not bools, so no true or false meaning is enforced and a
        /// flag never set reads as String.Empty. They sit apart from the rule lists in the
        /// containers, so a flag can say one thing while the matching list holds rules or is empty.
        /// </summary>
        private string _Is_Donate_Amount;
        private string _Is_Donate_Gift;
        private string _Is_Donate_Point;
        private string _Is_Donate_Voucher;
        private string _Is_Discount_Amount;
        private string _Is_Discount_Rate;
        /// <summary>
        /// Create_Date defaults to DateTime.MinValue and is not filled in automatically.
        /// </summary>
        private DateTime _Create_Date;
        private string _Create_Operator_Code;
        private string _Create_Operator_Name;
        /// <summary>
        /// Shop_Code is the only shop field here; no shop name is kept alongside it.
        /// </summary>
        private string _Shop_Code;

        /// <summary>
        /// 策略编码
        /// </summary>
        public string Strategy_Code
        {
            // A null field reads back as String.Empty; the same null-to-empty rule holds for every
            // string property below.
            get
            {
                if (_Strategy_Code == null)
                {
                    return String.Empty;
                }
                return _Strategy_Code;
            }
            set { _Strategy_Code = value; }
        }

        /// <summary>
        /// 策略名称
        /// </summary>
        public string Strategy_Name
        {
            get
            {
                if (_Strategy_Name == null)
                {
                    return String.Empty;
                }
                return _Strategy_Name;
            }
            set { _Strategy_Name = value; }
        }

        /// <summary>
        /// 策略描述
        /// </summary>
        public string Strategy_Desc
        {
            get
            {
                if (_Strategy_Desc == null)
                {
                    return String.Empty;
                }
                return _Strategy_Desc;
            }
            set { _Strategy_Desc = value; }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string Biz_Type
        {
            get
            {
                if (_Biz_Type == null)
                {
                    return String.Empty;
                }
                return _Biz_Type;
            }
            set { _Biz_Type = value; }
        }

        /// <summary>
        /// 营业项目编码
        /// </summary>
        public string Category_Code
        {
            get
            {
                if (_Category_Code == null)
                {
                    return String.Empty;
                }
                return _Category_Code;
            }
            set { _Category_Code = value; }
        }

        /// <summary>
        /// 受用年龄
        /// </summary>
        public string Limit_Age_Range
        {
            get
            {
                if (_Limit_Age_Range == null)
                {
                    return String.Empty;
                }
                return _Limit_Age_Range;
            }
            set { _Limit_Age_Range = value; }
        }

        /// <summary>
        /// 受用性别
        /// </summary>
        public string Limit_Sex
        {
            get
            {
                if (_Limit_Sex == null)
                {
                    return String.Empty;
                }
                return _Limit_Sex;
            }
            set { _Limit_Sex = value; }
        }

        /// <summary>
        /// 受用客户类型
        /// </summary>
        public string Limit_Customer_Type
        {
            get
            {
                if (_Limit_Customer_Type == null)
                {
                    return String.Empty;
                }
                return _Limit_Customer_Type;
            }
            set { _Limit_Customer_Type = value; }
        }

        /// <summary>
        /// 受用会员等级
        /// </summary>
        public string Limit_Member_Level
        {
            get
            {
                if (_Limit_Member_Level == null)
                {
                    return String.Empty;
                }
                return _Limit_Member_Level;
            }
            set { _Limit_Member_Level = value; }
        }

        /// <summary>
        /// 折扣范围类型
        /// </summary>
        public string Discount_Range_Type
        {
            get
            {
                if (_Discount_Range_Type == null)
                {
                    return String.Empty;
                }
                return _Discount_Range_Type;
            }
            set { _Discount_Range_Type = value; }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime Begin_Date
        {
            // Getting Begin_Date just returns the stored value, with no adjustment for time of day
            // or time zone.
            get { return _Begin_Date; }
            set { _Begin_Date = value; }
        }

        /// <summary>
        /// 终止日期
        /// </summary>
        public DateTime End_Date
        {
            get { return _End_Date; }
            set { _End_Date = value; }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            // A strategy whose Status was never set reads as String.Empty rather than any default
            // status.
            get
            {
                if (_Status == null)
                {
                    return String.Empty;
                }
                return _Status;
            }
            set { _Status = value; }
        }

        /// <summary>
        /// 是否赠送金额
        /// </summary>
        public string Is_Donate_Amount
        {
            get
            {
                if (_Is_Donate_Amount == null)
                {
                    return String.Empty;
                }
                return _Is_Donate_Amount;
            }
            set { _Is_Donate_Amount = value; }
        }

        /// <summary>
        /// 是否赠送礼品
        /// </summary>
        public string Is_Donate_Gift
        {
            get
            {
                if (_Is_Donate_Gift == null)
                {
                    return String.Empty;
                }
                return _Is_Donate_Gift;
            }
            set { _Is_Donate_Gift = value; }
        }

        /// <summary>
        /// 是否赠送积分
        /// </summary>
        public string Is_Donate_Point
        {
            get
            {
                if (_Is_Donate_Point == null)
                {
                    return String.Empty;
                }
                return _Is_Donate_Point;
            }
            set { _Is_Donate_Point = value; }
        }

        /// <summary>
        /// 是否赠送代金券
        /// </summary>
        public string Is_Donate_Voucher
        {
            get
            {
                if (_Is_Donate_Voucher == null)
                {
                    return String.Empty;
                }
                return _Is_Donate_Voucher;
            }
            set { _Is_Donate_Voucher = value; }
        }

        /// <summary>
        /// 是否折扣减【钱额】
        /// </summary>
        public string Is_Discount_Amount
        {
            get
            {
                if (_Is_Discount_Amount == null)
                {
                    return String.Empty;
                }
                return _Is_Discount_Amount;
            }
            set { _Is_Discount_Amount = value; }
        }

        /// <summary>
        /// 是否折扣减【比率】
        /// </summary>
        public string Is_Discount_Rate
        {
            // Is_Discount_Amount and Is_Discount_Rate are independent strings, so both can be set
            // at once; this class does not choose between them.
            get
            {
                if (_Is_Discount_Rate == null)
                {
                    return String.Empty;
                }
                return _Is_Discount_Rate;
            }
            set { _Is_Discount_Rate = value; }
        }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime Create_Date
        {
            get { return _Create_Date; }
            set { _Create_Date = value; }
        }

        /// <summary>
        /// 创建人编码
        /// </summary>
        public string Create_Operator_Code
        {
            get
            {
                if (_Create_Operator_Code == null)
                {
                    return String.Empty;
                }
                return _Create_Operator_Code;
            }
            set { _Create_Operator_Code = value; }
        }

        /// <summary>
        /// 创建人姓名
        /// </summary>
        public string Create_Operator_Name
        {
            // Create_Operator_Code and Create_Operator_Name are set separately and not checked
            // against each other.
            get
            {
                if (_Create_Operator_Name == null)
                {
                    return String.Empty;
                }
                return _Create_Operator_Name;
            }
            set { _Create_Operator_Name = value; }
        }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string Shop_Code
        {
            get
            {
                if (_Shop_Code == null)
                {
                    return String.Empty;
                }
                return _Shop_Code;
            }
            set { _Shop_Code = value; }
        }

        /// <summary>
        /// Clone copies all 23 fields through the getters into a new instance, so null strings
        /// become String.Empty in the copy; every field is a string or DateTime, so the copy shares
        /// nothing changeable with the source. Both strategy containers call this method so that
        /// their copies get a separate header.
        /// </summary>
        public SaleStrategyInfo Clone()
        {
            return new SaleStrategyInfo
                       {
                           Strategy_Code = Strategy_Code,
                           Strategy_Name = Strategy_Name,
                           Strategy_Desc = Strategy_Desc,
                           Biz_Type = Biz_Type,
                           Category_Code = Category_Code,
                           Limit_Age_Range = Limit_Age_Range,
                           Limit_Sex = Limit_Sex,
                           Limit_Customer_Type = Limit_Customer_Type,
                           Limit_Member_Level = Limit_Member_Level,
                           Discount_Range_Type = Discount_Range_Type,
                           Begin_Date = Begin_Date,
                           End_Date = End_Date,
                           Status = Status,
                           Is_Donate_Amount = Is_Donate_Amount,
                           Is_Donate_Gift = Is_Donate_Gift,
                           Is_Donate_Point = Is_Donate_Point,
                           Is_Donate_Voucher = Is_Donate_Voucher,
                           Is_Discount_Amount = Is_Discount_Amount,
                           Is_Discount_Rate = Is_Discount_Rate,
                           Create_Date = Create_Date,
                           Create_Operator_Code = Create_Operator_Code,
                           Create_Operator_Name = Create_Operator_Name,
                           Shop_Code = Shop_Code
                       };
        }
    }
}
