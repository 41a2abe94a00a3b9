/*
 * Groups one sales strategy header with five rule lists: amount, point and gift donation rules
 * plus discount-by-amount and discount-by-rate rules. The constructor gives every member a fresh
 * value, and Clone returns a new instance with its own header and new lists.
 */
#region PRINENOR Using

using System;
using System.Collections.Generic;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model.Sale.Strategy
{
    [Serializable]
    public class ConsumeSaleStrategyInfo
    {
        /// <summary>
        /// Starting each member non-null lets callers add rules straight away; a member set to null
        /// later through its public setter makes Clone throw a NullReferenceException.
        /// </summary>
        public ConsumeSaleStrategyInfo()
        {
            StrategyInfo = new SaleStrategyInfo();
            DonateAmountRules = new List<SSDonateAmountRuleInfo>();
            DonatePointRules = new List<SSDonatePointRuleInfo>();
            DonateGiftRules = new List<SSDonateGiftRuleInfo>();
            DiscountAmountRules = new List<SSDiscountAmountRuleInfo>();
            DiscountRateRules = new List<SSDiscountRateRuleInfo>();

        }

        public SaleStrategyInfo StrategyInfo { get; set; }

        public List<SSDonateAmountRuleInfo> DonateAmountRules { get; set; }

        public List<SSDonatePointRuleInfo> DonatePointRules { get; set; }

        public List<SSDonateGiftRuleInfo> DonateGiftRules { get; set; }

        public List<SSDiscountAmountRuleInfo> DiscountAmountRules { get; set; }

        public List<SSDiscountRateRuleInfo> DiscountRateRules { get; set; }

        public ConsumeSaleStrategyInfo Clone()
        {
            ConsumeSaleStrategyInfo newInfo = new ConsumeSaleStrategyInfo();
            // SaleStrategyInfo.Clone gives the copy its own header, so edits to the copy's name,
            // dates or flags do not reach the source.
            newInfo.StrategyInfo = StrategyInfo.Clone();
            // Each list is copied item by item into a new list; the copy can gain or lose rules
            // independently, but the rule objects themselves are shared, so a field changed on one
            // rule is seen through both instances.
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

            List<SSDonateGiftRuleInfo> dgr = new List<SSDonateGiftRuleInfo>();
            foreach (SSDonateGiftRuleInfo sql in DonateGiftRules)
            {
                dgr.Add(sql);
            }
            newInfo.DonateGiftRules = dgr;

            List<SSDiscountAmountRuleInfo> dar = new List<SSDiscountAmountRuleInfo>();
            foreach (SSDiscountAmountRuleInfo sql in DiscountAmountRules)
            {
                dar.Add(sql);
            }
            newInfo.DiscountAmountRules = dar;

            List<SSDiscountRateRuleInfo> drr = new List<SSDiscountRateRuleInfo>();
            foreach (SSDiscountRateRuleInfo sql in DiscountRateRules)
            {
                drr.Add(sql);
            }
            newInfo.DiscountRateRules = drr;

            return newInfo;
        }
    }
}
