/*
 * Stores and lists the payment lines of a consume bill, one row per payment method. Insert runs on
 * a SqlTransaction supplied by the caller, so the payment rows commit or roll back with the rest
 * of the bill. GetDataList opens its own connection from DBConfig. Both SQL strings get their
 * table name from Tb_Prefix when the object is constructed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Consume
{
    /// <summary>
    /// 消费收银单支付方式(ChargePayment)
    /// </summary>
    public class ChargePayment : DAOBase
    {
        private const string CODE_PATH = "DAL.ChargePayment.";
        /// <summary>
        /// Static, so it is read from DBConfig once, when the type is first used. Both SQL strings
        /// below are built from it.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Charge_Payments(MasterID,PayType_Code,PayType_Name,PayAmount,Certificate_No)VALUES(@MasterID,@PayType_Code,@PayType_Name,@PayAmount,@Certificate_No)";
        #endregion
        /// <summary>
        /// Returns true when the INSERT affected at least one row. If the helper throws, a new
        /// Exception is raised whose message is CODE_PATH, the method name and the original
        /// message, and only that text reaches the caller.
        /// </summary>
        public bool Insert(ChargePaymentInfo entity, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Charge_Payments";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Null means no filter. The trimmed, uppercase copy is used only for the checks. The
            // filter must be a bare condition, because " WHERE 1=1 AND " is added here. For
            // example, filter "MasterID=5" with orderBy "RID" gives "SELECT * FROM
            // {prefix}Charge_Payments WHERE 1=1 AND MasterID=5 ORDER BY RID".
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
                // Only the first table of the returned DataSet is handed back.
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Builds Insert's typed input parameters from the entity: the amount as Decimal and the
        /// code, name and certificate fields as VarChar.
        /// </summary>
        private SqlParameter[] GetParameters(ChargePaymentInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@MasterID", SqlDbType.Int, entity.MasterID),
                SQLHelper.MakeInParam("@PayType_Code", SqlDbType.VarChar, entity.PayType_Code),
                SQLHelper.MakeInParam("@PayType_Name", SqlDbType.VarChar, entity.PayType_Name),
                SQLHelper.MakeInParam("@PayAmount", SqlDbType.Decimal, entity.PayAmount),
                SQLHelper.MakeInParam("@Certificate_No", SqlDbType.VarChar, entity.Certificate_No)
            };
        }
    }
}
