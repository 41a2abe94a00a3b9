/*
 * Holds one donate-points rule for a sales strategy: the strategy code, the Charges value it
 * applies to, a whole number of points, and a rule type with an expression. It is a serializable
 * data holder listed in DonatePointRules of both CharegeSaleStrategyInfo and
 * ConsumeSaleStrategyInfo.
 */
#region PRINENOR Using

using System;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model.Sale.Strategy
{
    [Serializable]
    public class SSDonatePointRuleInfo
    {
        private int _RID;
        private string _Strategy_Code;
        private decimal _Charges;
        /// <summary>
        /// Donate_Points is an int, unlike the decimal Charges, so points are whole numbers; the
        /// sign is not checked.
        /// </summary>
        private int _Donate_Points;
        /// <summary>
        /// Rule_Type and Rule_Expression are plain strings that this class neither parses nor
        /// validates; how they combine with Charges and Donate_Points is decided wherever they are
        /// read.
        /// </summary>
        private string _Rule_Type;
        private string _Rule_Expression;

        /// <summary>
        /// RID
        /// </summary>
        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }

        /// <summary>
        /// 策略编码
        /// </summary>
        public string Strategy_Code
        {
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
        /// 消费额【充值金额】
        /// </summary>
        public decimal Charges
        {
            get { return _Charges; }
            set { _Charges = value; }
        }

        /// <summary>
        /// 赠送积分数
        /// </summary>
        public int Donate_Points
        {
            get { return _Donate_Points; }
            set { _Donate_Points = value; }
        }

        /// <summary>
        /// 规则类型
        /// </summary>
        public string Rule_Type
        {
            get
            {
                if (_Rule_Type == null)
                {
                    return String.Empty;
                }
                return _Rule_Type;
            }
            set { _Rule_Type = value; }
        }

        /// <summary>
        /// 规则表达式
        /// </summary>
        public string Rule_Expression
        {
            get
            {
                if (_Rule_Expression == null)
                {
                    return String.Empty;
                }
                return _Rule_Expression;
            }
            set { _Rule_Expression = value; }
        }

        /// <summary>
        /// Clone copies the six fields through the getters; a null type or expression becomes
        /// String.Empty in the copy.
        /// </summary>
        public SSDonatePointRuleInfo Clone()
        {
            return new SSDonatePointRuleInfo
                       {
                           RID = RID,
                           Strategy_Code = Strategy_Code,
                           Charges = Charges,
                           Donate_Points = Donate_Points,
                           Rule_Type = Rule_Type,
                           Rule_Expression = Rule_Expression
                       };
        }
    }
}
