/*
 * Inserts one detail line of a stock-in bill into ChargeItem_In_Items on the caller's transaction.
 * MasterID ties the line to its header, whose identity comes from InBill.Insert in the same
 * transaction. Stock counts are not changed here.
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
    /// 入库单明细(InBillItem)
    /// </summary>
    public class InBillItem : DAOBase
    {
        private const string CODE_PATH = "DAL.InBillItem.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// The column list and placeholders must match the parameter array built in Insert.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "ChargeItem_In_Items(MasterID,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity,Amount)VALUES(@MasterID,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Quantity,@Amount)";
        #endregion
        public bool Insert(BillItemInfo entity, SqlTransaction trans)
        {
            try
            {
                // Builds the parameters inline; Price, Quantity and Amount are sent as Decimal,
                // and no value is computed here.
                SqlParameter[] parms = new SqlParameter[]
                {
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
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                // A single-row INSERT reports 1 row affected, so the method returns true on
                // success.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                // Wraps the failure with the "DAL.InBillItem.Insert(...):" prefix, keeping only
                // the original message text.
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }
    }
}
