/*
 * Reads recharge marketing strategies and the rules that give a bonus amount for a recharge.
 * GetValidStrategies finds the strategies for one shop, business type and status whose date range
 * covers a given date. For one of those strategy codes, GetDonateAmountRules lists the rules whose
 * Charges threshold does not exceed the recharge amount, highest threshold first, so the first
 * entry is the highest tier reached. Both methods read from DBConfig.ConnectionString, map each
 * row to an entity and return an empty list when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.Sale.Strategy;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Sale.Strategy
{
    /// <summary>
    /// 充值营销策略(ChargeSaleStrategy)：策略主表 Sale_Strategies 与赠送金额规则 SS_DonateAmount_Rules
    /// </summary>
    public class ChargeSaleStrategy : DAOBase
    {
        /// <summary>
        /// Prefixed to every rethrown exception message.
        /// </summary>
        private const string CODE_PATH = "DAL.ChargeSaleStrategy.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// 取得某门店在指定日期有效的、指定业务类型和状态的策略
        /// </summary>
        #region SQL_GETLIST_VALID
        private string SQL_GETLIST_VALID = "SELECT * FROM " + Tb_Prefix + "Sale_Strategies WHERE Shop_Code=@Shop_Code AND Biz_Type=@Biz_Type AND Status=@Status AND Begin_Date<=@Date AND End_Date>=@Date ORDER BY Strategy_Code ASC";
        #endregion
        public List<SaleStrategyInfo> GetValidStrategies(string shopCode, string bizType, string status, DateTime date)
        {
            List<SaleStrategyInfo> list = new List<SaleStrategyInfo>();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
                    SQLHelper.MakeInParam("@Biz_Type",SqlDbType.VarChar,bizType),
                    SQLHelper.MakeInParam("@Status",SqlDbType.VarChar,status),
                    SQLHelper.MakeInParam("@Date",SqlDbType.DateTime,date)
                };
                // The reader is closed only after the loop has mapped every row.
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETLIST_VALID, parms);
                while (reader.Read())
                {
                    SaleStrategyInfo entity = new SaleStrategyInfo();
                    // Text columns go through ToString(), so a DBNull value becomes an empty
                    // string rather than null.
                    entity.Strategy_Code = reader["Strategy_Code"].ToString();
                    entity.Strategy_Name = reader["Strategy_Name"].ToString();
                    entity.Strategy_Desc = reader["Strategy_Desc"].ToString();
                    entity.Biz_Type = reader["Biz_Type"].ToString();
                    entity.Category_Code = reader["Category_Code"].ToString();
                    entity.Limit_Age_Range = reader["Limit_Age_Range"].ToString();
                    entity.Limit_Sex = reader["Limit_Sex"].ToString();
                    entity.Limit_Customer_Type = reader["Limit_Customer_Type"].ToString();
                    entity.Limit_Member_Level = reader["Limit_Member_Level"].ToString();
                    entity.Discount_Range_Type = reader["Discount_Range_Type"].ToString();
                    // Convert.ToDateTime throws on DBNull, so a strategy row with no Begin_Date or
                    // End_Date makes the whole call fail with the wrapped exception.
                    entity.Begin_Date = Convert.ToDateTime(reader["Begin_Date"]);
                    entity.End_Date = Convert.ToDateTime(reader["End_Date"]);
                    entity.Status = reader["Status"].ToString();
                    // The Is_ flag columns are kept as strings, just as they are stored.
                    entity.Is_Donate_Amount = reader["Is_Donate_Amount"].ToString();
                    entity.Is_Donate_Gift = reader["Is_Donate_Gift"].ToString();
                    entity.Is_Donate_Point = reader["Is_Donate_Point"].ToString();
                    entity.Is_Donate_Voucher = reader["Is_Donate_Voucher"].ToString();
                    entity.Is_Discount_Amount = reader["Is_Discount_Amount"].ToString();
                    entity.Is_Discount_Rate = reader["Is_Discount_Rate"].ToString();
                    entity.Shop_Code = reader["Shop_Code"].ToString();
                    list.Add(entity);
                }
                reader.Close();
                return list;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetValidStrategies(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得某策略中充值额不超过指定金额的赠送金额规则，充值额高的在前
        /// </summary>
        #region SQL_GET_DONATEAMOUNT_RULES
        private string SQL_GET_DONATEAMOUNT_RULES = "SELECT * FROM " + Tb_Prefix + "SS_DonateAmount_Rules WHERE Strategy_Code=@Strategy_Code AND Charges<=@Charges ORDER BY Charges DESC";
        #endregion
        /// <summary>
        /// Example: with rules at Charges 100, 500 and 1000 and a chargeAmount of 600, the result
        /// is the 500 rule and then the 100 rule; the 1000 rule is left out. An amount below the
        /// lowest threshold gives an empty list.
        /// </summary>
        public List<SSDonateAmountRuleInfo> GetDonateAmountRules(string strategyCode, decimal chargeAmount)
        {
            List<SSDonateAmountRuleInfo> list = new List<SSDonateAmountRuleInfo>();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Strategy_Code",SqlDbType.VarChar,strategyCode),
                    SQLHelper.MakeInParam("@Charges",SqlDbType.Decimal,chargeAmount)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GET_DONATEAMOUNT_RULES, parms);
                while (reader.Read())
                {
                    SSDonateAmountRuleInfo entity = new SSDonateAmountRuleInfo();
                    // RID, Charges and Donate_Amount are converted without a DBNull check, so a
                    // null in any of them makes the call fail.
                    entity.RID = Convert.ToInt32(reader["RID"]);
                    entity.Strategy_Code = reader["Strategy_Code"].ToString();
                    entity.Charges = Convert.ToDecimal(reader["Charges"]);
                    entity.Donate_Amount = Convert.ToDecimal(reader["Donate_Amount"]);
                    list.Add(entity);
                }
                reader.Close();
                return list;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDonateAmountRules(...):" + ex.Message);
            }
        }
    }
}
