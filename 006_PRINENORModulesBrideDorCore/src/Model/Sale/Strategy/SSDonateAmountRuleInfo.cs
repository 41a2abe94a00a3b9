/*
 * Holds one donate-amount rule for a sales strategy: the strategy code, the Charges value it
 * applies to, and the amount given. It is a serializable data holder used in the DonateAmountRules
 * lists of both CharegeSaleStrategyInfo and ConsumeSaleStrategyInfo.
 */
#region PRINENOR Using

using System;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model.Sale.Strategy
{
    [Serializable]
    public class SSDonateAmountRuleInfo
    {
        private int _RID;
        private string _Strategy_Code;
        /// <summary>
        /// Charges and Donate_Amount take any decimal, with no check on their sign or on how the
        /// two relate.
        /// </summary>
        private decimal _Charges;
        private decimal _Donate_Amount;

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
        /// 赠送金额
        /// </summary>
        public decimal Donate_Amount
        {
            get { return _Donate_Amount; }
            set { _Donate_Amount = value; }
        }

        /// <summary>
        /// Clone returns a new instance; a null Strategy_Code is copied as String.Empty since it is
        /// read through the getter.
        /// </summary>
        public SSDonateAmountRuleInfo Clone()
        {
            return new SSDonateAmountRuleInfo
                       {
                           RID = RID,
                           Strategy_Code = Strategy_Code,
                           Charges = Charges,
                           Donate_Amount = Donate_Amount
                       };
        }
    }
}
