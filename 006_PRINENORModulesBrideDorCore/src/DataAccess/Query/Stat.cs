/*
 * Builds and runs SQL Server reporting queries over charge, employee, item, card, comment, stock
 * and material-cost tables, returning the first table of a DataSet, a scalar count or two out
 * totals. Most methods take a caller-written filter fragment and reject it if, after trimming and
 * upper-casing, it begins with WHERE or AND. They then splice it into a private SQL template field
 * by concatenation, string.Format or Replace on named placeholders. Paged lists instead pass a
 * source query or table name, the filter, a sort, page numbers and key field RID to the stored
 * procedure named in PRO_GETLIST. Errors raised inside the try blocks are rethrown as a plain
 * Exception whose message starts with CODE_PATH, "Stat.", the method name and "(...):". The later
 * helpers CheckSqlFilter, ApplySqlFilter and ExecuteStatSql hold the validation, wrapping and
 * execution that the earlier methods repeat inline.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Query
{
    /// <summary>
    /// 数据统计查询
    /// </summary>
    public class Stat : DAOBase
    {
        //定义大类常量
        private const string CODE_PATH = "DAL.Stat.";
        //定义数据操作参数
        SqlParameter[] parms = null;


        /// <summary>
        /// 获取员工创收统计
        /// </summary>
        /// <param name="shopCode"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetEmployeeCommisionDataList(string shopCode, DateTime beginDate, DateTime endDate, string orderBy)
        {
            // An empty or null sort falls back to ascending employee code. The value fills slot
            // {2} verbatim, so it must be a valid ORDER BY list over the outer columns
            // Employee_Code, Employee_Name, Total_Consume_Amount and Total_Commision_Amount.
            if (string.IsNullOrEmpty(orderBy))
            {
                orderBy = "Employee_Code ASC";
            }
            string sql = this.SQL_GET_EMPLOYEE_COMMISION;
            // Fills slots {0} and {1} of SQL_GET_EMPLOYEE_COMMISION with both dates as yyyy-MM-dd
            // under the invariant culture, dropping any time part. The template tests Operate_Date
            // >= begin and < end, so the end day itself is excluded; to cover a whole final day,
            // pass the following day as endDate.
            sql = string.Format(sql, beginDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture), endDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture), 
                orderBy);
            // The template uses @ShopCode twice: once to limit the charge master rows and once to
            // limit the employee list. A null shop code is sent as an empty string, so only rows
            // whose shop code is empty text can match.
            SqlParameter[] parms = {
                 SQLHelper.MakeInParam("@ShopCode",SqlDbType.VarChar,shopCode ?? string.Empty)
                                       };
            try
            {
                // Every employee of the shop with code other than '0000' and Employee_Type '2'
                // gets a row, even with no sales, because of the LEFT JOIN and ISNULL(...,0.00).
                // Per item line, Commision_Type '0' gives 0, '1' gives Commision_XS × Charges
                // (0.05 × 200 = 10), and '2' gives Commision_XS flat (5 whatever the charge). Any
                // other type gives NULL, which SUM skips. Only master rows with Bill_Status '1'
                // and Bill_Type '1' are counted.
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                // Only the message text of the caught error is carried over; its type and stack
                // trace are not attached as an inner exception.
                throw new Exception(CODE_PATH + "Stat.GetEmployeeCommisionDataList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取员工创收统计(DataTable)
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <param name="orderBy">排序字段,例如:systemid asc</param>
        /// <returns>DataTable</returns>
        public DataTable GetEmployeeCommisionDetailDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // A null filter becomes empty, so the prefix checks can run and the procedure receives
            // an empty string rather than null.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            // The test runs on an upper-cased, trimmed copy, so "  where x=1" and "And x=1" are
            // both rejected. Because it only checks the prefix, a filter that starts with a column
            // such as AndroidId=1 is rejected too.
            string sqlFilterTrim = sqlFilter.ToUpper().Trim();
            if (sqlFilterTrim.StartsWith("WHERE"))
            {
                // These throws come before the try block, so they reach the caller as they are,
                // without the CODE_PATH prefix.
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterTrim.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            string _SQL_GET_EMPLOYEE_COMMISION_DETAIL = this.SQL_GET_EMPLOYEE_COMMISION_DETAIL;
            // The detail query is wrapped in parentheses so the paging procedure gets it as a
            // derived source in place of a table name. The filter and sort may name any column it
            // selects: all master columns plus the item columns, ItemCharges, Consume_Amount and
            // the computed Commision_Amount.
            string tableName = "(" + _SQL_GET_EMPLOYEE_COMMISION_DETAIL + ")";
            //定义参数集合
            SqlParameter[] parms = {
				 SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,tableName),
				 SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
				 SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID"),
				 SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
				 SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
				 SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
									   };
            //执行数据查询操作并返回DataTable
            try
            {
                // Key field "RID" is the item row id that the detail SQL selects as i.RID, so each
                // charged item line is one paged row. currPage and pageSize pass through
                // unchanged.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, this.PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetEmployeeCommisionDetailDataList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取员工创收详细记录数
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <returns>记录数</returns>
        public int GetEmployeeCommisionDetailDataListCnt(string sqlFilter)
        {
            try
            {
                // Here the filter checks sit inside the try block. A rejected filter therefore
                // surfaces wrapped, with the CODE_PATH prefix in front of the where/and message.
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string sqlFilterTrim = sqlFilter.ToUpper().Trim();
                if (sqlFilterTrim.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterTrim.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }
                string SQL_GET_EMPLOYEE_COMMISION_DETAIL = this.SQL_GET_EMPLOYEE_COMMISION_DETAIL;
                // Filter "Waiter_Code='01'" gives SELECT COUNT(*) FROM (detail SQL) AS T WHERE
                // Waiter_Code='01'. The filter sees the same columns as
                // GetEmployeeCommisionDetailDataList, so one filter string serves both the page
                // and its total.
                SQL_GET_EMPLOYEE_COMMISION_DETAIL = "SELECT COUNT(*) FROM (" + SQL_GET_EMPLOYEE_COMMISION_DETAIL + ") AS T";
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    SQL_GET_EMPLOYEE_COMMISION_DETAIL += (" WHERE " + sqlFilter);
                }
                // COUNT(*) comes back as an SQL int, so the unboxing cast to int succeeds; a
                // scalar of any other type would throw InvalidCastException, which is then wrapped
                // below.
                return (int)SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, SQL_GET_EMPLOYEE_COMMISION_DETAIL);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetEmployeeCommisionDetailDataListCnt(...):" + e.Message);
            }

        }


        /// <summary>
        /// 获取员工创收详细总计
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <param name="totalConsumeAmount">返回消费总额</param>
        /// <param name="totalCommisionAmount">返回创收总额</param>
        public void GetEmployeeCommisionTotalAmount(string sqlFilter, out decimal totalConsumeAmount, out decimal totalCommisionAmount)
        {
            // C# requires out parameters to be assigned on every path, and zero is what callers
            // get when no total can be read.
            totalConsumeAmount = 0.0M;
            totalCommisionAmount = 0.0M;
            try
            {
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string sqlFilterTrim = sqlFilter.ToUpper().Trim();
                if (sqlFilterTrim.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterTrim.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }
                string _SQL_GET_EMPLOYEE_COMMISION_DETAIL = this.SQL_GET_EMPLOYEE_COMMISION_DETAIL;
                // Sums ItemCharges and the computed Commision_Amount over the same detail source
                // and filter used by the paged list, so the totals cover exactly the rows that
                // list would page through.
                _SQL_GET_EMPLOYEE_COMMISION_DETAIL = "SELECT SUM(ItemCharges) as Total_Consume_Amount,SUM(Commision_Amount) as Total_Commision_Amount FROM (" + _SQL_GET_EMPLOYEE_COMMISION_DETAIL + ") AS T";
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    _SQL_GET_EMPLOYEE_COMMISION_DETAIL += (" WHERE " + sqlFilter);
                }
                // The query reads through DBConfig.ConnectionString. An aggregate with no GROUP BY
                // returns one row even when the filter matches nothing, so Read normally succeeds.
                SqlDataReader sdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, _SQL_GET_EMPLOYEE_COMMISION_DETAIL);
                if (sdr.Read())
                {
                    // When no row passes the filter, SUM returns NULL and arrives as DBNull.Value;
                    // the check leaves the preset 0.0 in place. Filter "1=0", for example, yields
                    // 0 for both totals.
                    if (sdr["Total_Consume_Amount"] != null && sdr["Total_Consume_Amount"] != DBNull.Value)
                    {
                        totalConsumeAmount = Convert.ToDecimal(sdr["Total_Consume_Amount"]);
                    }
                    if (sdr["Total_Commision_Amount"] != null && sdr["Total_Commision_Amount"] != DBNull.Value)
                    {
                        totalCommisionAmount = Convert.ToDecimal(sdr["Total_Commision_Amount"]);
                    }

                }
                // The reader is closed once both totals are read; an exception inside the reads
                // jumps straight to the catch.
                sdr.Close();
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetEmployeeCommisionTotalAmount(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取商品销售排行统计
        /// </summary>
        /// <param name="shopCode"></param>
        /// <param name="itemCategory"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetChargeItemSaleRankDataList(string shopCode, string itemCategory, DateTime beginDate, DateTime endDate, string orderBy)
        {
            // This template uses named placeholders that Replace fills, rather than numbered
            // string.Format slots.
            string sql = this.SQL_GET_CHARGEITEM_SALE_RANK;
            //过滤参数
            sql = sql.Replace("{BeginDate}", beginDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            // As in the commission query, Operate_Date must be >= begin and < end, so endDate
            // itself is excluded.
            sql = sql.Replace("{EndDate}", endDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            // @ItemCategory is always sent, even when no category clause goes into the text; in
            // that case the query simply never refers to it.
            SqlParameter[] parms = {
                 SQLHelper.MakeInParam("@ShopCode",SqlDbType.VarChar,shopCode ?? string.Empty),
                 SQLHelper.MakeInParam("@ItemCategory",SqlDbType.VarChar,itemCategory ?? string.Empty)
                                       };
            // The itemCategory variable is reused to hold the SQL fragment: a non-empty category
            // becomes " AND Category_Code=@ItemCategory", and its value travels only in the
            // parameter. For an empty or null category, Replace with that value removes the
            // placeholder, because Replace treats a null replacement as empty. All categories are
            // then listed.
            if (!string.IsNullOrEmpty(itemCategory))
            {
                itemCategory = " AND Category_Code=@ItemCategory";
            }
            sql = sql.Replace("{Filter_ItemCategory}", itemCategory);
            // orderBy goes in verbatim with no default. It must be a valid list over Item_Code,
            // Item_Name, Unit, TotalCharges and TotalQuantity, e.g. "TotalCharges DESC".
            sql = sql.Replace("{OrderBy}", orderBy);
            try
            {
                // Returns at most 500 rows, taken after ordering. Dictionary items of the shop or
                // with shop code '000', whose Item_Type is neither '4' nor '5', are listed, with
                // zero totals if they have no charge lines for the shop in the date range. Sales
                // are summed per item code and name from those lines.
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetChargeItemSaleRankDataList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取优惠卡销售排行统计
        /// </summary>
        /// <param name="shopCode"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetPointCardSaleRankDataList(string shopCode, DateTime beginDate, DateTime endDate)
        {
            // Every va_PointCards row appears, and cards with no Pay_Amount rows for the shop in
            // the date range show TotalCharges 0 through the LEFT JOIN and ISNULL. Rows are sorted
            // by TotalCharges descending, then PointCard_ID ascending.
            string sql = this.SQL_GET_POINTCARD_SALE_RANK;
            //过滤参数
            sql = sql.Replace("{BeginDate}", beginDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            // The range is Charge_Date >= begin and < end, so charges made on endDate are left
            // out.
            sql = sql.Replace("{EndDate}", endDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            SqlParameter[] parms = {
                 SQLHelper.MakeInParam("@ShopCode",SqlDbType.VarChar,shopCode ?? string.Empty)
                                       };
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetPointCardSaleRankDataList(...):" + e.Message);
            }
        }

        #region 员工绩效评分统计
        /// <summary>
        /// 获取员工点赞绩效评分记录数
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <returns>记录数</returns>
        public int GetCommentDataListCnt(string sqlFilter)
        {
            try
            {
                // Same null handling and prefix rules as the other filter methods; a rejected
                // filter here is wrapped by the catch below.
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string sqlFilterTrim = sqlFilter.ToUpper().Trim();
                if (sqlFilterTrim.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterTrim.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                // The count template has no WHERE of its own, so the keyword is added here
                // together with the filter.
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }
                // Filter "Shop_Code='01'" gives "SELECT COUNT(*) FROM (SELECT * FROM (...) AS T)
                // as t WHERE Shop_Code='01'". The filter may name any column of the comment list:
                // shop, order, customer, scores and item fields.
                string _SQL_GET_COMMENTLIST = string.Format(this.SQL_GET_COMMENTLIST_CNT, "(" + this.SQL_GET_COMMENTLIST + ") as t") + " " + sqlFilter;
                // COUNT(*) is an SQL int, which is what the direct unboxing cast to int needs.
                return (int)SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, _SQL_GET_COMMENTLIST);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetCommentDataListCnt(...):" + e.Message);
            }

        }

        /// <summary>
        /// 获取员工点赞绩效评分(DataTable)
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <param name="orderBy">排序字段,例如:systemid asc</param>
        /// <returns>DataTable</returns>
        public DataTable GetCommentDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sqlFilterTrim = sqlFilter.ToUpper().Trim();
            if (sqlFilterTrim.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterTrim.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            // The comment query is parenthesized so the procedure can page it as a derived source;
            // key field RID is the comment item's RID, so each rated item is one row.
            string _SQL_GET_COMMENTLIST = "(" + SQL_GET_COMMENTLIST + ")";
            //定义参数集合
            SqlParameter[] parms = {
				 SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,_SQL_GET_COMMENTLIST),
				 SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
				 SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID"),
				 SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
				 SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
				 SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
									   };
            //执行数据查询操作并返回DataTable
            try
            {
                // Paired with GetCommentDataListCnt, which counts the same source under the same
                // filter, this gives one page of rows plus the total needed for page navigation.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, this.PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetCommentDataList(...):" + e.Message);
            }
        }

        #endregion


        #region 商品出着库统计


        /// <summary>
        /// 获取产品入库汇总(DataTable)
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <returns>DataTable</returns>
        public DataTable GetChargeItemStockInSumDataList(string sqlFilter)
        {
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sqlFilterTrim = sqlFilter.ToUpper().Trim();
            if (sqlFilterTrim.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterTrim.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            // The stock-in template already contains "Where 1=1", so a non-empty filter only needs
            // to be joined with " AND ".
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sqlFilter = " AND " + sqlFilter;
            }
            // string.Format fills {0} in the template. Braces inside the filter are not parsed
            // because only the format string is. Filter "Shop_Code='01'" lands inside the inner
            // select as "Where 1=1  AND Shop_Code='01'", so it may use Check_Date, Shop_Code and
            // any item column.
            string _SQL_GET_CHARGEITEM_STOCKINSUM_LIST = string.Format(SQL_GET_CHARGEITEM_STOCKINSUM_LIST,sqlFilter);
            //执行数据查询操作并返回DataTable
            try
            {
                // One row per Item_Code, Item_Name and Unit, with summed Quantity and Amount,
                // always ordered by Item_Name ascending; this method has no sort argument.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, _SQL_GET_CHARGEITEM_STOCKINSUM_LIST,parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetChargeItemStockInSumDataList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取产品出库汇总(DataTable)
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <returns>DataTable</returns>
        public DataTable GetChargeItemStockOutSumDataList(string sqlFilter)
        {
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sqlFilterTrim = sqlFilter.ToUpper().Trim();
            if (sqlFilterTrim.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterTrim.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sqlFilter = " AND " + sqlFilter;
            }
            // Same construction as the stock-in summary, filled into the stock-out template whose
            // inner select also exposes Check_Date, Shop_Code and the item columns.
            string _SQL_GET_CHARGEITEM_STOCKOUTSUM_LIST = string.Format(SQL_GET_CHARGEITEM_STOCKOUTSUM_LIST, sqlFilter);
            //执行数据查询操作并返回DataTable
            try
            {
                // The result has the same columns as GetChargeItemStockInSumDataList, so the two
                // summaries line up column for column.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, _SQL_GET_CHARGEITEM_STOCKOUTSUM_LIST, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetChargeItemStockOutSumDataList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取产品库存不足预警(DataTable)
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <returns>DataTable</returns>
        public DataTable  GetChargeItemStockInsufficientDataList(string sqlFilter,string orderBy)
        {
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sqlFilterTrim = sqlFilter.ToUpper().Trim();
            if (sqlFilterTrim.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterTrim.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The fixed conditions already end the WHERE clause, so the filter is attached
                // with " AND ".
                sqlFilter = " AND " + sqlFilter;
            }
            string _SQL_GET_CHARGEITEM_STOCK_insufficient_LIST = SQL_GET_CHARGEITEM_STOCK_insufficient_LIST;
            // The template keeps only rows with Status '1' and Stock_Count <= Min_Level_Number, so
            // a level equal to the minimum already counts: stock 5 with minimum 5 is listed.
            _SQL_GET_CHARGEITEM_STOCK_insufficient_LIST = _SQL_GET_CHARGEITEM_STOCK_insufficient_LIST.Replace("{SQLFilter}",sqlFilter);
            // orderBy has no default. An empty value leaves "Order By " with nothing after it, the
            // database rejects the text, and the caller gets the wrapped exception. Sortable
            // columns are Stock_ID, Stock_Count, Stock_Shop_Code, the dictionary columns and
            // Category_Name.
            _SQL_GET_CHARGEITEM_STOCK_insufficient_LIST = _SQL_GET_CHARGEITEM_STOCK_insufficient_LIST + " Order By " + orderBy;
            //执行数据查询操作并返回DataTable
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, _SQL_GET_CHARGEITEM_STOCK_insufficient_LIST, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetChargeItemStockInsufficientDataList(...):" + e.Message);
            }    
        }

        #endregion

        /// <summary>
        /// 获取商品原物料消耗记录(DataTable)
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <returns>DataTable</returns>
        public DataTable GetMaterialCostDataList(string sqlFilter, string orderBy)
        {
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sqlFilterTrim = sqlFilter.ToUpper().Trim();
            if (sqlFilterTrim.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterTrim.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            // The filter goes into "WHERE 1=1" ahead of GROUP BY, so it applies to raw
            // va_Material_Cost rows, not to the sums.
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sqlFilter = " AND " + sqlFilter;
            }
            string _SQL_GET_MATERIAL_COST_LIST = SQL_GET_MATERIAL_COST_LIST;
            _SQL_GET_MATERIAL_COST_LIST = _SQL_GET_MATERIAL_COST_LIST.Replace("{SQLFilter}", sqlFilter);
            // ORDER BY follows GROUP BY, so orderBy may name only Item_Code, Item_Name, Unit or
            // the aliases TotalQuantity and TotalAmount, e.g. "TotalAmount DESC".
            _SQL_GET_MATERIAL_COST_LIST = _SQL_GET_MATERIAL_COST_LIST + " Order By " + orderBy;
            //执行数据查询操作并返回DataTable
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, _SQL_GET_MATERIAL_COST_LIST, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetMaterialCostDataList(...):" + e.Message);
            }
        }


        #region 员工创收统计
        /// <summary>
        /// 员工创收统计SQL 
        /// </summary>
        /// <remarks>
        /// 参数1:开始日期
        /// 参数2:结束日期
        /// 参数3:排序
        /// </remarks>
        private string SQL_GET_EMPLOYEE_COMMISION = @"SELECT e.Employee_Code,e.Employee_Name,ISNULL(Total_Consume_Amount,0.00) Total_Consume_Amount,ISNULL(Total_Commision_Amount,0.00) Total_Commision_Amount FROM va_Employees e LEFT JOIN 
(
	SELECT Waiter_Code,Waiter_Name,SUM(Consume_Amount) as Total_Consume_Amount,SUM(Commision_Amount) as Total_Commision_Amount FROM
	(
		SELECT 
		Charge_ID,
		i.Waiter_Code,
		i.Waiter_Name,
		Customer_Type,
		MemberID,
		[Name] as Member_Name,
		m.Operate_Date,
		m.Operator_Code,
		m.Operator_Name,
		m.Shop_Code,
		m.Shop_Name,
		Commision_Type,
		Commision_XS,
		i.Charges as Consume_Amount,
		CASE WHEN Commision_Type='0' THEN 0
		     WHEN Commision_Type='1' THEN Commision_XS*i.Charges
		     WHEN Commision_Type='2' THEN Commision_XS
		     ELSE NULL END as Commision_Amount
		FROM va_Charge_Master M INNER JOIN va_Charge_Items i on m.Charge_ID=i.MasterID INNER JOIN va_ChargeItem_Dict d on i.Item_Code=d.Item_Code
		WHERE m.Bill_Status='1' AND m.Bill_Type='1' AND Operate_Date>='{0}' AND Operate_Date<'{1}' AND m.Shop_Code=@ShopCode
	)AS T GROUP BY Waiter_Code,Waiter_Name
) as statTable on e.Employee_Code=statTable.Waiter_Code Where e.Shop_Code=@ShopCode AND e.Employee_Code<>'0000' AND e.Employee_Type='2' ORDER BY {2}
";

        /// <summary>
        /// 员工创收统计详细SQL
        /// </summary>
        private string SQL_GET_EMPLOYEE_COMMISION_DETAIL = @"SELECT m.*,
d.Commision_Type,
d.Commision_XS,
i.RID,
i.RID as ItemID,
i.MasterID,
i.Item_Type,
i.Item_Code,
i.Item_Name,
i.Unit,
i.Price,
i.Quantity,i.Costs as ItemCosts,
i.Charges as ItemCharges,
i.Discounts as ItemDiscounts,i.Discount_Desc,
i.Waiter_Code,i.Waiter_Name,
i.Charges as Consume_Amount,
CASE WHEN Commision_Type='0' THEN 0
     WHEN Commision_Type='1' THEN Commision_XS*i.Charges
     WHEN Commision_Type='2' THEN Commision_XS
     ELSE NULL END as Commision_Amount
FROM va_Charge_Master m INNER JOIN va_Charge_Items i on m.Charge_ID=i.MasterID INNER JOIN va_ChargeItem_Dict d ON i.Item_Code=d.Item_Code
WHERE m.Bill_Status='1' AND m.Bill_Type='1'";
        #endregion

        #region 商品销售统计
        /// <summary>
        /// 商品销售排行
        /// </summary>
        private string SQL_GET_CHARGEITEM_SALE_RANK = @"
SELECT TOP 500
Item_Code,
Item_Name,
Unit,
ISNULL(TotalCharges, 0) AS TotalCharges,
ISNULL(TotalQuantity, 0) AS TotalQuantity
FROM  (
	SELECT 
	d.Item_Code,
	d.Item_Name,
    d.Unit,
	t.TotalCharges, 
    t.TotalQuantity
	FROM va_ChargeItem_Dict d 
	LEFT JOIN (
		SELECT Item_Code,Item_Name,SUM(i.Charges) AS TotalCharges,SUM(i.Quantity) as TotalQuantity FROM va_Charge_Master m INNER JOIN va_Charge_Items i ON m.Charge_ID=i.MasterID WHERE m.Shop_Code=@ShopCode AND m.Operate_Date>='{BeginDate}' AND m.Operate_Date<'{EndDate}' GROUP BY Item_Code,Item_Name
	) AS t ON d.Item_Code=t.Item_Code WHERE (d.Shop_Code=@ShopCode OR d.Shop_Code='000') AND d.Item_Type<>'4' AND d.Item_Type<>'5' {Filter_ItemCategory}
) as t
ORDER BY {OrderBy}";

        /// <summary>
        /// 优惠卡销售排行
        /// </summary>
        private string SQL_GET_POINTCARD_SALE_RANK = @"
SELECT 
PointCard_ID,
PointCard_Name,
ISNULL(TotalCharges,0) AS TotalCharges
FROM(
	SELECT card.PointCard_ID,card.PointCard_Name,t.TotalCharges FROM va_PointCards card LEFT JOIN 
	(
		SELECT PointCard_ID,PointCard_Name,SUM(Pay_Amount) AS TotalCharges FROM va_Member_PointCardCharges WHERE Shop_Code=@ShopCode AND Charge_Date>='{BeginDate}' AND Charge_Date<'{EndDate}'  GROUP BY PointCard_ID,PointCard_Name
	) AS T ON card.PointCard_ID=t.PointCard_ID
) AS T  
ORDER BY TotalCharges DESC,PointCard_ID ASC";

        #endregion
        
        //"存储过程名称"
        private string PRO_GETLIST = "va_Pager201301";

        #region 员工服务评价统计
       /// <summary>
       /// "查询SQL"
       /// </summary>
       private string SQL_GET_COMMENTLIST = "SELECT * FROM (SELECT \r\nm.Shop_Code,\r\nm.Order_No,\r\nm.Order_SequenceNo,\r\nm.Table_No,\r\nm.Post_Date,\r\nm.Customer_Name,\r\nm.MobileNo,\r\nm.Comment_Score,\r\nm.Comment_Service,\r\nm.Comment_Content,\r\nm.Comment_IP,\r\nm.Comment_WaitTime,\r\ni.RID,\r\ni.MasterID,\r\ni.Item_Type,\r\ni.Item_Category,\r\ni.Item_Code,i.\r\nItem_Name,\r\ni.Unit,\r\ni.Price,\r\ni.Comment_Quality,\r\ni.Comment_Price,\r\ni.Comment_Fenliang\r\nfrom va_Comment_Master m INNER JOIN va_Comment_Items i on m.RID=i.MasterID)  AS T";
       /// <summary>
       /// GetCommentDataListCnt fills {0} with the parenthesized comment query plus its alias and
       /// appends the WHERE clause after it.
       /// </summary>
       private string SQL_GET_COMMENTLIST_CNT = "SELECT COUNT(*) FROM {0}";
        #endregion

        #region 商品出着库统计

       /// <summary>
       /// 产品入库汇总
       /// </summary>
        private string SQL_GET_CHARGEITEM_STOCKINSUM_LIST = "SELECT Item_Code,Item_Name,Unit,SUM(Quantity) as TotalQuantity,SUM(Amount) as TotalAmount FROM \r\n(SELECT m.Check_Date,m.Shop_Code,i.* FROM va_ChargeItem_In_Master m INNER JOIN va_ChargeItem_In_Items i ON m.RID=i.MasterID Where 1=1 {0}) \r\nAS T GROUP BY Item_Code,Item_Name,Unit ORDER BY Item_Name ASC";

        /// <summary>
        /// 产品出库汇总
        /// </summary>
        private string SQL_GET_CHARGEITEM_STOCKOUTSUM_LIST = "SELECT Item_Code,Item_Name,Unit,SUM(Quantity) as TotalQuantity,SUM(Amount) as TotalAmount FROM \r\n(SELECT m.Check_Date,m.Shop_Code,i.* FROM va_ChargeItem_Out_Master m INNER JOIN va_ChargeItem_Out_Items i ON m.RID=i.MasterID Where 1=1 {0}) \r\nAS T GROUP BY Item_Code,Item_Name,Unit ORDER BY Item_Name ASC";

        /// <summary>
        /// 产品库存不足预警
        /// </summary>
        private string SQL_GET_CHARGEITEM_STOCK_insufficient_LIST = "SELECT * FROM (SELECT s.RID as Stock_ID,s.Stock_Count,s.Shop_Code as Stock_Shop_Code,i.*,c.Category_Name FROM va_ChargeItem_Stock s INNER JOIN va_ChargeItem_Dict i on s.Item_Code=i.Item_Code INNER JOIN va_ChargeItem_Category_Dict c ON i.Category_Code=c.Category_Code) AS T WHERE Stock_Count<=Min_Level_Number AND Status='1' {SQLFilter}";

        #endregion

        /// <summary>
        /// 商品原物料消耗汇总
        /// </summary>
        private string SQL_GET_MATERIAL_COST_LIST = "SELECT Item_Code,Item_Name,Unit,SUM(Quantity) as TotalQuantity,SUM(Amount) as TotalAmount FROM va_Material_Cost WHERE 1=1 {SQLFilter} GROUP BY Item_Code,Item_Name,Unit";

        #region 销售分析、满意度与配料消耗明细

        /// <summary>
        /// 检查筛选条件不能以"where"、"and"开头
        /// </summary>
        private void CheckSqlFilter(string sqlFilter)
        {
            // A null filter is treated as empty. The method only throws or returns and never
            // changes the caller's string, so callers still test it themselves before appending.
            string sqlFilterTrim = (sqlFilter ?? string.Empty).ToUpper().Trim();
            if (sqlFilterTrim.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterTrim.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
        }

        /// <summary>
        /// 把筛选条件套在源SQL外面：SELECT * FROM (源SQL) AS S WHERE 筛选条件
        /// </summary>
        private string ApplySqlFilter(string sourceSql, string sqlFilter)
        {
            CheckSqlFilter(sqlFilter);
            // The source is wrapped as derived table S, so the filter can name only the columns
            // the source selects. For SQL_CHARGE_MASTER_SOURCE with "Shop_Code='01'" the text is
            // "SELECT * FROM (SELECT * FROM va_Charge_Master WHERE Bill_Status='1' AND
            // Bill_Type='1') AS S WHERE Shop_Code='01'"; an empty filter adds no WHERE.
            string sql = "SELECT * FROM (" + sourceSql + ") AS S";
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql += " WHERE " + sqlFilter;
            }
            return sql;
        }

        /// <summary>
        /// 执行查询并返回第一个结果表
        /// </summary>
        private DataTable ExecuteStatSql(string sql, string methodName)
        {
            try
            {
                // No parameters are passed, so everything the query needs must already be in the
                // SQL text.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, sql);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                // The caller supplies methodName so the message has the same shape as the inline
                // handlers, e.g. "DAL.Stat.Stat.Get_Xiangmuxiaoshou_DataList(...):" followed by
                // the original message.
                throw new Exception(CODE_PATH + "Stat." + methodName + "(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取分类销售统计(DataTable)：Category_Code,Category_Name,TotalCharges,TotalQuantity
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件(收银单字段，如 Shop_Code、Operate_Date),不能以'WHERE'和'AND'开头</param>
        public DataTable Get_Fenleixiaoshou_DataList(string sqlFilter)
        {
            // The filter is applied to item-level rows (Shop_Code, Operate_Date, Order_Type,
            // Item_Category, Charges and so on) before grouping by category. ApplySqlFilter runs
            // outside ExecuteStatSql's try, so a rejected filter is not wrapped. Categories
            // missing from the dictionary survive the LEFT JOIN, with the name falling back to the
            // code or ''.
            string sql = SQL_GET_FENLEIXIAOSHOU.Replace("{SOURCE}", ApplySqlFilter(SQL_CHARGE_ITEMS_SOURCE, sqlFilter));
            return ExecuteStatSql(sql, "Get_Fenleixiaoshou_DataList");
        }

        /// <summary>
        /// 获取项目销售统计(DataTable)：Category_Code,Category_Name,Item_Code,Item_Name,Unit,TotalCharges,TotalQuantity
        /// </summary>
        public DataTable Get_Xiangmuxiaoshou_DataList(string sqlFilter)
        {
            // Same source and filter as the category statistics, but grouped down to each item
            // within its category. Rows are ordered by category code, then charges descending,
            // then item code.
            string sql = SQL_GET_XIANGMUXIAOSHOU.Replace("{SOURCE}", ApplySqlFilter(SQL_CHARGE_ITEMS_SOURCE, sqlFilter));
            return ExecuteStatSql(sql, "Get_Xiangmuxiaoshou_DataList");
        }

        /// <summary>
        /// 获取付款方式统计(DataTable)：PayType_Code,PayType_Name,TotalCharges,TotalCount
        /// </summary>
        public DataTable Get_Fukuanfangshi_DataList(string sqlFilter)
        {
            // The source has one row per payment line, so TotalCount counts payments rather than
            // master rows: a charge paid with two methods adds 1 to each method's count.
            string sql = SQL_GET_FUKUANFANGSHI.Replace("{SOURCE}", ApplySqlFilter(SQL_CHARGE_PAYMENTS_SOURCE, sqlFilter));
            return ExecuteStatSql(sql, "Get_Fukuanfangshi_DataList");
        }

        /// <summary>
        /// 获取按日经营趋势(DataTable)：Stat_Year,Stat_Month,Stat_Day,TotalCount,TotalCosts,TotalCharges,TotalDiscounts,TotalPayAmount
        /// </summary>
        public DataTable Get_Jingyingqushi_ByDay_DataList(string sqlFilter)
        {
            // The source is whole va_Charge_Master rows, so the filter may name any column of that
            // table. Rows are grouped by calendar year, month and day of Operate_Date, with
            // TotalCount counting master rows; days without charges produce no row.
            string sql = SQL_GET_JINGYINGQUSHI_BYDAY.Replace("{SOURCE}", ApplySqlFilter(SQL_CHARGE_MASTER_SOURCE, sqlFilter));
            return ExecuteStatSql(sql, "Get_Jingyingqushi_ByDay_DataList");
        }

        /// <summary>
        /// 获取按月经营趋势(DataTable)：Stat_Year,Stat_Month,TotalCount,TotalCosts,TotalCharges,TotalDiscounts,TotalPayAmount
        /// </summary>
        public DataTable Get_Jingyingqushi_ByMonth_DataList(string sqlFilter)
        {
            // Same as the daily trend but grouped only by year and month, so charges on different
            // days of one month fall into a single row.
            string sql = SQL_GET_JINGYINGQUSHI_BYMONTH.Replace("{SOURCE}", ApplySqlFilter(SQL_CHARGE_MASTER_SOURCE, sqlFilter));
            return ExecuteStatSql(sql, "Get_Jingyingqushi_ByMonth_DataList");
        }

        /// <summary>
        /// 获取消费档次统计(DataTable)：Dangci_No,TotalCount,TotalCharges（Dangci_No 为 1..n，按 dangciBounds 划分：
        /// 消费金额小于 dangciBounds[0] 为 1，小于 dangciBounds[1] 为 2，……，其余为 n）
        /// </summary>
        public DataTable Get_Xiaofeidangci_DataList(string sqlFilter, decimal[] dangciBounds)
        {
            // Builds CASE text from the bounds. Bounds {100,300} give "CASE WHEN Charges<100 THEN
            // 1 WHEN Charges<300 THEN 2 ELSE 3 END": a charge of 250 lands in band 2 and 300 in
            // band 3, since the test is strictly less-than. WHEN branches are tried in order, so
            // the bounds must ascend; with {300,100}, band 2 is never reached. A null array throws
            // NullReferenceException at Length.
            string caseSql = "CASE";
            for (int i = 0; i < dangciBounds.Length; i++)
            {
                // Invariant culture keeps "." as the decimal separator, so 99.5 is written 99.5
                // even where the current culture uses commas.
                caseSql += " WHEN Charges<" + dangciBounds[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + " THEN " + (i + 1).ToString();
            }
            // The last band is one past the number of bounds; an empty array produces the text
            // "CASE ELSE 1 END".
            caseSql += " ELSE " + (dangciBounds.Length + 1).ToString() + " END";
            // {DANGCI_CASE} is replaced before {SOURCE}, and the band is computed from each master
            // row's Charges. Bands with no rows are simply absent from the result.
            string sql = SQL_GET_XIAOFEIDANGCI.Replace("{DANGCI_CASE}", caseSql).Replace("{SOURCE}", ApplySqlFilter(SQL_CHARGE_MASTER_SOURCE, sqlFilter));
            return ExecuteStatSql(sql, "Get_Xiaofeidangci_DataList");
        }

        /// <summary>
        /// 获取已结账订单的开单时间(DataTable)：Order_No,Order_Date,Customer_Quantity,Order_Costs，供消费时段统计
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件(订单字段，如 Shop_Code、Order_Date),不能以'WHERE'和'AND'开头</param>
        public DataTable GetCheckedOutOrderDateList(string sqlFilter)
        {
            // No grouping is done: the raw checked-out order rows (Order_No, Shop_Code,
            // Order_Type, Order_Date, Customer_Quantity, Order_Costs) come back for the caller to
            // bucket by time. The filter may name any of these six columns.
            string sql = ApplySqlFilter(SQL_CHECKEDOUT_ORDER_SOURCE, sqlFilter);
            return ExecuteStatSql(sql, "GetCheckedOutOrderDateList");
        }

        /// <summary>
        /// 获取已结账店内消费订单的开单与结账时间(DataTable)：Order_No,Order_Date,Charge_Date,Customer_Quantity，供用餐时长统计
        /// </summary>
        /// <param name="sqlFilter">SQL过滤查询条件,订单表的别名为 o(如 o.Shop_Code),不能以'WHERE'和'AND'开头</param>
        /// <param name="orderType">订单类型</param>
        public DataTable GetCheckedOutOrderDurationList(string sqlFilter, string orderType)
        {
            // This method appends the filter directly after the template's own WHERE instead of
            // wrapping a derived table. The filter can therefore reach every column of
            // va_Orders_CheckedOut, qualified with alias o.
            CheckSqlFilter(sqlFilter);
            string sql = SQL_CHECKEDOUT_ORDER_DURATION;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql += " AND " + sqlFilter;
            }
            // orderType travels as @Order_Type, and null is sent as an empty string. Rows with a
            // null Order_Date or Charge_Date are excluded by the template, so durations computed
            // by the caller always have both ends.
            SqlParameter[] parms = {
                 SQLHelper.MakeInParam("@Order_Type",SqlDbType.VarChar,orderType ?? string.Empty)
                                       };
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.Text, sql, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetCheckedOutOrderDurationList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取菜品满意度(DataTable)：Item_Code,Item_Name,A,B,C,TotalCount,AP,BP,CP
        /// （A/B/C 为评价值 1/2/3 的人次，AP/BP/CP 为其百分比）
        /// </summary>
        /// <param name="commentColumn">评价字段：Comment_Quality、Comment_Price 或 Comment_Fenliang</param>
        /// <param name="sqlFilter">SQL过滤查询条件(评价字段，如 Shop_Code、Post_Date、Item_Category),不能以'WHERE'和'AND'开头</param>
        /// <param name="orderBy">排序，例如:AP DESC</param>
        public DataTable Get_ChargeItem_MYD_DataList(string commentColumn, string sqlFilter, string orderBy)
        {
            // commentColumn is spliced into the SQL as a column name, so it must equal one of
            // exactly three names. The C# comparison is case-sensitive, so "comment_quality" is
            // rejected.
            if (commentColumn != "Comment_Quality" && commentColumn != "Comment_Price" && commentColumn != "Comment_Fenliang")
            {
                throw new Exception("未知的评价字段：" + commentColumn);
            }
            if (string.IsNullOrEmpty(orderBy))
            {
                // The default sort puts the highest share of value '1' first and breaks ties by
                // item name.
                orderBy = "AP DESC,Item_Name ASC";
            }
            // Whichever column is chosen is selected as Comment_Value, so the satisfaction
            // template works the same way for all three.
            string source = SQL_COMMENT_ITEMS_SOURCE.Replace("{COMMENT_COLUMN}", commentColumn);
            // The filter applies to individual comment rows (Shop_Code, Post_Date, Item_Type,
            // Item_Category, Item_Code, Item_Name, Comment_Value) before counting. Values '1', '2'
            // and '3' count into A, B and C, and any other value is ignored. A=3, B=1, C=0 gives
            // TotalCount 4, AP 75.00, BP 25.00, CP 0. An item with A+B+C=0 gets 0 percent instead
            // of a division by zero. orderBy may name any output column.
            string sql = SQL_GET_CHARGEITEM_MYD.Replace("{SOURCE}", ApplySqlFilter(source, sqlFilter)).Replace("{OrderBy}", orderBy);
            return ExecuteStatSql(sql, "Get_ChargeItem_MYD_DataList");
        }

        /// <summary>
        /// 获取配料消耗明细记录数
        /// </summary>
        public int GetMaterialCostDetailDataListCnt(string sqlFilter)
        {
            try
            {
                // The check sits inside the try, so a rejected filter arrives wrapped. The filter
                // applies straight to the va_Material_Cost table, with no derived-table alias.
                CheckSqlFilter(sqlFilter);
                string sql = "SELECT COUNT(*) FROM " + SQL_MATERIAL_COST_TABLE;
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sql += " WHERE " + sqlFilter;
                }
                // Convert.ToInt32 accepts the boxed int that COUNT(*) returns, as well as other
                // numeric scalar types.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetMaterialCostDetailDataListCnt(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取配料消耗明细(DataTable)
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="sqlFilter">SQL过滤查询条件,不能以'WHERE'和'AND'开头,例如:1=1</param>
        /// <param name="orderBy">排序字段,例如:RID asc</param>
        public DataTable GetMaterialCostDetailDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // Null becomes empty before the check and before the value goes to the procedure as
            // @SqlFilter.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            CheckSqlFilter(sqlFilter);
            // Here @TableName is the plain table name va_Material_Cost rather than a parenthesized
            // query, with RID as the key field. GetMaterialCostDetailDataListCnt counts the same
            // table with the same filter to give the total for paging.
            SqlParameter[] parms = {
				 SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,SQL_MATERIAL_COST_TABLE),
				 SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
				 SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID"),
				 SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
				 SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
				 SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
									   };
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, this.PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "Stat.GetMaterialCostDetailDataList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 有效的正常收银单（未冲销）
        /// </summary>
        private string SQL_CHARGE_MASTER_SOURCE = "SELECT * FROM va_Charge_Master WHERE Bill_Status='1' AND Bill_Type='1'";

        /// <summary>
        /// 有效的正常收银单的消费明细
        /// </summary>
        private string SQL_CHARGE_ITEMS_SOURCE = "SELECT m.Shop_Code,m.Operate_Date,m.Operator_Code,m.Charge_Biz_Type,m.Order_Type,m.Customer_Type,i.Item_Type,i.Item_Category,i.Item_Code,i.Item_Name,i.Unit,i.Quantity,i.Charges FROM va_Charge_Master m INNER JOIN va_Charge_Items i ON m.Charge_ID=i.MasterID WHERE m.Bill_Status='1' AND m.Bill_Type='1'";

        /// <summary>
        /// 有效的正常收银单的支付明细
        /// </summary>
        private string SQL_CHARGE_PAYMENTS_SOURCE = "SELECT m.Shop_Code,m.Operate_Date,m.Operator_Code,m.Charge_Biz_Type,m.Order_Type,m.Customer_Type,p.PayType_Code,p.PayType_Name,p.PayAmount FROM va_Charge_Master m INNER JOIN va_Charge_Payments p ON m.Charge_ID=p.MasterID WHERE m.Bill_Status='1' AND m.Bill_Type='1'";

        /// <summary>
        /// 分类销售
        /// </summary>
        private string SQL_GET_FENLEIXIAOSHOU = @"SELECT T.Item_Category AS Category_Code,
ISNULL(c.Category_Name,ISNULL(T.Item_Category,'')) AS Category_Name,
SUM(T.Charges) AS TotalCharges,
SUM(T.Quantity) AS TotalQuantity
FROM ({SOURCE}) AS T LEFT JOIN va_ChargeItem_Category_Dict c ON T.Item_Category=c.Category_Code
GROUP BY T.Item_Category,c.Category_Name
ORDER BY TotalCharges DESC,Category_Code ASC";

        /// <summary>
        /// 项目销售
        /// </summary>
        private string SQL_GET_XIANGMUXIAOSHOU = @"SELECT T.Item_Category AS Category_Code,
ISNULL(c.Category_Name,ISNULL(T.Item_Category,'')) AS Category_Name,
T.Item_Code,
T.Item_Name,
T.Unit,
SUM(T.Charges) AS TotalCharges,
SUM(T.Quantity) AS TotalQuantity
FROM ({SOURCE}) AS T LEFT JOIN va_ChargeItem_Category_Dict c ON T.Item_Category=c.Category_Code
GROUP BY T.Item_Category,c.Category_Name,T.Item_Code,T.Item_Name,T.Unit
ORDER BY Category_Code ASC,TotalCharges DESC,Item_Code ASC";

        /// <summary>
        /// 付款方式
        /// </summary>
        private string SQL_GET_FUKUANFANGSHI = @"SELECT PayType_Code,PayType_Name,SUM(PayAmount) AS TotalCharges,COUNT(*) AS TotalCount
FROM ({SOURCE}) AS T
GROUP BY PayType_Code,PayType_Name
ORDER BY TotalCharges DESC,PayType_Code ASC";

        /// <summary>
        /// 按日经营趋势
        /// </summary>
        private string SQL_GET_JINGYINGQUSHI_BYDAY = @"SELECT YEAR(Operate_Date) AS Stat_Year,MONTH(Operate_Date) AS Stat_Month,DAY(Operate_Date) AS Stat_Day,
COUNT(*) AS TotalCount,SUM(Costs) AS TotalCosts,SUM(Charges) AS TotalCharges,SUM(Discounts) AS TotalDiscounts,SUM(PayAmount) AS TotalPayAmount
FROM ({SOURCE}) AS T
GROUP BY YEAR(Operate_Date),MONTH(Operate_Date),DAY(Operate_Date)
ORDER BY Stat_Year ASC,Stat_Month ASC,Stat_Day ASC";

        /// <summary>
        /// 按月经营趋势
        /// </summary>
        private string SQL_GET_JINGYINGQUSHI_BYMONTH = @"SELECT YEAR(Operate_Date) AS Stat_Year,MONTH(Operate_Date) AS Stat_Month,
COUNT(*) AS TotalCount,SUM(Costs) AS TotalCosts,SUM(Charges) AS TotalCharges,SUM(Discounts) AS TotalDiscounts,SUM(PayAmount) AS TotalPayAmount
FROM ({SOURCE}) AS T
GROUP BY YEAR(Operate_Date),MONTH(Operate_Date)
ORDER BY Stat_Year ASC,Stat_Month ASC";

        /// <summary>
        /// 消费档次
        /// </summary>
        private string SQL_GET_XIAOFEIDANGCI = @"SELECT Dangci_No,COUNT(*) AS TotalCount,SUM(Charges) AS TotalCharges
FROM (SELECT {DANGCI_CASE} AS Dangci_No,Charges FROM ({SOURCE}) AS T0) AS T
GROUP BY Dangci_No
ORDER BY Dangci_No ASC";

        /// <summary>
        /// 已结账订单
        /// </summary>
        private string SQL_CHECKEDOUT_ORDER_SOURCE = "SELECT Order_No,Shop_Code,Order_Type,Order_Date,Customer_Quantity,Order_Costs FROM va_Orders_CheckedOut";

        /// <summary>
        /// 已结账订单的用餐时长（开单时间至结账时间）
        /// </summary>
        private string SQL_CHECKEDOUT_ORDER_DURATION = "SELECT o.Order_No,o.Order_Date,o.Charge_Date,o.Customer_Quantity FROM va_Orders_CheckedOut o WHERE o.Order_Type=@Order_Type AND o.Order_Date IS NOT NULL AND o.Charge_Date IS NOT NULL";

        /// <summary>
        /// 菜品评价明细（评价字段统一命名为 Comment_Value）
        /// </summary>
        private string SQL_COMMENT_ITEMS_SOURCE = "SELECT m.Shop_Code,m.Post_Date,i.Item_Type,i.Item_Category,i.Item_Code,i.Item_Name,i.{COMMENT_COLUMN} AS Comment_Value FROM va_Comment_Master m INNER JOIN va_Comment_Items i ON m.RID=i.MasterID";

        /// <summary>
        /// 菜品满意度
        /// </summary>
        private string SQL_GET_CHARGEITEM_MYD = @"SELECT Item_Code,Item_Name,A,B,C,A+B+C AS TotalCount,
CASE WHEN A+B+C=0 THEN 0 ELSE ROUND(A*100.0/(A+B+C),2) END AS AP,
CASE WHEN A+B+C=0 THEN 0 ELSE ROUND(B*100.0/(A+B+C),2) END AS BP,
CASE WHEN A+B+C=0 THEN 0 ELSE ROUND(C*100.0/(A+B+C),2) END AS CP
FROM (
    SELECT Item_Code,Item_Name,
    SUM(CASE WHEN Comment_Value='1' THEN 1 ELSE 0 END) AS A,
    SUM(CASE WHEN Comment_Value='2' THEN 1 ELSE 0 END) AS B,
    SUM(CASE WHEN Comment_Value='3' THEN 1 ELSE 0 END) AS C
    FROM ({SOURCE}) AS T GROUP BY Item_Code,Item_Name
) AS T2
ORDER BY {OrderBy}";

        /// <summary>
        /// 配料消耗明细
        /// </summary>
        private string SQL_MATERIAL_COST_TABLE = "va_Material_Cost";

        #endregion
    }
}
