/*
 * Stores and queries member wallet top-up records in the Member_WalletCharges table. Insert,
 * UpdateBillStatus and UpdateCXBizNo run inside a SqlTransaction supplied by the caller, so the
 * caller controls commit and rollback. The read methods open their own connections. Records are
 * fetched by RID or by BizNo, listed in full or one page at a time, counted, and summed into total
 * paid and total donated amounts, with FillEntity and GetParameters mapping between
 * WalletChargeInfo and the table's columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Charge;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Charge
{
    /// <summary>
    /// 会员钱包充值(WalletCharge)
    /// </summary>
    public class WalletCharge : DAOBase
    {
        /// <summary>
        /// Prefix for every rethrown error message, followed by the method name.
        /// </summary>
        private const string CODE_PATH = "DAL.WalletCharge.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// A two-statement batch: the INSERT, then SELECT SCOPE_IDENTITY(), which yields the
        /// identity value generated by that insert in the same scope. The INSERT produces no result
        /// set, so the SELECT supplies the scalar that ExecuteScalar reads.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Member_WalletCharges(CardNo,MemberID,Name,Sex,MobileNo,BizNo,Charge_Date,Operator_Code,Operator_Name,Shop_Code,Shop_Name,PayType_Code,PayType_Name,Pay_Amount,Charge_Type,Donate_Amount,Charge_Amount,Account_Balance,Remark,Bill_Status,Bill_Type,BCX_BizNo,CX_BizNo,Settle_Account_Flag)VALUES(@CardNo,@MemberID,@Name,@Sex,@MobileNo,@BizNo,@Charge_Date,@Operator_Code,@Operator_Name,@Shop_Code,@Shop_Name,@PayType_Code,@PayType_Name,@Pay_Amount,@Charge_Type,@Donate_Amount,@Charge_Amount,@Account_Balance,@Remark,@Bill_Status,@Bill_Type,@BCX_BizNo,@CX_BizNo,@Settle_Account_Flag);SELECT SCOPE_IDENTITY() AS ID";
        #endregion
        /// <summary>
        /// Inserts one top-up inside the caller's transaction and returns the new identity through
        /// newId. Nothing here commits; the row stays pending until the caller commits trans.
        /// </summary>
        public bool Insert(WalletChargeInfo entity, SqlTransaction trans, out int newId)
        {
            // Assigned first so newId is 0 on every path that returns normally.
            newId = 0;
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                object id = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, parms);
                if (id != null && id != DBNull.Value)
                {
                    // SCOPE_IDENTITY() comes back as a decimal, so it is narrowed to int; for
                    // example 1523m becomes 1523.
                    newId = Convert.ToInt32(id);
                }
                // False when the scalar was null or DBNull, which leaves newId at 0.
                return newId > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_GETENTITY
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Member_WalletCharges WHERE RID=@RID";
        #endregion
        public WalletChargeInfo GetEntity(int rID)
        {
            // Created before the query, so a missing RID yields an entity with constructor
            // defaults rather than null.
            WalletChargeInfo entity = new WalletChargeInfo();
            try
            {
                // Runs on a fresh connection from DBConfig, not on any transaction.
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, GetKeyParameter(rID));
                if (reader.Read())
                {
                    FillEntity(entity, reader);
                }
                reader.Close();
                return entity;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntity(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Member_WalletCharges";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Null becomes empty, so the prefix checks below always work on a string.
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
                // "1=1 AND" lets the caller's condition follow directly; with an empty filter
                // every top-up row is returned.
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                // orderBy is appended as given; without it, row order is whatever the database
                // returns.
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

        #region PRO_GETLIST
        /// <summary>
        /// Name of the stored procedure that does the paging, built from the table prefix plus a
        /// fixed suffix.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion
        /// <summary>
        /// Paged overload: the filter and the sort go to the stored procedure as parameter values,
        /// and the procedure decides how to apply them.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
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
            // RID is named as the key column, and the prefixed table name is passed as @TableName.
            SqlParameter[] paramSearch = new SqlParameter[]
            {
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix + "Member_WalletCharges"),
                SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "RID"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                // Uses the inherited ConnectionString rather than DBConfig.ConnectionString; only
                // the first result table is returned.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Member_WalletCharges";
        #endregion
        public int GetDataListCnt(string sqlFilter)
        {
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
            string sql = SQL_GETLIST_CNT;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The filter follows the FROM directly; an empty filter counts every row in the
                // table.
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                // Converts the COUNT(*) scalar to int; uses the inherited ConnectionString.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        #region SQL_GETENTITY_BY_BIZNO
        private string SQL_GETENTITY_BY_BIZNO = "SELECT * FROM " + Tb_Prefix + "Member_WalletCharges WHERE BizNo=@BizNo";
        #endregion
        /// <summary>
        /// Looks up a top-up by its BizNo. If several rows share the value, only the first row the
        /// database returns is mapped, and with no ORDER BY that row is not fixed.
        /// </summary>
        public WalletChargeInfo GetEntityByBizNo(string bizNo)
        {
            // Returned with constructor defaults when no row has this BizNo.
            WalletChargeInfo entity = new WalletChargeInfo();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, bizNo)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_BY_BIZNO, parms);
                if (reader.Read())
                {
                    FillEntity(entity, reader);
                }
                reader.Close();
                return entity;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntityByBizNo(...):" + ex.Message);
            }
        }

        #region SQL_UPDATEBILLSTATUS
        private string SQL_UPDATEBILLSTATUS = "UPDATE " + Tb_Prefix + "Member_WalletCharges SET Bill_Status=@Bill_Status WHERE RID=@RID";
        #endregion
        /// <summary>
        /// Changes only Bill_Status for the row with RID = key, inside the caller's transaction.
        /// Returns false when no such row exists.
        /// </summary>
        public bool UpdateBillStatus(int key, string bill_Status, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Bill_Status", SqlDbType.VarChar, bill_Status),
                    SQLHelper.MakeInParam("@RID", SqlDbType.Int, key)
                };
                // Executes on trans, so the change becomes visible to other connections only after
                // the caller commits.
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATEBILLSTATUS, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateBillStatus(...):" + ex.Message);
            }
        }

        #region SQL_UPDATECXBIZNO
        private string SQL_UPDATECXBIZNO = "UPDATE " + Tb_Prefix + "Member_WalletCharges SET CX_BizNo=@CX_BizNo WHERE RID=@RID";
        #endregion
        /// <summary>
        /// Sets only CX_BizNo on the row with RID = key, inside the caller's transaction.
        /// </summary>
        public bool UpdateCXBizNo(int key, string cX_BizNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@CX_BizNo", SqlDbType.VarChar, cX_BizNo),
                    SQLHelper.MakeInParam("@RID", SqlDbType.Int, key)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATECXBIZNO, parms);
                // False when no row matched key.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateCXBizNo(...):" + ex.Message);
            }
        }

        #region SQL_GET_TOTALCHARGES
        /// <summary>
        /// ISNULL turns the NULL that SUM gives over zero rows into 0. Because the query has no
        /// GROUP BY, it always returns exactly one row.
        /// </summary>
        private string SQL_GET_TOTALCHARGES = "SELECT ISNULL(SUM(Pay_Amount),0) AS TotalCharges,ISNULL(SUM(Donate_Amount),0) AS TotalDonate FROM " + Tb_Prefix + "Member_WalletCharges";
        #endregion
        /// <summary>
        /// Sums Pay_Amount and Donate_Amount over the rows matching the filter and returns both
        /// through out parameters.
        /// </summary>
        public void GetTotalCharges(string sqlFilter, out decimal totalCharges, out decimal totalDonate)
        {
            // Both outputs are set to 0 before validation, so they hold 0 if the reader returns no
            // row.
            totalCharges = 0;
            totalDonate = 0;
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
            string sql = SQL_GET_TOTALCHARGES;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The filter is appended after the FROM and applies to both sums.
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, sql);
                if (reader.Read())
                {
                    // Example: two matching rows with Pay_Amount 100 and 250.50 and Donate_Amount
                    // 20 and NULL give 350.50 and 20, because SUM skips NULL.
                    totalCharges = Convert.ToDecimal(reader["TotalCharges"]);
                    totalDonate = Convert.ToDecimal(reader["TotalDonate"]);
                }
                // The reader is closed only after both totals have been read.
                reader.Close();
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetTotalCharges(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Date and decimal columns are assigned only when not DBNull, so a NULL leaves the
        /// property at the value the constructor set. String columns use ToString(), so a NULL
        /// becomes an empty string.
        /// </summary>
        private void FillEntity(WalletChargeInfo entity, IDataRecord reader)
        {
            if (reader["RID"] != DBNull.Value) { entity.RID = Convert.ToInt32(reader["RID"]); }
            entity.CardNo = reader["CardNo"].ToString();
            entity.MemberID = reader["MemberID"].ToString();
            entity.Name = reader["Name"].ToString();
            entity.Sex = reader["Sex"].ToString();
            entity.MobileNo = reader["MobileNo"].ToString();
            entity.BizNo = reader["BizNo"].ToString();
            if (reader["Charge_Date"] != DBNull.Value) { entity.Charge_Date = Convert.ToDateTime(reader["Charge_Date"]); }
            entity.Operator_Code = reader["Operator_Code"].ToString();
            entity.Operator_Name = reader["Operator_Name"].ToString();
            entity.Shop_Code = reader["Shop_Code"].ToString();
            entity.Shop_Name = reader["Shop_Name"].ToString();
            entity.PayType_Code = reader["PayType_Code"].ToString();
            entity.PayType_Name = reader["PayType_Name"].ToString();
            if (reader["Pay_Amount"] != DBNull.Value) { entity.Pay_Amount = Convert.ToDecimal(reader["Pay_Amount"]); }
            entity.Charge_Type = reader["Charge_Type"].ToString();
            if (reader["Donate_Amount"] != DBNull.Value) { entity.Donate_Amount = Convert.ToDecimal(reader["Donate_Amount"]); }
            if (reader["Charge_Amount"] != DBNull.Value) { entity.Charge_Amount = Convert.ToDecimal(reader["Charge_Amount"]); }
            if (reader["Account_Balance"] != DBNull.Value) { entity.Account_Balance = Convert.ToDecimal(reader["Account_Balance"]); }
            entity.Remark = reader["Remark"].ToString();
            entity.Bill_Status = reader["Bill_Status"].ToString();
            entity.Bill_Type = reader["Bill_Type"].ToString();
            entity.BCX_BizNo = reader["BCX_BizNo"].ToString();
            entity.CX_BizNo = reader["CX_BizNo"].ToString();
            entity.Settle_Account_Flag = reader["Settle_Account_Flag"].ToString();
        }

        private SqlParameter[] GetParameters(WalletChargeInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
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
                SQLHelper.MakeInParam("@Charge_Type", SqlDbType.VarChar, entity.Charge_Type),
                SQLHelper.MakeInParam("@Donate_Amount", SqlDbType.Decimal, entity.Donate_Amount),
                SQLHelper.MakeInParam("@Charge_Amount", SqlDbType.Decimal, entity.Charge_Amount),
                SQLHelper.MakeInParam("@Account_Balance", SqlDbType.Decimal, entity.Account_Balance),
                SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
                SQLHelper.MakeInParam("@Bill_Status", SqlDbType.VarChar, entity.Bill_Status),
                SQLHelper.MakeInParam("@Bill_Type", SqlDbType.VarChar, entity.Bill_Type),
                SQLHelper.MakeInParam("@BCX_BizNo", SqlDbType.VarChar, entity.BCX_BizNo),
                SQLHelper.MakeInParam("@CX_BizNo", SqlDbType.VarChar, entity.CX_BizNo),
                SQLHelper.MakeInParam("@Settle_Account_Flag", SqlDbType.VarChar, entity.Settle_Account_Flag)
            };
        }

        /// <summary>
        /// Returns a new single-parameter array on each call, because one SqlParameter cannot
        /// belong to two commands at once.
        /// </summary>
        private SqlParameter[] GetKeyParameter(int rID)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, rID)
            };
        }
    }
}
