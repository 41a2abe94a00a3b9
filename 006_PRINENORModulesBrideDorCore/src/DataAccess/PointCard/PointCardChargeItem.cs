/*
 * Pages through the PointCard_ChargeItems table and returns the first result table. It hands a
 * table name, filter, key column, sort and page position to the Pager201301 stored procedure; both
 * names carry the configured table prefix. Any failure is rethrown with CODE_PATH and the method
 * name in the message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.PointCard;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.PointCard
{
    /// <summary>
    /// 划次卡包含的收费项目(PointCardChargeItem)
    /// </summary>
    public class PointCardChargeItem : DAOBase
    {
        private const string CODE_PATH = "DAL.PointCardChargeItem.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region PRO_GETLIST
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion
        /// <summary>
        /// The filter reaches the procedure as a parameter value rather than being appended to SQL
        /// text here. The same rule still applies: it must not start with WHERE or AND, checked
        /// case-insensitively after trimming. RID is named as the key column, and the connection
        /// comes from the base class's ConnectionString property.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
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
            SqlParameter[] paramSearch = new SqlParameter[]
            {
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix + "PointCard_ChargeItems"),
                SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "RID"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }
    }
}
