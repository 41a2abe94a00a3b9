/*
 * Business-layer statistics for reports, mostly delegating to DataAccess.Query.Stat through
 * statObj. Simple queries are forwarded as they are, and the day and month trends get a formatted
 * Stat_Date column added in front. The spending-tier, time-of-day and meal-duration reports
 * reshape raw results in memory into fixed tables: tiers and duration segments come from the two
 * static bounds arrays, and time of day comes from 24 hourly slots. The satisfaction reports
 * choose which comment column to aggregate, and some of them use a separate CommentStat data
 * object. Only the methods that wrap their body in try/catch add CODE_PATH to error messages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.Business.Query
{
    /// <summary>
    /// 类名：Stat
    /// 描述：数据统计查询（业务层），包装 PRINENOR.Modules.BrideDor.Core.DataAccess.Query.Stat
    /// </summary>
    public class Stat
    {
        private const string CODE_PATH = "Core.Stat.";

        //数据访问对象
        private PRINENOR.Modules.BrideDor.Core.DataAccess.Query.Stat statObj;

        public Stat()
        {
            statObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Query.Stat();
        }

        /// <summary>
        /// 获取优惠卡销售排行统计
        /// </summary>
        public DataTable GetPointCardSaleRankDataList(string shopCode, DateTime beginDate, DateTime endDate)
        {
            // This and the other plain pass-throughs add no wrapping, so data-layer exceptions
            // reach the caller unchanged.
            return statObj.GetPointCardSaleRankDataList(shopCode, beginDate, endDate);
        }

        /// <summary>
        /// 获取顾客评价记录数
        /// </summary>
        public int GetCommentDataListCnt(string sqlFilter)
        {
            // Gives the row count for sqlFilter, to pair with the paged GetCommentDataList.
            return statObj.GetCommentDataListCnt(sqlFilter);
        }

        /// <summary>
        /// 获取顾客评价(DataTable)
        /// </summary>
        public DataTable GetCommentDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            return statObj.GetCommentDataList(currPage, pageSize, sqlFilter, orderBy);
        }

        /// <summary>
        /// 获取产品入库汇总
        /// </summary>
        public DataTable GetChargeItemStockInSumDataList(string sqlFilter)
        {
            return statObj.GetChargeItemStockInSumDataList(sqlFilter);
        }

        /// <summary>
        /// 获取产品出库汇总
        /// </summary>
        public DataTable GetChargeItemStockOutSumDataList(string sqlFilter)
        {
            return statObj.GetChargeItemStockOutSumDataList(sqlFilter);
        }

        /// <summary>
        /// 获取产品库存不足预警
        /// </summary>
        public DataTable GetChargeItemStockInsufficientDataList(string sqlFilter, string orderBy)
        {
            // Both sqlFilter and orderBy go to the data layer as given.
            return statObj.GetChargeItemStockInsufficientDataList(sqlFilter, orderBy);
        }

        /// <summary>
        /// 获取商品原物料消耗汇总
        /// </summary>
        public DataTable GetMaterialCostDataList(string sqlFilter, string orderBy)
        {
            return statObj.GetMaterialCostDataList(sqlFilter, orderBy);
        }

        /// <summary>
        /// 获取分类销售统计：Category_Code,Category_Name,TotalCharges,TotalQuantity
        /// </summary>
        /// <param name="sqlFilter">收银单筛选条件(如 Shop_Code、Operate_Date)</param>
        public DataTable Get_Fenleixiaoshou_DataList(string sqlFilter)
        {
            // From here on, each wrapped method rethrows failures with CODE_PATH, "Stat." and its
            // own name before the original message.
            try
            {
                return statObj.Get_Fenleixiaoshou_DataList(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_Fenleixiaoshou_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取项目销售统计：Category_Code,Category_Name,Item_Code,Item_Name,Unit,TotalCharges,TotalQuantity
        /// </summary>
        public DataTable Get_Xiangmuxiaoshou_DataList(string sqlFilter)
        {
            try
            {
                return statObj.Get_Xiangmuxiaoshou_DataList(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_Xiangmuxiaoshou_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取付款方式统计：PayType_Code,PayType_Name,TotalCharges,TotalCount
        /// </summary>
        public DataTable Get_Fukuanfangshi_DataList(string sqlFilter)
        {
            try
            {
                return statObj.Get_Fukuanfangshi_DataList(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_Fukuanfangshi_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取按日经营趋势：Stat_Date(yyyy-MM-dd),Stat_Year,Stat_Month,Stat_Day,TotalCount,TotalCosts,TotalCharges,TotalDiscounts,TotalPayAmount
        /// </summary>
        public DataTable Get_Jingyingqushi_ByDay_DataList(string sqlFilter)
        {
            try
            {
                DataTable dt = statObj.Get_Jingyingqushi_ByDay_DataList(sqlFilter);
                // Stat_Date is added as a new string column and moved to ordinal 0, so it comes
                // ahead of the year, month and day columns returned by the data layer.
                dt.Columns.Add("Stat_Date", typeof(string)).SetOrdinal(0);
                foreach (DataRow dr in dt.Rows)
                {
                    // The date is rebuilt from the three numeric columns and formatted as a
                    // zero-padded year-month-day string using the invariant culture, so the text
                    // does not depend on the server locale. A DBNull or out-of-range part makes
                    // the conversion or the DateTime constructor throw.
                    dr["Stat_Date"] = new DateTime(Convert.ToInt32(dr["Stat_Year"]), Convert.ToInt32(dr["Stat_Month"]), Convert.ToInt32(dr["Stat_Day"])).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_Jingyingqushi_ByDay_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取按月经营趋势：Stat_Date(yyyy-MM),Stat_Year,Stat_Month,TotalCount,TotalCosts,TotalCharges,TotalDiscounts,TotalPayAmount
        /// </summary>
        public DataTable Get_Jingyingqushi_ByMonth_DataList(string sqlFilter)
        {
            try
            {
                DataTable dt = statObj.Get_Jingyingqushi_ByMonth_DataList(sqlFilter);
                // As with the day trend, the new column becomes the first one.
                dt.Columns.Add("Stat_Date", typeof(string)).SetOrdinal(0);
                foreach (DataRow dr in dt.Rows)
                {
                    // Day 1 is used only to build a valid DateTime; the format keeps just the year
                    // and month.
                    dr["Stat_Date"] = new DateTime(Convert.ToInt32(dr["Stat_Year"]), Convert.ToInt32(dr["Stat_Month"]), 1).ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_Jingyingqushi_ByMonth_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 消费档次的上限(元)：小于 50、50~100、100~200、200~500、500~1000、1000 以上
        /// </summary>
        private static readonly decimal[] DangciBounds = { 50M, 100M, 200M, 500M, 1000M };

        /// <summary>
        /// 获取消费档次统计（按每张收银单的消费总计分档）：Dangci_No,Dangci_Name,TotalCount,TotalCharges。
        /// 没有收银单时返回空表，否则每个档次一行（没有单据的档次人次为 0）
        /// </summary>
        public DataTable Get_Xiaofeidangci_DataList(string sqlFilter)
        {
            try
            {
                // The bounds array is passed down, so the data layer's tier numbers and the names
                // built below come from the same five values.
                DataTable dtStat = statObj.Get_Xiaofeidangci_DataList(sqlFilter, DangciBounds);
                DataTable dt = new DataTable();
                dt.Columns.Add("Dangci_No", typeof(int));
                dt.Columns.Add("Dangci_Name", typeof(string));
                dt.Columns.Add("TotalCount", typeof(int));
                dt.Columns.Add("TotalCharges", typeof(decimal));
                // No statistics rows yields a table with the four columns and no rows, rather than
                // six zero rows.
                if (dtStat.Rows.Count == 0)
                {
                    return dt;
                }
                // Five bounds give six tiers numbered 1 to 6. Tier 1 lies below the first bound,
                // tier 6 above the last, and tier n between array entries n-2 and n-1.
                for (int no = 1; no <= DangciBounds.Length + 1; no++)
                {
                    string name;
                    // Names use ToString("0"), so the bounds print without fractions. For example,
                    // tier 1 is "50元以下", tier 3 is "100~200元" and tier 6 is "1000元以上".
                    if (no == 1)
                    {
                        name = DangciBounds[0].ToString("0") + "元以下";
                    }
                    else if (no == DangciBounds.Length + 1)
                    {
                        name = DangciBounds[no - 2].ToString("0") + "元以上";
                    }
                    else
                    {
                        name = DangciBounds[no - 2].ToString("0") + "~" + DangciBounds[no - 1].ToString("0") + "元";
                    }
                    int count = 0;
                    decimal charges = 0M;
                    // Every statistics row is scanned for each tier. A tier with no matching row
                    // keeps a zero count and zero charges, and if several rows share a tier
                    // number, the last one wins.
                    foreach (DataRow drStat in dtStat.Rows)
                    {
                        if (Convert.ToInt32(drStat["Dangci_No"]) == no)
                        {
                            count = Convert.ToInt32(drStat["TotalCount"]);
                            // A null TotalCharges counts as 0, while TotalCount is converted
                            // without a null check.
                            charges = drStat["TotalCharges"] == DBNull.Value ? 0M : Convert.ToDecimal(drStat["TotalCharges"]);
                        }
                    }
                    dt.Rows.Add(no, name, count, charges);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_Xiaofeidangci_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取消费时段统计（已结账订单按开单时间的小时分段）：Shiduan_No(0~23),Shiduan_Name,TotalCount,TotalCustomers,TotalCosts。
        /// 只列出有订单的时段
        /// </summary>
        /// <param name="sqlFilter">订单筛选条件(如 Shop_Code、Order_Date)</param>
        public DataTable Get_Xiaofeishiduan_DataList(string sqlFilter)
        {
            try
            {
                // The grouping is done here in memory, from one row per checked-out order.
                DataTable dtOrders = statObj.GetCheckedOutOrderDateList(sqlFilter);
                int[] counts = new int[24];
                int[] customers = new int[24];
                decimal[] costs = new decimal[24];
                foreach (DataRow dr in dtOrders.Rows)
                {
                    // Orders without an Order_Date are skipped and counted in no hour.
                    if (dr["Order_Date"] == DBNull.Value)
                    {
                        continue;
                    }
                    // Hour runs from 0 to 23, so it indexes the 24-slot arrays directly. For
                    // example, an order opened at 18:45 adds to slot 18.
                    int hour = Convert.ToDateTime(dr["Order_Date"]).Hour;
                    counts[hour]++;
                    // A null customer count or cost adds 0, while the order itself is still
                    // counted.
                    customers[hour] += dr["Customer_Quantity"] == DBNull.Value ? 0 : Convert.ToInt32(dr["Customer_Quantity"]);
                    costs[hour] += dr["Order_Costs"] == DBNull.Value ? 0M : Convert.ToDecimal(dr["Order_Costs"]);
                }
                DataTable dt = new DataTable();
                dt.Columns.Add("Shiduan_No", typeof(int));
                dt.Columns.Add("Shiduan_Name", typeof(string));
                dt.Columns.Add("TotalCount", typeof(int));
                dt.Columns.Add("TotalCustomers", typeof(int));
                dt.Columns.Add("TotalCosts", typeof(decimal));
                for (int hour = 0; hour < 24; hour++)
                {
                    // Hours with no orders are left out, so the table can have gaps and is empty
                    // when no order qualified.
                    if (counts[hour] > 0)
                    {
                        // Each name spans one hour, so slot 23 is named "23:00~24:00".
                        dt.Rows.Add(hour, hour.ToString("00") + ":00~" + (hour + 1).ToString("00") + ":00", counts[hour], customers[hour], costs[hour]);
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_Xiaofeishiduan_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 用餐时长分段的上限(分钟)：30 分钟以内、30~60、60~90、90~120、120~180、180 分钟以上
        /// </summary>
        private static readonly int[] ShichangBounds = { 30, 60, 90, 120, 180 };

        /// <summary>
        /// 获取用餐时长统计（已结账的店内消费订单，开单至结账的分钟数分段）：Shichang_No,Shichang_Name,TotalCount,TotalCustomers。
        /// 没有订单时返回空表，否则每个分段一行
        /// </summary>
        /// <param name="sqlFilter">订单筛选条件，订单表别名为 o(如 o.Shop_Code、Order_Date)</param>
        public DataTable Get_Yongcanshichang_DataList(string sqlFilter)
        {
            try
            {
                // Only orders of the Dianneixiaofei type are requested, with the enum value passed
                // as a decimal string alongside sqlFilter.
                DataTable dtOrders = statObj.GetCheckedOutOrderDurationList(sqlFilter, ((int)Enums.Order.OrderType.Dianneixiaofei).ToString("d"));
                int[] counts = new int[ShichangBounds.Length + 1];
                int[] customers = new int[ShichangBounds.Length + 1];
                foreach (DataRow dr in dtOrders.Rows)
                {
                    // Duration is the full span from Order_Date to Charge_Date in minutes,
                    // fractions included. There is no DBNull check here, so a missing date makes
                    // Convert throw.
                    double minutes = (Convert.ToDateTime(dr["Charge_Date"]) - Convert.ToDateTime(dr["Order_Date"])).TotalMinutes;
                    // The segment is the first bound strictly greater than the duration, falling
                    // back to the last slot. For example, 45 minutes goes to index 1, exactly 60
                    // to index 2, 200 to index 5, and a negative span to index 0.
                    int index = ShichangBounds.Length;
                    for (int i = 0; i < ShichangBounds.Length; i++)
                    {
                        if (minutes < ShichangBounds[i])
                        {
                            index = i;
                            break;
                        }
                    }
                    // Null customer counts add 0, but the order still counts in its segment.
                    counts[index]++;
                    customers[index] += dr["Customer_Quantity"] == DBNull.Value ? 0 : Convert.ToInt32(dr["Customer_Quantity"]);
                }
                DataTable dt = new DataTable();
                dt.Columns.Add("Shichang_No", typeof(int));
                dt.Columns.Add("Shichang_Name", typeof(string));
                dt.Columns.Add("TotalCount", typeof(int));
                dt.Columns.Add("TotalCustomers", typeof(int));
                // The empty check comes after the counting loop, which had nothing to do. It
                // returns only the four columns.
                if (dtOrders.Rows.Count == 0)
                {
                    return dt;
                }
                // Otherwise six rows are always produced, numbered 1 to 6, including segments with
                // zero orders.
                for (int i = 0; i <= ShichangBounds.Length; i++)
                {
                    string name;
                    // Names come from the int bounds. For example, index 0 is "30分钟以内", index 2 is
                    // "60~90分钟" and index 5 is "180分钟以上".
                    if (i == 0)
                    {
                        name = ShichangBounds[0] + "分钟以内";
                    }
                    else if (i == ShichangBounds.Length)
                    {
                        name = ShichangBounds[i - 1] + "分钟以上";
                    }
                    else
                    {
                        name = ShichangBounds[i - 1] + "~" + ShichangBounds[i] + "分钟";
                    }
                    dt.Rows.Add(i + 1, name, counts[i], customers[i]);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_Yongcanshichang_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取菜品口味（质量）满意度：Item_Code,Item_Name,A,B,C,TotalCount,AP,BP,CP
        /// </summary>
        /// <param name="sqlFilter">评价筛选条件(如 Shop_Code、Post_Date、Item_Category)</param>
        /// <param name="orderBy">排序，例如:AP DESC,Item_Name ASC</param>
        public DataTable Get_ChargeItem_Quanlity_MYD_DataList(string sqlFilter, string orderBy)
        {
            try
            {
                // The three item satisfaction methods share one data-layer query and differ only
                // in the comment column name they pass.
                return statObj.Get_ChargeItem_MYD_DataList("Comment_Quality", sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_ChargeItem_Quanlity_MYD_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取菜品价格满意度：Item_Code,Item_Name,A,B,C,TotalCount,AP,BP,CP
        /// </summary>
        public DataTable Get_ChargeItem_Price_MYD_DataList(string sqlFilter, string orderBy)
        {
            try
            {
                return statObj.Get_ChargeItem_MYD_DataList("Comment_Price", sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_ChargeItem_Price_MYD_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取菜品分量满意度：Item_Code,Item_Name,A,B,C,TotalCount,AP,BP,CP
        /// </summary>
        public DataTable Get_ChargeItem_Fenliang_MYD_DataList(string sqlFilter, string orderBy)
        {
            try
            {
                return statObj.Get_ChargeItem_MYD_DataList("Comment_Fenliang", sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_ChargeItem_Fenliang_MYD_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取配料消耗明细记录数
        /// </summary>
        public int GetMaterialCostDetailDataListCnt(string sqlFilter)
        {
            // Like the other unwrapped pass-throughs above, errors reach the caller unchanged.
            return statObj.GetMaterialCostDetailDataListCnt(sqlFilter);
        }

        /// <summary>
        /// 获取配料消耗明细(分页)
        /// </summary>
        public DataTable GetMaterialCostDetailDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            return statObj.GetMaterialCostDetailDataList(currPage, pageSize, sqlFilter, orderBy);
        }

        /// <summary>
        /// 获取菜品综合满意度（口味、价格、分量合计）：Item_Code,Item_Name,A,B,C,TotalCount,AP,BP,CP
        /// </summary>
        /// <param name="sqlFilter">评价筛选条件(如 Shop_Code、Post_Date、Item_Category)</param>
        public DataTable Get_ChargeItem_Zonghe_MYD_DataList(string sqlFilter)
        {
            try
            {
                // This method uses a fresh CommentStat object rather than statObj, and passes null
                // as the second argument.
                return new PRINENOR.Modules.BrideDor.Core.DataAccess.Query.CommentStat().GetChargeItemZongheMYDDataList(sqlFilter, null);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_ChargeItem_Zonghe_MYD_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取服务满意度（一行）：A,B,C,TotalCount,AP,BP,CP
        /// </summary>
        /// <param name="sqlFilter">评价筛选条件(如 Shop_Code、Post_Date)</param>
        public DataTable Get_ChargeItem_Service_MYD_DataList(string sqlFilter)
        {
            try
            {
                // Service and wait-time satisfaction use the master-level CommentStat query, each
                // with its own comment column, so they return one row rather than one row per
                // item.
                return new PRINENOR.Modules.BrideDor.Core.DataAccess.Query.CommentStat().GetMasterMYDDataList("Comment_Service", sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_ChargeItem_Service_MYD_DataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取等待时间满意度（一行）：A,B,C,TotalCount,AP,BP,CP
        /// </summary>
        /// <param name="sqlFilter">评价筛选条件(如 Shop_Code、Post_Date)</param>
        public DataTable Get_ChargeItem_WaitTime_MYD_DataList(string sqlFilter)
        {
            try
            {
                return new PRINENOR.Modules.BrideDor.Core.DataAccess.Query.CommentStat().GetMasterMYDDataList("Comment_Waittime", sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stat.Get_ChargeItem_WaitTime_MYD_DataList(...):" + ex.Message);
            }
        }
    }
}
