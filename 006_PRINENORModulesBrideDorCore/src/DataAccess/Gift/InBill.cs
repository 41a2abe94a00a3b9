/*
 * Records stock-in bill headers for charge items and raises per-shop stock counts, running every
 * statement on a SqlTransaction the caller supplies. Insert writes the header row and returns the
 * new identity through newId, which the caller can give to InBillItem as MasterID before
 * committing. AddStock looks for a ChargeItem_Stock row for the shop and item, then either adds
 * the quantity to it or creates the row with that quantity. Both methods turn any failure into a
 * new Exception whose message is CODE_PATH, the method name and the original message text.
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
    /// 收费项目（商品、礼品）入库单(InBill)
    /// </summary>
    public class InBill : DAOBase
    {
        /// <summary>
        /// Prefix for error messages, so a failure reads as, for example, "DAL.InBill.Insert(...):"
        /// followed by the database error text.
        /// </summary>
        private const string CODE_PATH = "DAL.InBill.";
        /// <summary>
        /// Table name prefix from configuration, read once when the type initialises; every SQL
        /// string below is built by concatenating it with a table name.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// The INSERT and the SELECT SCOPE_IDENTITY() run as one batch, so the identity read back
        /// is the one this insert created in this scope. The column list and the @ placeholders
        /// must stay in step with GetParameters.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "ChargeItem_In_Master(Bill_No,Out_Bill_No,Invoice_No,Shop_Code,Shop_Name,Storage_Code,Storage_Name,In_Class_Code,In_Class_Name,Supplier_Type,Supplier_Code,Supplier_Name,Register_Code,Register_Name,Register_Date,Checker_Code,Checker_Name,Check_Date,Bill_Amount,Print_Count,Last_Print_Date,Status,Remark)VALUES(@Bill_No,@Out_Bill_No,@Invoice_No,@Shop_Code,@Shop_Name,@Storage_Code,@Storage_Name,@In_Class_Code,@In_Class_Name,@Supplier_Type,@Supplier_Code,@Supplier_Name,@Register_Code,@Register_Name,@Register_Date,@Checker_Code,@Checker_Name,@Check_Date,@Bill_Amount,@Print_Count,@Last_Print_Date,@Status,@Remark);SELECT SCOPE_IDENTITY() AS ID";
        #endregion
        public bool Insert(InBillInfo entity, SqlTransaction trans, out int newId)
        {
            // An out parameter has to be assigned on every path, and 0 stands for "no identity
            // came back".
            newId = 0;
            try
            {
                // The INSERT returns no result set, so ExecuteScalar yields the SELECT's value.
                // SCOPE_IDENTITY is numeric and arrives as a decimal, so 1057m converts to 1057.
                object id = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, GetParameters(entity));
                // SCOPE_IDENTITY is NULL when no identity value was generated, and newId then
                // stays 0.
                if (id != null && id != DBNull.Value)
                {
                    newId = Convert.ToInt32(id);
                }
                // A missing identity makes the method return false rather than throw.
                return newId > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_STOCK
        /// <summary>
        /// The existence check uses COUNT(*), which always returns one row, so the scalar is never
        /// null.
        /// </summary>
        private string SQL_EXISTS_STOCK = "SELECT COUNT(*) FROM " + Tb_Prefix + "ChargeItem_Stock WHERE Shop_Code=@Shop_Code AND Item_Code=@Item_Code";
        /// <summary>
        /// Increments the existing count, so a stock of 10 with a quantity of 3 becomes 13.
        /// </summary>
        private string SQL_UPDATE_STOCK = "UPDATE " + Tb_Prefix + "ChargeItem_Stock SET Stock_Count=Stock_Count+@Quantity WHERE Shop_Code=@Shop_Code AND Item_Code=@Item_Code";
        /// <summary>
        /// Used only when no row exists for the shop and item; the quantity becomes the starting
        /// count.
        /// </summary>
        private string SQL_INSERT_STOCK = "INSERT INTO " + Tb_Prefix + "ChargeItem_Stock(Shop_Code,Item_Code,Stock_Count)VALUES(@Shop_Code,@Item_Code,@Quantity)";
        #endregion
        /// <summary>
        /// 库存加上 quantity；没有库存记录时新建一条
        /// </summary>
        public bool AddStock(string shopCode, string itemCode, decimal quantity, SqlTransaction trans)
        {
            try
            {
                // These two key parameters serve only the existence check. The write below needs
                // @Quantity as well, so it gets its own array.
                SqlParameter[] keyParms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, itemCode)
                };
                // Any count above zero counts as existing, so duplicate rows for the same shop and
                // item still lead to the UPDATE.
                bool exists = Convert.ToInt32(SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_EXISTS_STOCK, keyParms)) > 0;
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, itemCode),
                    SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, quantity)
                };
                // The check and the write are two separate statements on the same transaction.
                // With no row and a quantity of 3, a row is inserted with Stock_Count 3.
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, exists ? SQL_UPDATE_STOCK : SQL_INSERT_STOCK, parms);
                // Rows affected; an UPDATE that matches several duplicate rows still returns true.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "AddStock(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Builds one parameter for each placeholder in SQL_INSERT, with the names matching
        /// exactly; dates use DateTime and the amount uses Decimal.
        /// </summary>
        private SqlParameter[] GetParameters(InBillInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Bill_No", SqlDbType.VarChar, entity.Bill_No),
                SQLHelper.MakeInParam("@Out_Bill_No", SqlDbType.VarChar, entity.Out_Bill_No),
                SQLHelper.MakeInParam("@Invoice_No", SqlDbType.VarChar, entity.Invoice_No),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                SQLHelper.MakeInParam("@Storage_Code", SqlDbType.VarChar, entity.Storage_Code),
                SQLHelper.MakeInParam("@Storage_Name", SqlDbType.VarChar, entity.Storage_Name),
                SQLHelper.MakeInParam("@In_Class_Code", SqlDbType.VarChar, entity.In_Class_Code),
                SQLHelper.MakeInParam("@In_Class_Name", SqlDbType.VarChar, entity.In_Class_Name),
                SQLHelper.MakeInParam("@Supplier_Type", SqlDbType.VarChar, entity.Supplier_Type),
                SQLHelper.MakeInParam("@Supplier_Code", SqlDbType.VarChar, entity.Supplier_Code),
                SQLHelper.MakeInParam("@Supplier_Name", SqlDbType.VarChar, entity.Supplier_Name),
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
