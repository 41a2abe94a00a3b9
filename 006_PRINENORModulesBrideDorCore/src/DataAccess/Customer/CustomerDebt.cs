/*
 * Creates, reads back and deletes debt records tied to a consume bill's business number. All three
 * public methods run on a caller-supplied SqlTransaction, so a debt can be written or removed in
 * the same transaction as the bill that caused it. FillEntity maps a result row onto a
 * CustomerDebtInfo. GetParameters does the reverse for the INSERT. Errors are rethrown with
 * CODE_PATH and the method name prefixed to the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Customer;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Customer
{
    /// <summary>
    /// 挂账(CustomerDebt)
    /// </summary>
    public class CustomerDebt : DAOBase
    {
        private const string CODE_PATH = "DAL.CustomerDebt.";
        /// <summary>
        /// Static and read once from DBConfig. Every SQL string in this class is built from it when
        /// the object is constructed.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Customer_Debts(Shop_Code,Shop_Name,Customer_Name,MobileNo,Consume_BizNo,Consume_Date,Consume_Operator_Code,Consume_Operator_Name,Consume_Amount,Is_Repaied,Repay_Operator_Code,Repay_Operator_Name,Repay_Date,Remark)VALUES(@Shop_Code,@Shop_Name,@Customer_Name,@MobileNo,@Consume_BizNo,@Consume_Date,@Consume_Operator_Code,@Consume_Operator_Name,@Consume_Amount,@Is_Repaied,@Repay_Operator_Code,@Repay_Operator_Name,@Repay_Date,@Remark)";
        #endregion
        /// <summary>
        /// Returns true when the row was inserted. Nothing here checks whether the same
        /// Consume_BizNo is already present.
        /// </summary>
        public bool Insert(CustomerDebtInfo entity, SqlTransaction trans)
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

        #region SQL_GETENTITY_BY_BIZNO
        private string SQL_GETENTITY_BY_BIZNO = "SELECT * FROM " + Tb_Prefix + "Customer_Debts WHERE Consume_BizNo=@Consume_BizNo";
        #endregion
        public CustomerDebtInfo GetEntityByBizNo(string consume_BizNo, SqlTransaction trans)
        {
            // The entity is created before the query, so an unknown business number yields an
            // empty CustomerDebtInfo rather than null. Callers must inspect its fields to tell
            // whether a record was found.
            CustomerDebtInfo entity = new CustomerDebtInfo();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Consume_BizNo", SqlDbType.VarChar, consume_BizNo)
                };
                // The reader runs on the transaction's connection. Only the first matching row is
                // read, even if several share the business number.
                SqlDataReader reader = SQLHelper.ExecuteReader(trans, CommandType.Text, SQL_GETENTITY_BY_BIZNO, parms);
                if (reader.Read())
                {
                    FillEntity(entity, reader);
                }
                // The reader must be closed before the next command on the same transaction. An
                // open reader blocks further commands on that connection unless multiple active
                // result sets are enabled.
                reader.Close();
                return entity;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntityByBizNo(...):" + ex.Message);
            }
        }

        #region SQL_DELETEBYCONSUMEBIZNO
        private string SQL_DELETEBYCONSUMEBIZNO = "DELETE FROM " + Tb_Prefix + "Customer_Debts WHERE Consume_BizNo=@Consume_BizNo";
        #endregion
        public bool DeleteByConsumeBizNo(string consume_BizNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Consume_BizNo", SqlDbType.VarChar, consume_BizNo)
                };
                // Removes every row carrying this business number. It returns true if at least one
                // was deleted, and false when none existed.
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETEBYCONSUMEBIZNO, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "DeleteByConsumeBizNo(...):" + ex.Message);
            }
        }

        private void FillEntity(CustomerDebtInfo entity, IDataRecord reader)
        {
            // RID, both dates and the amount are assigned only when the column is not DBNull, so a
            // NULL leaves the entity's default. The string columns go through ToString, which
            // turns DBNull into an empty string.
            if (reader["RID"] != DBNull.Value) { entity.RID = Convert.ToInt32(reader["RID"]); }
            entity.Shop_Code = reader["Shop_Code"].ToString();
            entity.Shop_Name = reader["Shop_Name"].ToString();
            entity.Customer_Name = reader["Customer_Name"].ToString();
            entity.MobileNo = reader["MobileNo"].ToString();
            entity.Consume_BizNo = reader["Consume_BizNo"].ToString();
            if (reader["Consume_Date"] != DBNull.Value) { entity.Consume_Date = Convert.ToDateTime(reader["Consume_Date"]); }
            entity.Consume_Operator_Code = reader["Consume_Operator_Code"].ToString();
            entity.Consume_Operator_Name = reader["Consume_Operator_Name"].ToString();
            if (reader["Consume_Amount"] != DBNull.Value) { entity.Consume_Amount = Convert.ToDecimal(reader["Consume_Amount"]); }
            // Is_Repaied is read and written as text, not as a boolean.
            entity.Is_Repaied = reader["Is_Repaied"].ToString();
            entity.Repay_Operator_Code = reader["Repay_Operator_Code"].ToString();
            entity.Repay_Operator_Name = reader["Repay_Operator_Name"].ToString();
            if (reader["Repay_Date"] != DBNull.Value) { entity.Repay_Date = Convert.ToDateTime(reader["Repay_Date"]); }
            entity.Remark = reader["Remark"].ToString();
        }

        /// <summary>
        /// Parameter names mirror the columns in SQL_INSERT. Dates are typed DateTime and the
        /// amount Decimal; everything else is VarChar.
        /// </summary>
        private SqlParameter[] GetParameters(CustomerDebtInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                SQLHelper.MakeInParam("@Customer_Name", SqlDbType.VarChar, entity.Customer_Name),
                SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
                SQLHelper.MakeInParam("@Consume_BizNo", SqlDbType.VarChar, entity.Consume_BizNo),
                SQLHelper.MakeInParam("@Consume_Date", SqlDbType.DateTime, entity.Consume_Date),
                SQLHelper.MakeInParam("@Consume_Operator_Code", SqlDbType.VarChar, entity.Consume_Operator_Code),
                SQLHelper.MakeInParam("@Consume_Operator_Name", SqlDbType.VarChar, entity.Consume_Operator_Name),
                SQLHelper.MakeInParam("@Consume_Amount", SqlDbType.Decimal, entity.Consume_Amount),
                SQLHelper.MakeInParam("@Is_Repaied", SqlDbType.VarChar, entity.Is_Repaied),
                SQLHelper.MakeInParam("@Repay_Operator_Code", SqlDbType.VarChar, entity.Repay_Operator_Code),
                SQLHelper.MakeInParam("@Repay_Operator_Name", SqlDbType.VarChar, entity.Repay_Operator_Name),
                SQLHelper.MakeInParam("@Repay_Date", SqlDbType.DateTime, entity.Repay_Date),
                SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark)
            };
        }
    }
}
