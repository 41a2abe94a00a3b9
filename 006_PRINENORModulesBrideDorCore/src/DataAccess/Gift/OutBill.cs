/*
 * Records stock-out bill headers for charge items and lowers per-shop stock counts, running every
 * statement on the caller's SqlTransaction. Insert writes a header and returns its identity
 * through newId, and GetEntityByBillNo reads a header back by bill number. Stock handling takes
 * two calls: GetStockCount returns the current count and whether a row exists, the caller can
 * compare that count with the quantity leaving, and then passes the same exists flag to
 * ReduceStock so it chooses between UPDATE and INSERT. Failures are rethrown as new Exceptions
 * prefixed with CODE_PATH and the method name.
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
    /// 收费项目（商品、礼品）出库单(OutBill)
    /// </summary>
    public class OutBill : DAOBase
    {
        private const string CODE_PATH = "DAL.OutBill.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// INSERT and SELECT SCOPE_IDENTITY() run in one batch, so the scalar returned is the new
        /// header's identity.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "ChargeItem_Out_Master(Bill_No,In_Bill_No,Shop_Code,Shop_Name,Storage_Code,Storage_Name,Out_Class_Code,Out_Class_Name,Receiver_Type,Receiver_Code,Receiver_Name,Register_Code,Register_Name,Register_Date,Checker_Code,Checker_Name,Check_Date,Bill_Amount,Print_Count,Last_Print_Date,Status,Remark)VALUES(@Bill_No,@In_Bill_No,@Shop_Code,@Shop_Name,@Storage_Code,@Storage_Name,@Out_Class_Code,@Out_Class_Name,@Receiver_Type,@Receiver_Code,@Receiver_Name,@Register_Code,@Register_Name,@Register_Date,@Checker_Code,@Checker_Name,@Check_Date,@Bill_Amount,@Print_Count,@Last_Print_Date,@Status,@Remark);SELECT SCOPE_IDENTITY() AS ID";
        #endregion
        public bool Insert(OutBillInfo entity, SqlTransaction trans, out int newId)
        {
            // Assigned up front because it is an out parameter; 0 means no identity was returned.
            newId = 0;
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                // Returns the SCOPE_IDENTITY value as a decimal, or NULL when no identity was
                // generated.
                object id = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, parms);
                if (id != null && id != DBNull.Value)
                {
                    newId = Convert.ToInt32(id);
                }
                // Returns true only when a positive identity was read back.
                return newId > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_GETENTITY_BY_BILLNO
        /// <summary>
        /// FillEntity reads columns by name, so each column it names must be present in the result
        /// of SELECT *.
        /// </summary>
        private string SQL_GETENTITY_BY_BILLNO = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Out_Master WHERE Bill_No=@Bill_No";
        #endregion
        public OutBillInfo GetEntityByBillNo(string bill_No, SqlTransaction trans)
        {
            // The entity is created before the query, so an unknown bill number returns an
            // instance with OutBillInfo's default field values rather than null.
            OutBillInfo entity = new OutBillInfo();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Bill_No", SqlDbType.VarChar, bill_No)
                };
                // The reader runs on the transaction's connection, which allows only one open
                // reader at a time without multiple active result sets.
                SqlDataReader reader = SQLHelper.ExecuteReader(trans, CommandType.Text, SQL_GETENTITY_BY_BILLNO, parms);
                // Only the first matching row is mapped; any further rows with the same Bill_No
                // are ignored.
                if (reader.Read())
                {
                    FillEntity(entity, reader);
                }
                // Closing the reader frees the connection so that later commands on the same
                // transaction can run.
                reader.Close();
                return entity;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntityByBillNo(...):" + ex.Message);
            }
        }

        #region SQL_STOCK
        private string SQL_GET_STOCK = "SELECT Stock_Count FROM " + Tb_Prefix + "ChargeItem_Stock WHERE Shop_Code=@Shop_Code AND Item_Code=@Item_Code";
        private string SQL_UPDATE_STOCK = "UPDATE " + Tb_Prefix + "ChargeItem_Stock SET Stock_Count=Stock_Count-@Quantity WHERE Shop_Code=@Shop_Code AND Item_Code=@Item_Code";
        /// <summary>
        /// With no existing row, the count starts at minus the quantity, so taking out 5 creates a
        /// row with Stock_Count -5.
        /// </summary>
        private string SQL_INSERT_STOCK = "INSERT INTO " + Tb_Prefix + "ChargeItem_Stock(Shop_Code,Item_Code,Stock_Count)VALUES(@Shop_Code,@Item_Code,0-@Quantity)";
        #endregion
        /// <summary>
        /// 取得门店某项目的当前库存；没有库存记录时 exists 为 false
        /// </summary>
        public decimal GetStockCount(string shopCode, string itemCode, out bool exists, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, itemCode)
                };
                // ExecuteScalar gives null when no row matches and DBNull when the row's
                // Stock_Count is NULL.
                object value = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_GET_STOCK, parms);
                // exists is false in both of those cases.
                exists = (value != null && value != DBNull.Value);
                // Returns 0 when exists is false; otherwise the stored count as a decimal, for
                // example 12.5.
                return exists ? Convert.ToDecimal(value) : 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetStockCount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 库存减去 quantity（负数即加回）；没有库存记录时新建一条
        /// </summary>
        public bool ReduceStock(string shopCode, string itemCode, decimal quantity, bool exists, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, itemCode),
                    SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, quantity)
                };
                // The caller passes the exists value from GetStockCount. For example, a stock of
                // 10 becomes 7 with a quantity of 3 and 13 with -3; with no row, a quantity of 3
                // inserts -3.
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, exists ? SQL_UPDATE_STOCK : SQL_INSERT_STOCK, parms);
                // Rows affected by whichever statement ran.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "ReduceStock(...):" + ex.Message);
            }
        }

        /// <summary>
        /// String columns use ToString, and DBNull.ToString() is an empty string, so NULL text
        /// columns become "". Numeric and date columns are checked for DBNull first because Convert
        /// throws on DBNull; when NULL, the entity keeps its default value.
        /// </summary>
        private void FillEntity(OutBillInfo entity, IDataRecord reader)
        {
            if (reader["RID"] != DBNull.Value) { entity.RID = Convert.ToInt32(reader["RID"]); }
            entity.Bill_No = reader["Bill_No"].ToString();
            entity.In_Bill_No = reader["In_Bill_No"].ToString();
            entity.Shop_Code = reader["Shop_Code"].ToString();
            entity.Shop_Name = reader["Shop_Name"].ToString();
            entity.Storage_Code = reader["Storage_Code"].ToString();
            entity.Storage_Name = reader["Storage_Name"].ToString();
            entity.Out_Class_Code = reader["Out_Class_Code"].ToString();
            entity.Out_Class_Name = reader["Out_Class_Name"].ToString();
            entity.Receiver_Type = reader["Receiver_Type"].ToString();
            entity.Receiver_Code = reader["Receiver_Code"].ToString();
            entity.Receiver_Name = reader["Receiver_Name"].ToString();
            entity.Register_Code = reader["Register_Code"].ToString();
            entity.Register_Name = reader["Register_Name"].ToString();
            if (reader["Register_Date"] != DBNull.Value) { entity.Register_Date = Convert.ToDateTime(reader["Register_Date"]); }
            entity.Checker_Code = reader["Checker_Code"].ToString();
            entity.Checker_Name = reader["Checker_Name"].ToString();
            if (reader["Check_Date"] != DBNull.Value) { entity.Check_Date = Convert.ToDateTime(reader["Check_Date"]); }
            if (reader["Bill_Amount"] != DBNull.Value) { entity.Bill_Amount = Convert.ToDecimal(reader["Bill_Amount"]); }
            if (reader["Print_Count"] != DBNull.Value) { entity.Print_Count = Convert.ToInt32(reader["Print_Count"]); }
            if (reader["Last_Print_Date"] != DBNull.Value) { entity.Last_Print_Date = Convert.ToDateTime(reader["Last_Print_Date"]); }
            entity.Status = reader["Status"].ToString();
            entity.Remark = reader["Remark"].ToString();
        }

        private SqlParameter[] GetParameters(OutBillInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Bill_No", SqlDbType.VarChar, entity.Bill_No),
                SQLHelper.MakeInParam("@In_Bill_No", SqlDbType.VarChar, entity.In_Bill_No),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                SQLHelper.MakeInParam("@Storage_Code", SqlDbType.VarChar, entity.Storage_Code),
                SQLHelper.MakeInParam("@Storage_Name", SqlDbType.VarChar, entity.Storage_Name),
                SQLHelper.MakeInParam("@Out_Class_Code", SqlDbType.VarChar, entity.Out_Class_Code),
                SQLHelper.MakeInParam("@Out_Class_Name", SqlDbType.VarChar, entity.Out_Class_Name),
                SQLHelper.MakeInParam("@Receiver_Type", SqlDbType.VarChar, entity.Receiver_Type),
                SQLHelper.MakeInParam("@Receiver_Code", SqlDbType.VarChar, entity.Receiver_Code),
                SQLHelper.MakeInParam("@Receiver_Name", SqlDbType.VarChar, entity.Receiver_Name),
                SQLHelper.MakeInParam("@Register_Code", SqlDbType.VarChar, entity.Register_Code),
                SQLHelper.MakeInParam("@Register_Name", SqlDbType.VarChar, entity.Register_Name),
                SQLHelper.MakeInParam("@Register_Date", SqlDbType.DateTime, entity.Register_Date),
                SQLHelper.MakeInParam("@Checker_Code", SqlDbType.VarChar, entity.Checker_Code),
                SQLHelper.MakeInParam("@Checker_Name", SqlDbType.VarChar, entity.Checker_Name),
                SQLHelper.MakeInParam("@Check_Date", SqlDbType.DateTime, entity.Check_Date),
                SQLHelper.MakeInParam("@Bill_Amount", SqlDbType.Decimal, entity.Bill_Amount),
                SQLHelper.MakeInParam("@Print_Count", SqlDbType.Int, entity.Print_Count),
                SQLHelper.MakeInParam("@Last_Print_Date", SqlDbType.DateTime, entity.Last_Print_Date),
                SQLHelper.MakeInParam("@Status", SqlDbType.VarChar, entity.Status),
                SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark)
            };
        }
    }
}
