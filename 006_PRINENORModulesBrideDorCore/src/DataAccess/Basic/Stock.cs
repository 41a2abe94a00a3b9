/*
 * Reads charge-item stock rows for listing and counting. GetDataList joins each stock row to its
 * item dictionary entry to add the item name, type and unit. GetDataListCnt counts stock rows
 * under a filter. Both take a bare SQL condition with no leading WHERE or AND and append it to a
 * fixed query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Basic
{
    /// <summary>
    /// 收费项目库存(Stock)
    /// </summary>
    public class Stock : DAOBase
    {
        private const string CODE_PATH = "DAL.Stock.";
        /// <summary>
        /// Read once from DBConfig when the type initializes; every table name in the SQL fields
        /// below is built from it.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_GETLIST
        /// <summary>
        /// A LEFT JOIN keeps stock rows whose Item_Code has no dictionary entry; for those rows
        /// Item_Name, Item_Type and Unit come back as DBNull.
        /// </summary>
        private string SQL_GETLIST = "SELECT s.*,i.Item_Name,i.Item_Type,i.Unit FROM " + Tb_Prefix + "ChargeItem_Stock s LEFT JOIN " + Tb_Prefix + "ChargeItem_Dict i ON s.Item_Code=i.Item_Code";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            sqlFilter = (sqlFilter ?? string.Empty);
            // The upper-cased, trimmed copy is used only for the prefix checks; the caller's
            // original text is what gets appended. For example, "  where Shop_Code='01'" trims to
            // "WHERE SHOP_CODE='01'" and is rejected.
            string sqlFilter_ = sqlFilter.ToUpper().Trim();
            if (sqlFilter_.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilter_.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            string sql = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // "1=1 AND" lets the caller's condition follow directly. A null or empty filter
                // skips the WHERE clause entirely, so all stock rows are returned.
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql);
                // Only the first table of the returned DataSet is handed back.
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                // Only the inner message is carried into the new exception, prefixed with the
                // class path and method name.
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得当前筛选条件下的库存记录数；筛选可用列：Stock_ID、Stock_Shop_Code、Item_Code、Stock_Count
        /// </summary>
        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM (SELECT s.RID AS Stock_ID,s.Shop_Code AS Stock_Shop_Code,s.Item_Code,s.Stock_Count FROM " + Tb_Prefix + "ChargeItem_Stock s) AS T";
        #endregion
        public int GetDataListCnt(string sqlFilter)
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
            string sql = SQL_GETLIST_CNT;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The condition is applied outside the subquery aliased T, so it can only name T's
                // aliased columns. No ORDER BY is added, because the result is a single count.
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                // Uses the ConnectionString inherited from DAOBase, while GetDataList uses
                // DBConfig.ConnectionString.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }
    }
}
