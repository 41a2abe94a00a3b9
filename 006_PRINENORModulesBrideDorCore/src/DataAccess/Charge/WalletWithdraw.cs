/*
 * Reads the member wallet withdrawal table as a DataTable, optionally narrowed by a caller-written
 * SQL condition and sorted by a caller-written ORDER BY list.
 */
using System;
using System.Data;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Charge
{
    /// <summary>
    /// 会员储值账户提现记录(WalletWithdraw)
    /// </summary>
    public class WalletWithdraw : DAOBase
    {
        private const string CODE_PATH = "DAL.WalletWithdraw.";
        /// <summary>
        /// Copied from DBConfig once, when the type is initialised; the instance SQL string below
        /// is then built from this copy each time the class is constructed.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// 取得所有记录
        /// </summary>
        /// <param name="sqlFilter">Sql筛选(注意:不可以以"where"开头,也不可以以"and"开头)</param>
        /// <param name="orderBy">排序(注意:不可以以"order by"开头)</param>
        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Member_WalletWithdraws";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // A null filter becomes empty so the prefix checks can run; the checks use a trimmed,
            // upper-cased copy, so " where x=1" or "And x=1" both throw, while the untouched
            // original is what gets appended.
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
            string sql = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // With filter "x=1" the text becomes SELECT * FROM {prefix}Member_WalletWithdraws
                // WHERE 1=1 AND x=1; an empty filter adds no WHERE clause at all.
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
                // The filter errors above are thrown before this try and keep their own text; only
                // database failures get CODE_PATH and the method name put in front of the original
                // message.
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }
    }
}
