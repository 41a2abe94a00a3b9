/*
 * Queries voucher instances joined to their dictionary entries and returns the result as an
 * unpaged DataTable, a paged DataTable, or a row count. All three build on SQL_GETLIST, a derived
 * table T that adds four dictionary columns to every instance column, so filters and orderings can
 * name columns from either side. A filter is refused if it begins with WHERE or AND, and is
 * otherwise inserted into the SQL text. The paged form passes the whole query to the paging stored
 * procedure as its table name, keyed on VoucherNo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess
{
    public class MemberVoucher : DAOBase
    {
        #region Variables

        //表名前缀
        static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// Prefix for rethrown error messages.
        /// </summary>
        const string CODE_PATH = "DAL.MemberVoucher.";
        private SqlParameter[] parms;
        #endregion

        #region SqlCommand
        /// <summary>
        /// Wrapping the join as T lets an outer WHERE or ORDER BY use the joined columns by bare
        /// name. The INNER JOIN drops instances whose Voucher_Code has no dictionary row.
        /// </summary>
        string SQL_GETLIST = "SELECT * FROM (SELECT dict.Voucher_Name,dict.Face_Value,dict.Limit_MaxUseTimes_PerDay,dict.Limit_MinConsumeAmount_PerBill,instance.* "
                        + " FROM " + Tb_Prefix + "Voucher_Dict dict"
                        + " INNER JOIN " + Tb_Prefix + "Voucher_Instances instance"
                        + " ON dict.Voucher_Code=instance.Voucher_Code) AS T";
        /// <summary>
        /// Format template; GetDataListCnt fills {0} with the joined query before running it.
        /// </summary>
        string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM {0}";

        string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion

        #region Method

        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            //以下判断是为了避免常见的调用错误
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sf = sqlFilter.ToUpper().Trim();
            if (sf.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            else if (sf.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            string commandText = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // Example: filter "Face_Value>50" gives "SELECT * FROM (...) AS T WHERE 1=1 AND
                // Face_Value>50", where the filter text is used as given.
                commandText += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                commandText += " ORDER BY " + orderBy;
            }

            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, commandText, parms);
                return ds.Tables[0];
            }
            catch(Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberVoucher.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            //以下判断是为了避免常见的调用错误
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sf = sqlFilter.ToUpper().Trim();
            if (sf.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            else if (sf.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // Parenthesised so the stored procedure can treat the whole join query as if it were a
            // table name.
            string tableName = "(" + SQL_GETLIST + ")";

            SqlParameter[] parms =
				{
					SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar,tableName),
					SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar,sqlFilter),
					SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"VoucherNo"),
					SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
					SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int,currPage),
					SQLHelper.MakeInParam("@PageSize", SqlDbType.Int,pageSize)
				};
            try
            {
                // Uses the ConnectionString member inherited from DAOBase.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch(Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberVoucher.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取数据记录行数
        /// </summary>
        /// <param name="sqlFilter">条件</param>
        /// <returns></returns>
        public int GetDataListCnt(string sqlFilter)

        {
            try
            {
                //以下判断是为了避免常见的调用错误
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string sf = sqlFilter.ToUpper().Trim();
                if (sf.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                else if (sf.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }
                // Fills the {0} placeholder with the joined query as derived table t.
                SQL_GETLIST_CNT = string.Format(SQL_GETLIST_CNT, "(" + SQL_GETLIST + ") as t");
                // Example: filter "Face_Value>50" gives "SELECT COUNT(*) FROM (SELECT ... AS T) as
                // t WHERE Face_Value>50".
                string commandText = SQL_GETLIST_CNT + " " + sqlFilter;
                // COUNT(*) yields a SQL int, so the unboxing cast matches.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, commandText);

            }
            catch(Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberVoucher.GetDataListCnt(...):" + ex.Message);
            }
        }

        #endregion
    }
}
