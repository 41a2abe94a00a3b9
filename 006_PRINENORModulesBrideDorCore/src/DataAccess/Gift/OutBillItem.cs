/*
 * Writes and reads the detail lines of stock-out bills in ChargeItem_Out_Items on the caller's
 * SqlTransaction. Insert stores one BillItemInfo, the same type that InBillItem writes. GetItems
 * reads every line whose MasterID equals a header's identity and maps each row through FillEntity.
 * GetParameters builds the parameters for Insert. Failures are rethrown with a CODE_PATH prefix
 * and the method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Gift
{
    /// <summary>
    /// 出库单明细(OutBillItem)
    /// </summary>
    public class OutBillItem : DAOBase
    {
        private const string CODE_PATH = "DAL.OutBillItem.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "ChargeItem_Out_Items(MasterID,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity,Amount)VALUES(@MasterID,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Quantity,@Amount)";
        #endregion
        public bool Insert(BillItemInfo entity, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                // A one-row INSERT returns 1, so the method returns true on success.
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_BY_MASTER
        /// <summary>
        /// Ordering by RID gives the lines back in a fixed order on every call.
        /// </summary>
        private string SQL_GETLIST_BY_MASTER = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Out_Items WHERE MasterID=@MasterID ORDER BY RID ASC";
        #endregion
        public System.Collections.Generic.List<BillItemInfo> GetItems(int masterID, SqlTransaction trans)
        {
            // The list is created before the query, so a header with no lines returns an empty
            // list, never null.
            System.Collections.Generic.List<BillItemInfo> items = new System.Collections.Generic.List<BillItemInfo>();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@MasterID", SqlDbType.Int, masterID)
                };
                // The reader shares the transaction's connection and is closed before returning,
                // so the next command on that transaction can run.
                SqlDataReader reader = SQLHelper.ExecuteReader(trans, CommandType.Text, SQL_GETLIST_BY_MASTER, parms);
                while (reader.Read())
                {
                    BillItemInfo entity = new BillItemInfo();
                    // Each row gets a new BillItemInfo instance, so list entries never share
                    // state.
                    FillEntity(entity, reader);
                    items.Add(entity);
                }
                reader.Close();
                return items;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetItems(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Text columns become "" when NULL because DBNull.ToString() is empty. Numeric columns are
        /// checked for DBNull first, since Convert would throw on it, and keep their default values
        /// when NULL.
        /// </summary>
        private void FillEntity(BillItemInfo entity, IDataRecord reader)
        {
            if (reader["RID"] != DBNull.Value) { entity.RID = Convert.ToInt32(reader["RID"]); }
            if (reader["MasterID"] != DBNull.Value) { entity.MasterID = Convert.ToInt32(reader["MasterID"]); }
            entity.Item_Type = reader["Item_Type"].ToString();
            entity.Item_Category = reader["Item_Category"].ToString();
            entity.Item_Code = reader["Item_Code"].ToString();
            entity.Item_Name = reader["Item_Name"].ToString();
            entity.Unit = reader["Unit"].ToString();
            if (reader["Price"] != DBNull.Value) { entity.Price = Convert.ToDecimal(reader["Price"]); }
            if (reader["Quantity"] != DBNull.Value) { entity.Quantity = Convert.ToDecimal(reader["Quantity"]); }
            if (reader["Amount"] != DBNull.Value) { entity.Amount = Convert.ToDecimal(reader["Amount"]); }
        }

        /// <summary>
        /// Builds one parameter for each BillItemInfo field, including RID and MasterID.
        /// </summary>
        private SqlParameter[] GetParameters(BillItemInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@MasterID", SqlDbType.Int, entity.MasterID),
                SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar, entity.Item_Type),
                SQLHelper.MakeInParam("@Item_Category", SqlDbType.VarChar, entity.Item_Category),
                SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, entity.Item_Code),
                SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, entity.Item_Name),
                SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar, entity.Unit),
                SQLHelper.MakeInParam("@Price", SqlDbType.Decimal, entity.Price),
                SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, entity.Quantity),
                SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal, entity.Amount)
            };
        }
    }
}
