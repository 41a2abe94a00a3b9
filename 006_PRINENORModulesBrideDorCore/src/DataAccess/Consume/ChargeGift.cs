/*
 * Writes the gift lines of a consumption charge bill into Charge_Gifts inside a caller's
 * transaction and reads them back as a DataTable filtered and ordered by caller-written SQL text.
 * Insert takes its parameters from GetParameters, whose names match the placeholders in
 * SQL_INSERT; GetDataList composes the SELECT itself and runs it on its own connection from
 * DBConfig, outside any transaction.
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
    /// 消费收银单赠品(ChargeGift)
    /// </summary>
    public class ChargeGift : DAOBase
    {
        private const string CODE_PATH = "DAL.ChargeGift.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// MasterID ties each gift line to its charge bill header; the row key RID is not in the
        /// column list, so its value comes from the database rather than from the entity.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Charge_Gifts(MasterID,Item_Code,Item_Name,Unit,Price,Quantity,Charges,Gift_Type,Settle_Account_Flag)VALUES(@MasterID,@Item_Code,@Item_Name,@Unit,@Price,@Quantity,@Charges,@Gift_Type,@Settle_Account_Flag)";
        #endregion
        public bool Insert(ChargeGiftInfo entity, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                // True when a row was written; any database error is rethrown with the CODE_PATH
                // prefix, and rolling back trans is left to whoever owns it.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Charge_Gifts";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Null becomes empty; the trimmed upper-case copy serves only the rule that the filter
            // may start with neither WHERE nor AND, since " WHERE 1=1 AND " is supplied below.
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
                // Example: filter "MasterID=5" gives SELECT * FROM {prefix}Charge_Gifts WHERE 1=1
                // AND MasterID=5, followed by ORDER BY when orderBy is not empty.
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql);
                // Only the first table of the returned DataSet is handed back; it has no rows when
                // nothing matches.
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        private SqlParameter[] GetParameters(ChargeGiftInfo entity)
        {
            // Each value is paired with the SqlDbType of its column: codes, names and flags as
            // VarChar, price, quantity and charges as Decimal, ids as Int.
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@MasterID", SqlDbType.Int, entity.MasterID),
                SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, entity.Item_Code),
                SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, entity.Item_Name),
                SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar, entity.Unit),
                SQLHelper.MakeInParam("@Price", SqlDbType.Decimal, entity.Price),
                SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, entity.Quantity),
                SQLHelper.MakeInParam("@Charges", SqlDbType.Decimal, entity.Charges),
                SQLHelper.MakeInParam("@Gift_Type", SqlDbType.VarChar, entity.Gift_Type),
                SQLHelper.MakeInParam("@Settle_Account_Flag", SqlDbType.VarChar, entity.Settle_Account_Flag)
            };
        }
    }
}
