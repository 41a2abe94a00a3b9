/*
 * Records point-card purchases in the Member_PointCardCharges table. GetDataList queries purchase
 * rows by a filter and sort the caller builds. Insert writes one purchase inside a transaction the
 * caller owns and reports the new identity value. Because the insert statement ends with SELECT
 * SCOPE_IDENTITY(), a single ExecuteScalar call both writes the row and returns its generated key.
 * Errors from either method are rethrown with a message prefixed by CODE_PATH and the method name.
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
    /// 会员计次卡购卡记录(PointCardCharge)
    /// </summary>
    public class PointCardCharge : DAOBase
    {
        /// <summary>
        /// Message prefix for rethrown errors, e.g. 'DAL.PointCardCharge.Insert(...):' before the
        /// original text.
        /// </summary>
        private const string CODE_PATH = "DAL.PointCardCharge.";
        /// <summary>
        /// Captured once at type initialisation. The SQL fields are composed from it each time an
        /// instance is constructed.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// 取得所有记录
        /// </summary>
        /// <param name="sqlFilter">Sql筛选(注意:不可以以"where"开头,也不可以以"and"开头)</param>
        /// <param name="orderBy">排序(注意:不可以以"order by"开头)</param>
        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Member_PointCardCharges";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Rejects filters that start with WHERE or AND, in any letter case or after leading
            // spaces, because the method itself supplies ' WHERE 1=1 AND ' before the filter. A
            // null or empty filter leaves the statement unfiltered, and an empty orderBy leaves it
            // unsorted.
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

        #region SQL_INSERT
        /// <summary>
        /// Twenty-eight columns, each paired with a same-named parameter. Adding a column means
        /// extending both lists here and adding a matching MakeInParam entry in Insert. The
        /// trailing SELECT SCOPE_IDENTITY() returns the identity generated by this INSERT in the
        /// current scope, not one produced by a trigger or another session.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Member_PointCardCharges(CardNo,MemberID,Name,Sex,MobileNo,BizNo,Charge_Date,Operator_Code,Operator_Name,Shop_Code,Shop_Name,PayType_Code,PayType_Name,Pay_Amount,PointCard_ID,PointCard_Type,PointCard_Name,PointCard_Price,PointCard_SrvCount,PointCard_Begin_Date,PointCard_End_Date,PointCard_Term,Remark,Bill_Status,Bill_Type,BCX_BizNo,CX_BizNo,Settle_Account_Flag)VALUES(@CardNo,@MemberID,@Name,@Sex,@MobileNo,@BizNo,@Charge_Date,@Operator_Code,@Operator_Name,@Shop_Code,@Shop_Name,@PayType_Code,@PayType_Name,@Pay_Amount,@PointCard_ID,@PointCard_Type,@PointCard_Name,@PointCard_Price,@PointCard_SrvCount,@PointCard_Begin_Date,@PointCard_End_Date,@PointCard_Term,@Remark,@Bill_Status,@Bill_Type,@BCX_BizNo,@CX_BizNo,@Settle_Account_Flag);SELECT SCOPE_IDENTITY() AS ID";
        #endregion
        /// <summary>
        /// 添加一条购卡记录，newId 返回自动编号
        /// </summary>
        public bool Insert(PointCardChargeInfo entity, SqlTransaction trans, out int newId)
        {
            // Set before anything runs, so newId stays 0 whenever no identity comes back, and in
            // that case the method returns false.
            newId = 0;
            try
            {
                // Only PointCard_ID is coalesced to an empty string. Every other value is passed
                // to MakeInParam exactly as the entity holds it. Decimal, Int and DateTime types
                // are declared explicitly for the amount, price, service count and date columns.
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@CardNo", SqlDbType.VarChar, entity.CardNo),
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
                    SQLHelper.MakeInParam("@Name", SqlDbType.VarChar, entity.Name),
                    SQLHelper.MakeInParam("@Sex", SqlDbType.VarChar, entity.Sex),
                    SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
                    SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, entity.BizNo),
                    SQLHelper.MakeInParam("@Charge_Date", SqlDbType.DateTime, entity.Charge_Date),
                    SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar, entity.Operator_Code),
                    SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar, entity.Operator_Name),
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                    SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                    SQLHelper.MakeInParam("@PayType_Code", SqlDbType.VarChar, entity.PayType_Code),
                    SQLHelper.MakeInParam("@PayType_Name", SqlDbType.VarChar, entity.PayType_Name),
                    SQLHelper.MakeInParam("@Pay_Amount", SqlDbType.Decimal, entity.Pay_Amount),
                    SQLHelper.MakeInParam("@PointCard_ID", SqlDbType.VarChar, entity.PointCard_ID ?? string.Empty),
                    SQLHelper.MakeInParam("@PointCard_Type", SqlDbType.VarChar, entity.PointCard_Type),
                    SQLHelper.MakeInParam("@PointCard_Name", SqlDbType.VarChar, entity.PointCard_Name),
                    SQLHelper.MakeInParam("@PointCard_Price", SqlDbType.Decimal, entity.PointCard_Price),
                    SQLHelper.MakeInParam("@PointCard_SrvCount", SqlDbType.Int, entity.PointCard_SrvCount),
                    SQLHelper.MakeInParam("@PointCard_Begin_Date", SqlDbType.DateTime, entity.PointCard_Begin_Date),
                    SQLHelper.MakeInParam("@PointCard_End_Date", SqlDbType.DateTime, entity.PointCard_End_Date),
                    SQLHelper.MakeInParam("@PointCard_Term", SqlDbType.VarChar, entity.PointCard_Term),
                    SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
                    SQLHelper.MakeInParam("@Bill_Status", SqlDbType.VarChar, entity.Bill_Status),
                    SQLHelper.MakeInParam("@Bill_Type", SqlDbType.VarChar, entity.Bill_Type),
                    SQLHelper.MakeInParam("@BCX_BizNo", SqlDbType.VarChar, entity.BCX_BizNo),
                    SQLHelper.MakeInParam("@CX_BizNo", SqlDbType.VarChar, entity.CX_BizNo),
                    SQLHelper.MakeInParam("@Settle_Account_Flag", SqlDbType.VarChar, entity.Settle_Account_Flag)
                };
                // Runs on the caller's transaction, so the row becomes permanent only when the
                // caller commits, and a rollback removes the row whose id was reported here.
                // SCOPE_IDENTITY arrives as a numeric value, hence Convert.ToInt32. For example, a
                // returned 1024 sets newId to 1024 and the method returns true.
                object id = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, parms);
                if (id != null && id != DBNull.Value)
                {
                    newId = Convert.ToInt32(id);
                }
                return newId > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }
    }
}
