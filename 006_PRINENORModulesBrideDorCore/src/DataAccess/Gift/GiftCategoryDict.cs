/*
 * Reads gift category rows as a DataTable. GetDataList first passes the caller's filter through
 * CheckFilter, then appends it and any ORDER BY text to a fixed SELECT and runs the result on the
 * configured connection. Query failures come back wrapped with a class-and-method prefix.
 */
using System;
using System.Data;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Gift
{
    /// <summary>
    /// 礼品分类字典(GiftCategoryDict)
    /// </summary>
    public class GiftCategoryDict : DAOBase
    {
        private const string CODE_PATH = "DAL.GiftCategoryDict.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Gift_Category_Dict";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // CheckFilter runs before the try block, so its rejection messages reach the caller
            // without the CODE_PATH prefix.
            sqlFilter = CheckFilter(sqlFilter);
            string sql = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The filter follows 'WHERE 1=1 AND'. That is why CheckFilter rejects filters that
                // already begin with WHERE or AND.
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Null becomes empty. The test upper-cases and trims first, so ' where x=1' is rejected
        /// too. The filter is returned as given, untrimmed.
        /// </summary>
        private string CheckFilter(string sqlFilter)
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
            return sqlFilter;
        }
    }
}
