/*
 * Reads point-card definitions from the prefixed PointCards table. GetEntity loads one row by
 * PointCard_ID into a PointCardInfo, and GetDataList returns a DataTable for a filter and sort the
 * caller supplies. Both run through SQLHelper against DBConfig.ConnectionString, and both rethrow
 * any failure as a new Exception whose message starts with CODE_PATH and the method name.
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
    /// 计次卡字典(PointCard)
    /// </summary>
    public class PointCard : DAOBase
    {
        /// <summary>
        /// Prefix for rethrown error messages. For example, a failed lookup reports
        /// 'DAL.PointCard.GetEntity(...):' followed by the original message.
        /// </summary>
        private const string CODE_PATH = "DAL.PointCard.";
        /// <summary>
        /// Read once, when the class is first used. The SQL text fields below are built from this
        /// cached value each time an instance is constructed.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_GETENTITY
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "PointCards WHERE PointCard_ID=@PointCard_ID";
        #endregion
        /// <summary>
        /// Returns a new, unfilled PointCardInfo rather than null when no row matches, so callers
        /// detect a miss by checking its fields. A null id is sent as an empty string. NULL text
        /// columns become empty strings through ToString, and a NULL Create_Date is skipped. A NULL
        /// price, service count or term number makes Convert throw, and that surfaces as the
        /// wrapped exception.
        /// </summary>
        public PointCardInfo GetEntity(string pointCard_ID)
        {
            PointCardInfo entity = new PointCardInfo();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@PointCard_ID", SqlDbType.VarChar, pointCard_ID ?? string.Empty)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);
                if (reader.Read())
                {
                    entity.PointCard_ID = reader["PointCard_ID"].ToString();
                    entity.PointCard_Type = reader["PointCard_Type"].ToString();
                    entity.PointCard_Name = reader["PointCard_Name"].ToString();
                    entity.PointCard_Price = Convert.ToDecimal(reader["PointCard_Price"]);
                    entity.PointCard_SrvCount = Convert.ToInt32(reader["PointCard_SrvCount"]);
                    entity.PointCard_ValidTerm_Number = Convert.ToInt32(reader["PointCard_ValidTerm_Number"]);
                    entity.PointCard_ValidTerm_Unit = reader["PointCard_ValidTerm_Unit"].ToString();
                    entity.PointCard_Enable_Rule = reader["PointCard_Enable_Rule"].ToString();
                    entity.Remark = reader["Remark"].ToString();
                    if (reader["Create_Date"] != DBNull.Value)
                    {
                        entity.Create_Date = Convert.ToDateTime(reader["Create_Date"]);
                    }
                    entity.Operator_Code = reader["Operator_Code"].ToString();
                    entity.Operator_Name = reader["Operator_Name"].ToString();
                    entity.Shop_Name = reader["Shop_Name"].ToString();
                    entity.Shop_Code = reader["Shop_Code"].ToString();
                    entity.Status = reader["Status"].ToString();
                }
                reader.Close();
                return entity;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得所有记录
        /// </summary>
        /// <param name="sqlFilter">Sql筛选(注意:不可以以"where"开头,也不可以以"and"开头)</param>
        /// <param name="orderBy">排序(注意:不可以以"order by"开头)</param>
        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "PointCards";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // The filter must be a bare condition. The check runs on an upper-cased, trimmed copy,
            // so ' where x' and 'And x' are rejected too, but the untrimmed original is what gets
            // appended. Example: filter Status='1' with orderBy PointCard_Name gives SELECT * FROM
            // <prefix>PointCards WHERE 1=1 AND Status='1' ORDER BY PointCard_Name.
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
    }
}
