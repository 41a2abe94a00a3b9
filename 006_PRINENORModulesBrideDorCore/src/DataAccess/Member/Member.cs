/*
 * Reads and updates member rows in Member_BasicInfo, with every table and procedure name built
 * from the configured Tb_Prefix. GetEntity loads one member by ID and maps the row through
 * FillEntity. The list, count and balance-sum queries all wrap the same member-plus-level-name
 * join as a derived table T, so a caller's filter text can name its columns directly once
 * CheckSqlFilter has checked how the filter starts. The UpdateTotal... methods each hand one fixed
 * UPDATE statement to the shared UpdateTotal, which runs it on the caller's transaction, so
 * committing or rolling back is the caller's job. Database failures are rethrown as a new
 * Exception whose message starts with CODE_PATH and the method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Member
{
    /// <summary>
    /// 会员基本信息(Member)
    /// </summary>
    public class Member : DAOBase
    {
        /// <summary>
        /// Combined with a method name for error messages, e.g. "DAL.Member.GetEntity(...):"
        /// followed by the caught exception's message.
        /// </summary>
        private const string CODE_PATH = "DAL.Member.";
        /// <summary>
        /// Read from DBConfig once, when the class is first used; the instance SQL strings below
        /// are built from it each time a Member object is created.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_GETENTITY
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Member_BasicInfo WHERE MemberID=@MemberID";
        #endregion
        /// <summary>
        /// When no row matches, the freshly constructed object is returned without FillEntity ever
        /// running, so callers get a non-null entity and must tell "not found" apart by its field
        /// values. Only the first row is read.
        /// </summary>
        public MemberBasicInfo GetEntity(string memberID)
        {
            MemberBasicInfo entity = new MemberBasicInfo();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };
                // Uses DBConfig.ConnectionString directly, while the paged, count and sum queries
                // use the ConnectionString member.
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);
                if (reader.Read())
                {
                    FillEntity(entity, reader);
                }
                reader.Close();
                return entity;
            }
            catch (System.Exception ex)
            {
                // Only ex.Message goes into the new exception; the caught exception is not
                // attached as InnerException.
                throw new Exception(CODE_PATH + "GetEntity(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE_TOTAL_xxx_AMOUNT
        private string SQL_UPDATE_TOTAL_CHARGE_AMOUNT = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_Charge_Amount=Total_Charge_Amount+@Amount WHERE MemberID=@MemberID";
        private string SQL_UPDATE_TOTAL_CONSUME_AMOUNT = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_Consume_Amount=Total_Consume_Amount+@Amount WHERE MemberID=@MemberID";
        private string SQL_UPDATE_TOTAL_POINTCARDCONSUME_AMOUNT = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_PointCardConsume_Amount=Total_PointCardConsume_Amount+@Amount WHERE MemberID=@MemberID";
        private string SQL_UPDATE_TOTAL_BEDONATED_AMOUNT = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_BeDonated_Amount=Total_BeDonated_Amount+@Amount WHERE MemberID=@MemberID";
        private string SQL_UPDATE_TOTAL_DONATEDCONSUME_AMOUNT = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_DonatedConsume_Amount=Total_DonatedConsume_Amount+@Amount WHERE MemberID=@MemberID";
        #endregion
        /// <summary>
        /// 累计充值金额加上 amount
        /// </summary>
        public bool UpdateTotalChargeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            return UpdateTotal(SQL_UPDATE_TOTAL_CHARGE_AMOUNT, memberID, amount, trans, "UpdateTotalChargeAmount");
        }

        /// <summary>
        /// 累计消费金额加上 amount
        /// </summary>
        public bool UpdateTotalConsumeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            return UpdateTotal(SQL_UPDATE_TOTAL_CONSUME_AMOUNT, memberID, amount, trans, "UpdateTotalConsumeAmount");
        }

        /// <summary>
        /// 累计划次卡消费金额加上 amount
        /// </summary>
        public bool UpdateTotalPointCardConsumeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            return UpdateTotal(SQL_UPDATE_TOTAL_POINTCARDCONSUME_AMOUNT, memberID, amount, trans, "UpdateTotalPointCardConsumeAmount");
        }

        /// <summary>
        /// 累计被赠送金额加上 amount
        /// </summary>
        public bool UpdateTotalBeDonatedAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            return UpdateTotal(SQL_UPDATE_TOTAL_BEDONATED_AMOUNT, memberID, amount, trans, "UpdateTotalBeDonatedAmount");
        }

        /// <summary>
        /// 累计赠送消费金额加上 amount
        /// </summary>
        public bool UpdateTotalDonatedConsumeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            return UpdateTotal(SQL_UPDATE_TOTAL_DONATEDCONSUME_AMOUNT, memberID, amount, trans, "UpdateTotalDonatedConsumeAmount");
        }

        #region SQL_UPDATE_TOTAL_POINTCARDCHARGE_AMOUNT
        private string SQL_UPDATE_TOTAL_POINTCARDCHARGE_AMOUNT = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_PointCardCharge_Amount=Total_PointCardCharge_Amount+@Amount WHERE MemberID=@MemberID";
        #endregion
        /// <summary>
        /// 累计计次卡购卡金额加上 amount
        /// </summary>
        public bool UpdateTotalPointCardChargeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            return UpdateTotal(SQL_UPDATE_TOTAL_POINTCARDCHARGE_AMOUNT, memberID, amount, trans, "UpdateTotalPointCardChargeAmount");
        }

        /// <summary>
        /// 会员列表（含会员级别名称 Level_Name）
        /// </summary>
        #region SQL_GET_MEMBERLIST
        private string SQL_GET_MEMBERLIST = "SELECT m.*,l.Level_Name FROM " + Tb_Prefix + "Member_BasicInfo m LEFT JOIN " + Tb_Prefix + "Member_Level_Dict l ON m.Level_Code=l.Level_Code";
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion

        /// <summary>
        /// The list and count queries put sqlFilter after their own " WHERE ", so a filter starting
        /// with WHERE or AND would give " WHERE WHERE ..." or " WHERE AND ...". The check
        /// upper-cases and trims first, so " where x=1" is rejected too, and null counts as empty
        /// and passes. Because it is a plain prefix test, it also rejects a condition whose first
        /// column name starts with those letters, e.g. "AndroidNo='1'".
        /// </summary>
        private void CheckSqlFilter(string sqlFilter)
        {
            string sqlFilter_ = (sqlFilter ?? string.Empty).ToUpper().Trim();
            if (sqlFilter_.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilter_.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
        }

        /// <summary>
        /// 取得所有符合条件的会员
        /// </summary>
        /// <param name="sqlFilter">Sql筛选(注意:不可以以"where"开头,也不可以以"and"开头)</param>
        /// <param name="orderBy">排序(注意:不可以以"order by"开头)</param>
        public DataTable GetMemberDataList(string sqlFilter, string orderBy)
        {
            // This call sits outside the try, so a rejected filter reaches the caller without the
            // CODE_PATH prefix.
            CheckSqlFilter(sqlFilter);
            // Wrapping the join lets sqlFilter and orderBy use Level_Name and the member columns
            // without the m./l. aliases, e.g. "Level_Name='Gold'" and "Create_Date DESC" give
            // ...AS T WHERE Level_Name='Gold' ORDER BY Create_Date DESC.
            string sql = "SELECT * FROM (" + SQL_GET_MEMBERLIST + ") AS T";
            // A whitespace-only filter passes CheckSqlFilter and is not empty here, so " WHERE "
            // is still appended.
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql += " WHERE " + sqlFilter;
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
                throw new Exception(CODE_PATH + "GetMemberDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 分页取得符合条件的会员
        /// </summary>
        public DataTable GetMemberDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // Null becomes an empty string before the check, and that empty string is what
            // @SqlFilter receives; orderBy is passed as given.
            sqlFilter = (sqlFilter ?? string.Empty);
            CheckSqlFilter(sqlFilter);
            // The join goes to the procedure in parentheses as @TableName, with MemberID as the
            // key column and currPage and pageSize unchanged.
            SqlParameter[] paramSearch = new SqlParameter[]
            {
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, "(" + SQL_GET_MEMBERLIST + ")"),
                SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "MemberID"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetMemberDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得符合条件的会员数量
        /// </summary>
        public int GetMemberDataListCnt(string sqlFilter)
        {
            try
            {
                // Here the check runs inside the try, so a rejected filter comes back with
                // "DAL.Member.GetMemberDataListCnt(...):" in front of its message. The filter
                // rules match GetMemberDataList, so the same sqlFilter counts the same rows the
                // list returns.
                CheckSqlFilter(sqlFilter);
                string sql = "SELECT COUNT(*) FROM (" + SQL_GET_MEMBERLIST + ") AS T";
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sql += " WHERE " + sqlFilter;
                }
                // COUNT(*) yields one value, which is 0 when nothing matches.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetMemberDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得符合条件的会员账户余额合计
        /// </summary>
        public decimal GetTotalAccountBalance(string sqlFilter)
        {
            try
            {
                CheckSqlFilter(sqlFilter);
                string sql = "SELECT SUM(Account_Balance) FROM (" + SQL_GET_MEMBERLIST + ") AS T";
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sql += " WHERE " + sqlFilter;
                }
                object total = SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql);
                // SUM over no rows gives NULL, which arrives as DBNull.Value, so a filter matching
                // no member returns 0.0M instead of making Convert.ToDecimal throw.
                return (total == null || total == DBNull.Value) ? 0.0M : Convert.ToDecimal(total);
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetTotalAccountBalance(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Returns true when at least one row changed and false when no member has that ID; method
        /// only names the caller in the error message.
        /// </summary>
        private bool UpdateTotal(string sql, string memberID, decimal amount, SqlTransaction trans, string method)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal, amount),
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };
                // Nothing here commits, so the change stays pending until the caller commits or
                // rolls back trans.
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, sql, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + method + "(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Copies a row by column name, so the SELECT must return every column read here. Text
        /// columns go through ToString, which turns DBNull into an empty string. Date columns are
        /// checked for DBNull and left unset when NULL, but decimal and integer columns are
        /// converted directly, so a NULL in any of them makes Convert throw, which GetEntity
        /// rethrows wrapped.
        /// </summary>
        private void FillEntity(MemberBasicInfo entity, IDataRecord reader)
        {
            entity.MemberID = reader["MemberID"].ToString();
            entity.MemberName = reader["Member_Name"].ToString();
            entity.Sex = reader["Sex"].ToString();
            if (reader["BirthDate"] != DBNull.Value) { entity.BirthDate = Convert.ToDateTime(reader["BirthDate"]); }
            entity.IDCardNo = reader["IDCardNo"].ToString();
            entity.Photo = reader["Photo"].ToString();
            entity.MobileNo = reader["MobileNo"].ToString();
            entity.WeixinNo = reader["WeixinNo"].ToString();
            entity.Email = reader["Email"].ToString();
            entity.Contact_Address = reader["Contact_Address"].ToString();
            entity.Postal_Code = reader["Postal_Code"].ToString();
            entity.Level_Code = reader["Level_Code"].ToString();
            entity.CardNo = reader["CardNo"].ToString();
            entity.Password = reader["Password"].ToString();
            entity.Account_Balance = Convert.ToDecimal(reader["Account_Balance"]);
            entity.Account_Points = Convert.ToInt32(reader["Account_Points"]);
            entity.Introducer_ID = reader["Introducer_ID"].ToString();
            entity.Introducer_Name = reader["Introducer_Name"].ToString();
            if (reader["Create_Date"] != DBNull.Value) { entity.Create_Date = Convert.ToDateTime(reader["Create_Date"]); }
            if (reader["Operate_Date"] != DBNull.Value) { entity.Operate_Date = Convert.ToDateTime(reader["Operate_Date"]); }
            entity.Operator_Code = reader["Operator_Code"].ToString();
            entity.Operator_Name = reader["Operator_Name"].ToString();
            entity.Salesman_Code = reader["Salesman_Code"].ToString();
            entity.Salesman_Name = reader["Salesman_Name"].ToString();
            entity.Shop_Code = reader["Shop_Code"].ToString();
            entity.Shop_Name = reader["Shop_Name"].ToString();
            if (reader["Last_Charge_Date"] != DBNull.Value) { entity.Last_Charge_Date = Convert.ToDateTime(reader["Last_Charge_Date"]); }
            if (reader["Last_Consume_Date"] != DBNull.Value) { entity.Last_Consume_Date = Convert.ToDateTime(reader["Last_Consume_Date"]); }
            entity.Last_Cosume_ShopID = reader["Last_Cosume_ShopID"].ToString();
            entity.Remark = reader["Remark"].ToString();
            entity.AccountBalance_Verification_Code = reader["AccountBalance_Verification_Code"].ToString();
            entity.AccountPoints_Verification_Code = reader["AccountPoints_Verification_Code"].ToString();
            entity.Status = reader["Status"].ToString();
            entity.Total_Charge_Amount = Convert.ToDecimal(reader["Total_Charge_Amount"]);
            entity.Total_Withdraw_Amount = Convert.ToDecimal(reader["Total_Withdraw_Amount"]);
            entity.Total_Consume_Amount = Convert.ToDecimal(reader["Total_Consume_Amount"]);
            entity.Total_PointCardCharge_Amount = Convert.ToDecimal(reader["Total_PointCardCharge_Amount"]);
            entity.Total_PointCardConsume_Amount = Convert.ToDecimal(reader["Total_PointCardConsume_Amount"]);
            entity.Total_BeDonated_Amount = Convert.ToDecimal(reader["Total_BeDonated_Amount"]);
            entity.Total_DonatedConsume_Amount = Convert.ToDecimal(reader["Total_DonatedConsume_Amount"]);
        }
    }
}
