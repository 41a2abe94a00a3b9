/*
 * Keeps the link between a consumption charge bill number and the stock-out bill numbers written
 * for it: one method stores a (BizNo, Bill_No) pair and the other reads back every Bill_No for a
 * BizNo. Both run on a caller-supplied SqlTransaction, so a lookup made inside the same
 * transaction also sees pairs inserted earlier in it.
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
    /// 消费收银单与出库单的对照(ChargeExtend)
    /// </summary>
    public class ChargeExtend : DAOBase
    {
        private const string CODE_PATH = "DAL.ChargeExtend.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL
        private string SQL_INSERT_CHARGEITEM_VS_STOCK = "INSERT INTO " + Tb_Prefix + "Charge_VS_Stock(BizNo,Bill_No)VALUES(@BizNo,@Bill_No)";
        private string SQL_GET_CHARGEITEM_OUTBILLNO = "SELECT Bill_No FROM " + Tb_Prefix + "Charge_VS_Stock WHERE BizNo=@BizNo ORDER BY Bill_No ASC";
        #endregion
        /// <summary>
        /// 记录消费收银单号与商品出库单号的对照
        /// </summary>
        public bool Insert_ChargeItem_VS_Stock(string bizNo, string billNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, bizNo),
                    SQLHelper.MakeInParam("@Bill_No", SqlDbType.VarChar, billNo)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_CHARGEITEM_VS_STOCK, parms);
                // True when the insert wrote a row; one BizNo can collect several rows, one per
                // stock-out bill, because no existing pair is looked up before inserting.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert_ChargeItem_VS_Stock(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得消费收银单对应的出库单号；没有时返回 false
        /// </summary>
        public bool TryGetChargeItemOutBillNo(string bizNo, out System.Collections.Generic.List<string> billNoList, SqlTransaction trans)
        {
            // Created before the try so the out list is never null; an empty list together with a
            // false return means no stock-out bill is linked to bizNo.
            billNoList = new System.Collections.Generic.List<string>();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, bizNo)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(trans, CommandType.Text, SQL_GET_CHARGEITEM_OUTBILLNO, parms);
                while (reader.Read())
                {
                    // A NULL Bill_No turns into an empty string through DBNull.ToString; rows
                    // arrive in ascending Bill_No order as set by the query.
                    billNoList.Add(reader["Bill_No"].ToString());
                }
                reader.Close();
                // Closing the reader before returning frees the transaction's connection for the
                // caller's next command.
                return billNoList.Count > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "TryGetChargeItemOutBillNo(...):" + ex.Message);
            }
        }
    }
}
