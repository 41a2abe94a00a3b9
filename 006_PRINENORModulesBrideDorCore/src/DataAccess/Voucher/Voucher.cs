/*
 * Reads a voucher instance together with its voucher definition, and records that an instance has
 * been used. GetVoucherInstanceEntity reads the Voucher_Instances row by VoucherNo and then, only
 * if one was found, the Voucher_Dict row for its Voucher_Code, attaching it as VoucherDictInfo.
 * ConsumeVoucher updates the instance's usage columns and then changes the definition's
 * Used_Quantity counter, both on the caller's transaction, so the two changes commit or roll back
 * together. FillEntity and FillDict copy reader columns, skipping DBNull for non-text values so
 * those fields keep their defaults.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Voucher;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Voucher
{
    /// <summary>
    /// 代金券实例(Voucher)
    /// </summary>
    public class Voucher : DAOBase
    {
        private const string CODE_PATH = "DAL.Voucher.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_GET_INSTANCE
        /// <summary>
        /// Both lookups use a parameter, so the voucher number and code are never spliced into the
        /// SQL.
        /// </summary>
        private string SQL_GET_INSTANCE = "SELECT * FROM " + Tb_Prefix + "Voucher_Instances WHERE VoucherNo=@VoucherNo";
        private string SQL_GET_DICT = "SELECT * FROM " + Tb_Prefix + "Voucher_Dict WHERE Voucher_Code=@Voucher_Code";
        #endregion
        /// <summary>
        /// 取得代金券实例（连同其代金券定义）；不存在时返回空实体
        /// </summary>
        public VoucherInstanceInfo GetVoucherInstanceEntity(string voucherNo)
        {
            // The entity exists before any read, so an unknown voucher number returns an empty
            // entity rather than null, and callers test VoucherNo to see whether anything was
            // found.
            VoucherInstanceInfo entity = new VoucherInstanceInfo();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@VoucherNo", SqlDbType.VarChar, voucherNo)
                };
                // The first reader is closed before the second query is run.
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GET_INSTANCE, parms);
                if (reader.Read())
                {
                    FillEntity(entity, reader);
                }
                reader.Close();

                // Whether an instance was found is judged by VoucherNo having been filled in. When
                // nothing was read, the definition lookup is skipped.
                if (!string.IsNullOrEmpty(entity.VoucherNo))
                {
                    parms = new SqlParameter[]
                    {
                        SQLHelper.MakeInParam("@Voucher_Code", SqlDbType.VarChar, entity.Voucher_Code)
                    };
                    reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GET_DICT, parms);
                    // If no Voucher_Dict row has this code, VoucherDictInfo is not assigned here.
                    if (reader.Read())
                    {
                        VoucherDictInfo dict = new VoucherDictInfo();
                        FillDict(dict, reader);
                        entity.VoucherDictInfo = dict;
                    }
                    reader.Close();
                }
                return entity;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetVoucherInstanceEntity(...):" + ex.Message);
            }
        }

        #region SQL_CONSUME_VOUCHER
        /// <summary>
        /// Sets only the usage columns named in the SET list; the rest of the instance row is not
        /// written.
        /// </summary>
        private string SQL_CONSUME_VOUCHER = "UPDATE " + Tb_Prefix + "Voucher_Instances SET Using_Flag=@Using_Flag,Used_Date=@Used_Date,Used_Shop_Code=@Used_Shop_Code,Used_Shop_Name=@Used_Shop_Name WHERE VoucherNo=@VoucherNo";
        /// <summary>
        /// The counter is changed inside the SQL statement relative to its stored value, so the
        /// current count is never read into code first.
        /// </summary>
        private string SQL_UPDATE_USED_QUANTITY = "UPDATE " + Tb_Prefix + "Voucher_Dict SET Used_Quantity=Used_Quantity+@Count WHERE Voucher_Code=@Voucher_Code";
        #endregion
        /// <summary>
        /// 在调用方的事务中改写代金券的使用标志、使用日期和使用门店，并相应增减代金券定义的已使用数量
        /// </summary>
        public bool ConsumeVoucher(string voucherNo, string voucherCode, string usedShopCode, string usedShopName, DateTime usedDate, string usingFlag, int usedCountChange, SqlTransaction trans)
        {
            // Returns false when no instance row has voucherNo, and in that case the definition
            // counter is not touched. It returns true otherwise. Deciding whether to roll back is
            // left to the owner of trans.
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Using_Flag", SqlDbType.VarChar, usingFlag),
                    SQLHelper.MakeInParam("@Used_Date", SqlDbType.DateTime, usedDate),
                    SQLHelper.MakeInParam("@Used_Shop_Code", SqlDbType.VarChar, usedShopCode),
                    SQLHelper.MakeInParam("@Used_Shop_Name", SqlDbType.VarChar, usedShopName),
                    SQLHelper.MakeInParam("@VoucherNo", SqlDbType.VarChar, voucherNo)
                };
                if (SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_CONSUME_VOUCHER, parms) <= 0)
                {
                    return false;
                }
                // usedCountChange is added as given: for example -1 turns a Used_Quantity of 10
                // into 9, +1 turns it into 11, and 0 skips the second update.
                if (usedCountChange != 0)
                {
                    parms = new SqlParameter[]
                    {
                        SQLHelper.MakeInParam("@Count", SqlDbType.Int, usedCountChange),
                        SQLHelper.MakeInParam("@Voucher_Code", SqlDbType.VarChar, voucherCode)
                    };
                    // The row count of this update is not checked, so the method returns true even
                    // when no Voucher_Dict row has voucherCode.
                    SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_USED_QUANTITY, parms);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "ConsumeVoucher(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Text columns go through ToString(), so DBNull becomes an empty string. Numeric and date
        /// columns are assigned only when not DBNull, leaving the field's default otherwise.
        /// </summary>
        private void FillDict(VoucherDictInfo dict, IDataRecord reader)
        {
            dict.Voucher_Code = reader["Voucher_Code"].ToString();
            dict.Voucher_Name = reader["Voucher_Name"].ToString();
            if (reader["Face_Value"] != DBNull.Value) { dict.Face_Value = Convert.ToDecimal(reader["Face_Value"]); }
            if (reader["Limit_MaxUseTimes_PerDay"] != DBNull.Value) { dict.Limit_MaxUseTimes_PerDay = Convert.ToInt32(reader["Limit_MaxUseTimes_PerDay"]); }
            if (reader["Limit_MinConsumeAmount_PerBill"] != DBNull.Value) { dict.Limit_MinConsumeAmount_PerBill = Convert.ToDecimal(reader["Limit_MinConsumeAmount_PerBill"]); }
            if (reader["Create_Date"] != DBNull.Value) { dict.Create_Date = Convert.ToDateTime(reader["Create_Date"]); }
            dict.Operator_Code = reader["Operator_Code"].ToString();
            dict.Operator_Name = reader["Operator_Name"].ToString();
            dict.Operator_Shop_Code = reader["Operator_Shop_Code"].ToString();
            dict.Operator_Shop_Name = reader["Operator_Shop_Name"].ToString();
            if (reader["Released_Quantity"] != DBNull.Value) { dict.Released_Quantity = Convert.ToInt32(reader["Released_Quantity"]); }
            if (reader["Distributed_Quantity"] != DBNull.Value) { dict.Distributed_Quantity = Convert.ToInt32(reader["Distributed_Quantity"]); }
            if (reader["Used_Quantity"] != DBNull.Value) { dict.Used_Quantity = Convert.ToInt32(reader["Used_Quantity"]); }
        }

        /// <summary>
        /// Fills the instance the same way as FillDict: text columns through ToString(), and
        /// MasterID and the date columns only when not DBNull.
        /// </summary>
        private void FillEntity(VoucherInstanceInfo entity, IDataRecord reader)
        {
            entity.VoucherNo = reader["VoucherNo"].ToString();
            entity.Voucher_Code = reader["Voucher_Code"].ToString();
            if (reader["MasterID"] != DBNull.Value) { entity.MasterID = Convert.ToInt32(reader["MasterID"]); }
            if (reader["Voucher_TakeEffect_Date"] != DBNull.Value) { entity.Voucher_TakeEffect_Date = Convert.ToDateTime(reader["Voucher_TakeEffect_Date"]); }
            if (reader["Voucher_Expire_Date"] != DBNull.Value) { entity.Voucher_Expire_Date = Convert.ToDateTime(reader["Voucher_Expire_Date"]); }
            entity.BelongTo_Shop_Code = reader["BelongTo_Shop_Code"].ToString();
            entity.BelongTo_Shop_Name = reader["BelongTo_Shop_Name"].ToString();
            if (reader["Allocate_Date"] != DBNull.Value) { entity.Allocate_Date = Convert.ToDateTime(reader["Allocate_Date"]); }
            entity.Allocate_Operator_Code = reader["Allocate_Operator_Code"].ToString();
            entity.Allocate_Operator_Name = reader["Allocate_Operator_Name"].ToString();
            if (reader["Distribute_Date"] != DBNull.Value) { entity.Distribute_Date = Convert.ToDateTime(reader["Distribute_Date"]); }
            entity.Distribute_Operator_Code = reader["Distribute_Operator_Code"].ToString();
            entity.Distribute_Operator_Name = reader["Distribute_Operator_Name"].ToString();
            entity.Customer_Type = reader["Customer_Type"].ToString();
            entity.MemberID = reader["MemberID"].ToString();
            entity.Using_Flag = reader["Using_Flag"].ToString();
            if (reader["Used_Date"] != DBNull.Value) { entity.Used_Date = Convert.ToDateTime(reader["Used_Date"]); }
            entity.Used_Shop_Code = reader["Used_Shop_Code"].ToString();
            entity.Used_Shop_Name = reader["Used_Shop_Name"].ToString();
        }
    }
}
