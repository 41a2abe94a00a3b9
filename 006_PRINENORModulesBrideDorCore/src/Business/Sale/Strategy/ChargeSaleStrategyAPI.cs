/*
 * Picks the charge promotion that gives a visiting customer the largest bonus amount.
 * ApplyChargeSaleStrategy loads the shop's enabled charge strategies that are valid today. It
 * skips any that do not donate an amount or whose limits the customer fails in IsApplicable. For
 * each remaining strategy it asks the data layer for rules matching the charge amount, and it
 * keeps the strategy whose first rule donates the most. CustomerVisitInfo carries the customer
 * data in, and ChargeSaleStreategyResult carries the chosen strategy out.
 */
using System;
using System.Collections.Generic;
using System.Web;
using PRINENOR.Modules.BrideDor.Core.Model.Sale.Strategy;

namespace PRINENOR.Modules.BrideDor.Core.Business.Sale.Strategy
{
    /// <summary>
    /// 前来消费或充值的客户信息，用于匹配营销策略
    /// </summary>
    public class CustomerVisitInfo
    {
        /// <summary>客户姓名</summary>
        public string CustomerName { get; set; }
        /// <summary>性别</summary>
        public string CustomerSex { get; set; }
        /// <summary>客户类型（Enums.ConsumeCharge.CustomerType）</summary>
        public string CustomerType { get; set; }
        /// <summary>会员级别代码</summary>
        public string MemberLevelCode { get; set; }
        /// <summary>年龄，空表示未知</summary>
        public string CustomerAge { get; set; }
        /// <summary>充值金额</summary>
        public decimal ChargeAmount { get; set; }
        /// <summary>业务类型（Enums.SaleStrategy.BizType）</summary>
        public string BizType { get; set; }
    }

    /// <summary>
    /// 充值营销策略的应用结果
    /// </summary>
    public class ChargeSaleStreategyResult
    {
        /// <summary>策略代码</summary>
        public string StrategyCode { get; set; }
        /// <summary>策略名称</summary>
        public string StrategyName { get; set; }
        /// <summary>赠送金额</summary>
        public decimal DonateAmount { get; set; }
    }

    /// <summary>
    /// 充值营销策略：在门店当天有效的充值策略中，找出适用于该客户、赠送金额最多的一条
    /// </summary>
    public class ChargeSaleStrategyAPI
    {
        private const string CODE_PATH = "Core.ChargeSaleStrategyAPI.";

        /// <summary>
        /// 应用充值营销策略
        /// </summary>
        /// <param name="context">当前请求</param>
        /// <param name="shopCode">门店编码</param>
        /// <param name="customer">客户信息</param>
        /// <param name="result">有适用的策略时为其结果，否则为 null</param>
        /// <returns>有适用的策略：返回True，否则返回False</returns>
        public bool ApplyChargeSaleStrategy(HttpContext context, string shopCode, CustomerVisitInfo customer, ref ChargeSaleStreategyResult result)
        {
            // Any value the caller passed in is discarded, so the ref parameter behaves as output
            // only.
            result = null;
            try
            {
                PRINENOR.Modules.BrideDor.Core.DataAccess.Sale.Strategy.ChargeSaleStrategy dao = new PRINENOR.Modules.BrideDor.Core.DataAccess.Sale.Strategy.ChargeSaleStrategy();
                // The enum values are turned into decimal digit strings because the data layer
                // filters on text codes.
                string bizType = ((int)Enums.SaleStrategy.BizType.Charge).ToString("d");
                string enabled = ((int)Enums.SaleStrategy.StrategyStatus.Enabled).ToString("d");
                // DateTime.Today is the server's local date with no time part.
                List<SaleStrategyInfo> strategies = dao.GetValidStrategies(shopCode, bizType, enabled, DateTime.Today);
                foreach (SaleStrategyInfo strategy in strategies)
                {
                    // Only the exact string "1" enables amount donation; any other value,
                    // including null, skips the strategy.
                    if (strategy.Is_Donate_Amount != "1" || !IsApplicable(strategy, customer))
                    {
                        continue;
                    }
                    // Only rules[0] is used, so which rule wins inside a strategy depends on the
                    // order the data layer returns.
                    List<SSDonateAmountRuleInfo> rules = dao.GetDonateAmountRules(strategy.Strategy_Code, customer.ChargeAmount);
                    if (rules.Count == 0)
                    {
                        continue;
                    }
                    // The comparison is strictly greater, so on a tie the earlier strategy stays.
                    // For example, A at 50 and then B at 50 keeps A, while a later C at 80
                    // replaces it.
                    if (result == null || rules[0].Donate_Amount > result.DonateAmount)
                    {
                        result = new ChargeSaleStreategyResult();
                        result.StrategyCode = strategy.Strategy_Code;
                        result.StrategyName = strategy.Strategy_Name;
                        result.DonateAmount = rules[0].Donate_Amount;
                    }
                }
                // If no strategy passes every filter and has a rule, result stays null and the
                // method returns false.
                return result != null;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ApplyChargeSaleStrategy(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 客户是否符合策略的受用限制（客户类型、会员级别、性别、年龄）；限制为空表示不限
        /// </summary>
        private bool IsApplicable(SaleStrategyInfo strategy, CustomerVisitInfo customer)
        {
            string allType = ((int)Enums.SaleStrategy.LimitCustomerType.All).ToString("d");
            // An empty limit or the All code admits everyone; otherwise the customer type must
            // match the code exactly as a string.
            if (!string.IsNullOrEmpty(strategy.Limit_Customer_Type) && strategy.Limit_Customer_Type != allType
                && strategy.Limit_Customer_Type != customer.CustomerType)
            {
                return false;
            }
            // The limit is a comma-separated list of level codes with no trimming. With "01,02",
            // level "01" passes, but a null level, compared as an empty string, fails.
            if (!string.IsNullOrEmpty(strategy.Limit_Member_Level)
                && Array.IndexOf(strategy.Limit_Member_Level.Split(','), customer.MemberLevelCode ?? string.Empty) < 0)
            {
                return false;
            }
            // Sex must match exactly whenever the strategy sets a sex limit.
            if (!string.IsNullOrEmpty(strategy.Limit_Sex) && strategy.Limit_Sex != customer.CustomerSex)
            {
                return false;
            }
            int age;
            // The age range has the form "min-max". With "20-30", age 25 passes and 35 fails.
            // "20-" has no parsable max, so only the minimum is checked. An unknown or non-numeric
            // age, or a range not split into exactly two parts, skips the age check.
            string[] range = strategy.Limit_Age_Range.Split('-');
            if (range.Length == 2 && int.TryParse(customer.CustomerAge, out age))
            {
                int min, max;
                if (int.TryParse(range[0], out min) && age < min)
                {
                    return false;
                }
                if (int.TryParse(range[1], out max) && age > max)
                {
                    return false;
                }
            }
            // Passing every check, or having no limits at all, makes the strategy applicable.
            return true;
        }
    }
}
