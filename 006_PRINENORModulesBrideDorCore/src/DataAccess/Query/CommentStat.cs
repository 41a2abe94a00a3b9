/*
 * Computes satisfaction tallies from customer comments. Each public method builds a source query
 * that exposes ratings under the single name Comment_Value. ApplySqlFilter wraps that source so
 * the caller's filter applies to the shaped result; the wrapped query then counts the '1', '2' and
 * '3' ratings, and an outer select derives totals and percentages. ApplySqlFilter and Execute are
 * shared by both methods, and the counting and percentage fragments are reused text, so both
 * reports compute their figures the same way.
 */
using System;
using System.Data;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Query
{
    /// <summary>
    /// 顾客评价满意度统计（综合、服务、等待时间）。评价值 '1'/'2'/'3' 依次为好/一般/差，
    /// 结果列：A,B,C（各评价值的人次）,TotalCount,AP,BP,CP（百分比）
    /// </summary>
    public class CommentStat : DAOBase
    {
        private const string CODE_PATH = "DAL.CommentStat.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// 整单评价（服务、等待时间），评价字段统一命名为 Comment_Value
        /// </summary>
        #region SQL_COMMENT_MASTER_SOURCE
        private string SQL_COMMENT_MASTER_SOURCE = "SELECT Shop_Code,Post_Date,{COMMENT_COLUMN} AS Comment_Value FROM " + Tb_Prefix + "Comment_Master";
        #endregion

        /// <summary>
        /// 菜品评价（口味、价格、分量合在一起），评价字段统一命名为 Comment_Value
        /// </summary>
        #region SQL_COMMENT_ITEMS_ALL_SOURCE
        private string SQL_COMMENT_ITEMS_ALL_SOURCE = "SELECT m.Shop_Code,m.Post_Date,i.Item_Category,i.Item_Code,i.Item_Name,i.Comment_Quality AS Comment_Value FROM " + Tb_Prefix + "Comment_Master m INNER JOIN " + Tb_Prefix + "Comment_Items i ON m.RID=i.MasterID"
            + " UNION ALL SELECT m.Shop_Code,m.Post_Date,i.Item_Category,i.Item_Code,i.Item_Name,i.Comment_Price AS Comment_Value FROM " + Tb_Prefix + "Comment_Master m INNER JOIN " + Tb_Prefix + "Comment_Items i ON m.RID=i.MasterID"
            + " UNION ALL SELECT m.Shop_Code,m.Post_Date,i.Item_Category,i.Item_Code,i.Item_Name,i.Comment_Fenliang AS Comment_Value FROM " + Tb_Prefix + "Comment_Master m INNER JOIN " + Tb_Prefix + "Comment_Items i ON m.RID=i.MasterID";
        #endregion

        #region SQL_MYD
        /// <summary>
        /// Percentages are rounded to two places and forced to 0 when no rating was counted, which
        /// avoids division by zero. Example: A=6, B=3, C=1 gives TotalCount 10 with AP 60, BP 30
        /// and CP 10; A=2, B=1, C=0 gives AP 66.67 and BP 33.33.
        /// </summary>
        private string SQL_MYD_COLUMNS = @"A,B,C,A+B+C AS TotalCount,
CASE WHEN A+B+C=0 THEN 0 ELSE ROUND(A*100.0/(A+B+C),2) END AS AP,
CASE WHEN A+B+C=0 THEN 0 ELSE ROUND(B*100.0/(A+B+C),2) END AS BP,
CASE WHEN A+B+C=0 THEN 0 ELSE ROUND(C*100.0/(A+B+C),2) END AS CP";
        /// <summary>
        /// ISNULL turns the NULL that SUM yields over zero rows into 0. Ratings other than '1', '2'
        /// or '3', including NULL, fall into no bucket and so are left out of TotalCount.
        /// </summary>
        private string SQL_MYD_COUNTS = @"ISNULL(SUM(CASE WHEN Comment_Value='1' THEN 1 ELSE 0 END),0) AS A,
ISNULL(SUM(CASE WHEN Comment_Value='2' THEN 1 ELSE 0 END),0) AS B,
ISNULL(SUM(CASE WHEN Comment_Value='3' THEN 1 ELSE 0 END),0) AS C";
        #endregion

        /// <summary>
        /// 整单评价满意度（一行）
        /// </summary>
        /// <param name="commentColumn">评价字段：Comment_Service 或 Comment_Waittime</param>
        /// <param name="sqlFilter">筛选条件（Shop_Code、Post_Date），不能以'WHERE'和'AND'开头</param>
        public DataTable GetMasterMYDDataList(string commentColumn, string sqlFilter)
        {
            // Only these two exact, case-sensitive names pass, because the name is pasted into the
            // SQL text in place of {COMMENT_COLUMN}. Anything else, including null, throws before
            // any query is built.
            if (commentColumn != "Comment_Service" && commentColumn != "Comment_Waittime")
            {
                throw new Exception(CODE_PATH + "GetMasterMYDDataList(...):未知的评价字段：" + commentColumn);
            }
            string source = ApplySqlFilter(SQL_COMMENT_MASTER_SOURCE.Replace("{COMMENT_COLUMN}", commentColumn), sqlFilter);
            // There is no GROUP BY, so the counting select always yields exactly one row. A filter
            // that matches nothing therefore returns A=B=C=0 with zero percentages rather than an
            // empty table.
            string sql = "SELECT " + SQL_MYD_COLUMNS + " FROM (SELECT " + SQL_MYD_COUNTS + " FROM (" + source + ") AS T) AS T2";
            return Execute(sql, "GetMasterMYDDataList");
        }

        /// <summary>
        /// 菜品综合满意度（口味、价格、分量合计），每个菜品一行
        /// </summary>
        /// <param name="sqlFilter">筛选条件（Shop_Code、Post_Date、Item_Category），不能以'WHERE'和'AND'开头</param>
        /// <param name="orderBy">排序，为空时按好评比例从高到低</param>
        public DataTable GetChargeItemZongheMYDDataList(string sqlFilter, string orderBy)
        {
            // The default sort puts the highest share of '1' ratings first and breaks ties by item
            // name.
            if (string.IsNullOrEmpty(orderBy))
            {
                orderBy = "AP DESC,Item_Name ASC";
            }
            // The item source unions three selects over the same master-to-item join, so each item
            // row contributes three ratings: one each from Comment_Quality, Comment_Price and
            // Comment_Fenliang. An item row rated 1, 2, 1 adds A=2 and B=1, so the counts measure
            // ratings, not items.
            string source = ApplySqlFilter(SQL_COMMENT_ITEMS_ALL_SOURCE, sqlFilter);
            // Grouped by both Item_Code and Item_Name, so a code whose name differs between rows
            // appears once per name. A filter that matches nothing gives an empty table.
            string sql = "SELECT Item_Code,Item_Name," + SQL_MYD_COLUMNS + " FROM (SELECT Item_Code,Item_Name," + SQL_MYD_COUNTS + " FROM (" + source + ") AS T GROUP BY Item_Code,Item_Name) AS T2 ORDER BY " + orderBy;
            return Execute(sql, "GetChargeItemZongheMYDDataList");
        }

        /// <summary>
        /// Wraps the source as derived table S so the filter can use the source's output names,
        /// including the Comment_Value alias, which a WHERE on the inner SELECT could not see. The
        /// filter follows WHERE directly, without a 1=1 AND prefix, and a null or empty filter
        /// means no WHERE at all.
        /// </summary>
        private string ApplySqlFilter(string sourceSql, string sqlFilter)
        {
            sqlFilter = (sqlFilter ?? string.Empty);
            string sqlFilter_ = sqlFilter.ToUpper().Trim();
            if (sqlFilter_.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilter_.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            string sql = "SELECT * FROM (" + sourceSql + ") AS S";
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql += " WHERE " + sqlFilter;
            }
            return sql;
        }

        /// <summary>
        /// Both reports run here on the base class's ConnectionString and return the first result
        /// table. Failures are rethrown with CODE_PATH and the given method name, e.g.
        /// 'DAL.CommentStat.GetMasterMYDDataList(...):'.
        /// </summary>
        private DataTable Execute(string sql, string methodName)
        {
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, sql);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + methodName + "(...):" + e.Message);
            }
        }
    }
}
