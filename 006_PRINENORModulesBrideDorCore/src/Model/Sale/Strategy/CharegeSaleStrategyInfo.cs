/*
 * Groups one sales strategy header with its lists of amount, point and gift donation rules into a
 * single serializable object. Clone gives the copy its own header but only new lists, not new
 * rules.
 */
#region PRINENOR Using

using System;
using System.Collections.Generic;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model.Sale.Strategy
{
    [Serializable]
    public class CharegeSaleStrategyInfo
    {
        /// <summary>
        /// Every member starts non-null, so a new instance can be read or appended to at once; the
        /// public setters still allow null, and Clone then throws a NullReferenceException.
        /// </summary>
        public CharegeSaleStrategyInfo()
        {
            StrategyInfo = new SaleStrategyInfo();
            DonateAmountRules = new List<SSDonateAmountRuleInfo>();
            DonatePointRules = new List<SSDonatePointRuleInfo>();
            DonateGiftRules = new List<SSDonateGiftRuleInfo>();

        }

        public SaleStrategyInfo StrategyInfo { get; set; }

        public List<SSDonateAmountRuleInfo> DonateAmountRules { get; set; }

        public List<SSDonatePointRuleInfo> DonatePointRules { get; set; }

        public List<SSDonateGiftRuleInfo> DonateGiftRules { get; set; }

        public CharegeSaleStrategyInfo Clone()
        {
            CharegeSaleStrategyInfo newInfo = new CharegeSaleStrategyInfo();

            newInfo.StrategyInfo = StrategyInfo.Clone();
            // Each list is rebuilt item by item, so adding or removing rules on the copy leaves
            // the source alone, but both lists hold the same rule objects and a change to one rule
            // shows in both.
            List<SSDonateAmountRuleInfo> damRule = new List<SSDonateAmountRuleInfo>();
            foreach (SSDonateAmountRuleInfo sql in DonateAmountRules)
            {
                damRule.Add(sql);
            }
            newInfo.DonateAmountRules = damRule;

            List<SSDonatePointRuleInfo> dpr = new List<SSDonatePointRuleInfo>();
            foreach (SSDonatePointRuleInfo sql in DonatePointRules)
            {
                dpr.Add(sql);
            }
            newInfo.DonatePointRules = dpr;

            List<SSDonateGiftRuleInfo> dgrs = new List<SSDonateGiftRuleInfo>();
            foreach (SSDonateGiftRuleInfo sql in DonateGiftRules)
            {
                dgrs.Add(sql);
            }
            newInfo.DonateGiftRules = dgrs;

            return newInfo;
        }
    }
}
