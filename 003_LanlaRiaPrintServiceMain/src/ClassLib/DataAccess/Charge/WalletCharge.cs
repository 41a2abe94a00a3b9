/*
 * Reads and writes rows of the prefixed Member_WalletCharges table as WalletChargeInfo objects
 * through SQLHelper. Insert and the update methods run on a SqlTransaction the caller supplies, so
 * the caller commits or rolls back. Insert hands back the new RID through chargeID, and the update
 * methods take that key. Reads pass a connection string rather than a transaction, and single-row
 * reads are mapped by FillEntity. List, count and total queries accept a condition fragment with
 * no leading WHERE or AND and splice it into the statement text. The instance field parms is
 * shared: writes overwrite it, and the unpaged GetDataList passes it along.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LanlaRia.PrintService.Main.ClassLib.Config;
using LanlaRia.PrintService.Main.ClassLib.Model.Charge;

namespace LanlaRia.PrintService.Main.ClassLib.DataAccess.Charge
{
    /// <summary>
    /// WalletCharge数据类。
    /// 实现了WalletCharge基本操作，以及一些扩展操作。（增加、更新、查询）
    /// </summary>
    public class WalletCharge : DAOBase
    {
        //================================
        // 预先定义变量
        //================================
        private static string Tb_Prefix = DBConfig.Tb_Prefix;
        /// <summary>
        /// Holds the array built by the most recent Insert, UpdateBizNo, UpdateBillStatus or
        /// UpdateCXBizNo call on this instance, each of which replaces it. The two-argument
        /// GetDataList passes it to SQLHelper unchanged.
        /// </summary>
        private SqlParameter[] parms;
        /// <summary>
        /// RID is not in the column list. The SELECT SCOPE_IDENTITY() batched after the INSERT
        /// returns the identity value this statement created, in the same round trip, and that is
        /// how Insert learns the new key. Every SQL string here is formatted once per instance from
        /// Tb_Prefix, which is read from DBConfig when the type is first used.
        /// </summary>
        private string SQL_INSERT = string.Format("INSERT INTO {0}Member_WalletCharges(CardNo,MemberID,Name,Sex,MobileNo,BizNo,Charge_Date,Operator_Code,Operator_Name,Shop_Code,Shop_Name,PayType_Code,PayType_Name,Pay_Amount,Charge_Type,Donate_Amount,Charge_Amount,Account_Balance,Remark,Bill_Status,Bill_Type,BCX_BizNo,CX_BizNo,Settle_Account_Flag)VALUES(@CardNo,@MemberID,@Name,@Sex,@MobileNo,@BizNo,@Charge_Date,@Operator_Code,@Operator_Name,@Shop_Code,@Shop_Name,@PayType_Code,@PayType_Name,@Pay_Amount,@Charge_Type,@Donate_Amount,@Charge_Amount,@Account_Balance,@Remark,@Bill_Status,@Bill_Type,@BCX_BizNo,@CX_BizNo,@Settle_Account_Flag);SELECT SCOPE_IDENTITY() AS ID", Tb_Prefix);
        /// <summary>
        /// The UPDATE statements match on RID alone, so they affect zero rows when no row carries
        /// that RID.
        /// </summary>
        private string SQL_UPDATE_BIZNO = string.Format("UPDATE {0}Member_WalletCharges SET BizNo=@BizNo WHERE RID=@RID", Tb_Prefix);
        private string SQL_UPDATE_BILLSTATUS = string.Format("UPDATE {0}Member_WalletCharges SET Bill_Status=@Bill_Status WHERE RID=@RID", Tb_Prefix);
        private string SQL_UPDATE_CXBIZNO = string.Format("UPDATE {0}Member_WalletCharges SET CX_BizNo=@CX_BizNo WHERE RID=@RID", Tb_Prefix);
        private string SQL_GETENTITY = string.Format("SELECT * FROM {0}Member_WalletCharges WHERE RID=@RID", Tb_Prefix);
        private string SQL_GETENTITY_BY_BIZNO = string.Format("SELECT * FROM {0}Member_WalletCharges WHERE BizNo=@BizNo", Tb_Prefix);
        private string SQL_EXISTS_BY_ID = string.Format("SELECT * FROM {0}Member_WalletCharges WHERE RID=@RID", Tb_Prefix);
        private string SQL_EXISTS_BY_NAME = string.Format("SELECT * FROM {0}Member_WalletCharges WHERE Name=@Name", Tb_Prefix);
        /// <summary>
        /// Base statement for the unpaged list; GetDataList appends " WHERE 1=1 AND &lt;filter&gt;"
        /// and " ORDER BY &lt;orderBy&gt;" to it.
        /// </summary>
        private string SQL_GETLIST = string.Format("SELECT * FROM {0}Member_WalletCharges", Tb_Prefix);
        private string SQL_GETLIST_CNT = string.Format("SELECT COUNT(*) FROM {0}Member_WalletCharges", Tb_Prefix);
        /// <summary>
        /// SUM over zero matching rows still yields one row, with both columns NULL, which
        /// GetTotalCharges handles by keeping its zero defaults.
        /// </summary>
        private string SQL_GET_TOTALCHARGES = string.Format("SELECT SUM(Pay_Amount) as TotalCharges,Sum(Donate_Amount) as TotalDonate FROM {0}Member_WalletCharges", Tb_Prefix);
        /// <summary>
        /// Stored procedure name, prefixed like the tables, which the paged GetDataList calls with
        /// the table name, filter, key column, order and page values.
        /// </summary>
        private string PRO_GETLIST = string.Format("{0}Pager201301", Tb_Prefix);
        private string SQL_CXBILL = string.Format("UPDATE {0}Member_WalletCharges SET  WHERE RID=@RID", Tb_Prefix);

        //================================
        // 定义常量
        //================================
        //当前类路径
        private const string CODE_PATH = "DAL.WalletCharge.";

        /// <summary>
        /// 添数据.
        /// </summary>
        /// <param name="entity">实体</param>
        /// <param name="trans">事务</param>
        /// <param name="chargeID">新增的流水编号</param>
        /// <returns>成功返回True</returns>
        public bool Insert(WalletChargeInfo entity, SqlTransaction trans, out int chargeID)
        {
            // Set before the try so that callers see 0 whenever no positive identity comes back.
            chargeID = 0;
            try
            {
                parms = GetParameters(entity);
                // ExecuteScalar returns the first column of the first row, which here is the ID
                // from the batched SELECT SCOPE_IDENTITY(). The command runs inside the caller's
                // transaction.
                object obj = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, parms);
                // SCOPE_IDENTITY() comes back as a numeric value, so it is converted rather than
                // cast. Only a positive value is taken; for example, 1057 sets chargeID to 1057.
                if (obj != null && Convert.ToInt32(obj) > 0)
                {
                    chargeID = int.Parse(obj.ToString());
                }
                // True is returned whenever no exception occurred, even if chargeID stayed 0, so a
                // caller that needs the key has to test chargeID itself.
                return true;
            }
            catch (Exception exp)
            {
                // Only the message text goes into the new exception. The original is not attached
                // as an inner exception, so its type and stack trace do not reach the caller.
                throw new Exception("DAL.WalletCharge.WalletCharge.Insert(...):" + exp.Message);
            }
        }
        /// <summary>
        /// 更新单据号
        /// </summary>
        /// <param name="bizNo">单据号</param>
        /// <param name="chargeID">流水编号</param>
        /// <returns>有更新记录返回True，否则返回False</returns>
        public bool UpdateBizNo(string bizNo, int chargeID, SqlTransaction trans)
        {
            int returnValue = 0;
            try
            {
                // A fresh two-item array replaces the shared parms field before the update runs.
                parms = new SqlParameter[2];
                parms[0] = SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, bizNo);
                parms[1] = SQLHelper.MakeInParam("@RID", SqlDbType.Int, chargeID);
                // ExecuteNonQuery returns the affected row count inside the caller's transaction,
                // so false means no row had RID equal to chargeID.
                returnValue = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_BIZNO, parms);
                return (returnValue > 0);
            }
            catch (Exception exp)
            {
                throw new Exception("DAL.WalletCharge.WalletCharge.UpdateBizNo(...):" + exp.Message);
            }
        }
        /// <summary>
        /// 取单条数据.
        /// </summary>
        /// <param name="RID">关键字</param>
        /// <returns>实体</returns>
        public WalletChargeInfo GetEntity(int RID)
        {
            // The entity is created before the query, so an RID with no row yields a default
            // WalletChargeInfo rather than null.
            WalletChargeInfo entity = new WalletChargeInfo();
            try
            {
                SqlParameter[] _parms = GetKeyParameter(RID);
                // The reader is built from DBConfig.ConnectionString and takes no part in any
                // caller's transaction.
                using (SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, _parms))
                {
                    // Only the first row is mapped, and a lookup on the key RID returns one row at
                    // most.
                    if (dr.Read())
                    {
                        FillEntity(entity, dr);
                    }
                    dr.Close();
                }
                return entity;
            }
            catch (Exception exp)
            {
                throw new Exception("DAL.WalletCharge.WalletCharge.GetEntity(...):" + exp.Message);
            }
        }
        /// <summary>
        /// 取单条数据.
        /// </summary>
        /// <param name="bizNo">单据号</param>
        /// <returns>实体</returns>
        public WalletChargeInfo GetEntityByBizNo(string bizNo)
        {
            WalletChargeInfo entity = new WalletChargeInfo();
            try
            {
                SqlParameter[] _parms = new SqlParameter[] { SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, bizNo) };
                using (SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_BY_BIZNO, _parms))
                {
                    // BizNo is not the key in this statement. If several rows share a number, only
                    // the first one returned is mapped, and with no ORDER BY the database does not
                    // fix which row comes first.
                    if (dr.Read())
                    {
                        FillEntity(entity, dr);
                    }
                    dr.Close();
                }
                return entity;
            }
            catch (Exception exp)
            {
                throw new Exception("DAL.WalletCharge.WalletCharge.GetEntityByBizNo(...):" + exp.Message);
            }
        }
        /// <summary>
        /// 填充实体
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <param name="dr">SqlDataReader对象</param>
        private void FillEntity(WalletChargeInfo entity, SqlDataReader dr)
        {
            // Convert.ToInt32, ToDateTime and ToDecimal throw InvalidCastException on DBNull, so a
            // NULL in RID, Charge_Date or any amount column makes the whole read fail. String
            // columns instead turn NULL into an empty string through DBNull.ToString().
            entity.RID = Convert.ToInt32(dr["RID"]);
            entity.CardNo = dr["CardNo"].ToString();
            entity.MemberID = dr["MemberID"].ToString();
            entity.Name = dr["Name"].ToString();
            entity.Sex = dr["Sex"].ToString();
            entity.MobileNo = dr["MobileNo"].ToString();
            entity.BizNo = dr["BizNo"].ToString();
            entity.Charge_Date = Convert.ToDateTime(dr["Charge_Date"]);
            entity.Operator_Code = dr["Operator_Code"].ToString();
            entity.Operator_Name = dr["Operator_Name"].ToString();
            entity.Shop_Code = dr["Shop_Code"].ToString();
            entity.Shop_Name = dr["Shop_Name"].ToString();
            entity.PayType_Code = dr["PayType_Code"].ToString();
            entity.PayType_Name = dr["PayType_Name"].ToString();
            entity.Pay_Amount = Convert.ToDecimal(dr["Pay_Amount"]);
            entity.Charge_Type = dr["Charge_Type"].ToString();
            entity.Donate_Amount = Convert.ToDecimal(dr["Donate_Amount"]);
            entity.Charge_Amount = Convert.ToDecimal(dr["Charge_Amount"]);
            entity.Account_Balance = Convert.ToDecimal(dr["Account_Balance"]);
            entity.Remark = dr["Remark"].ToString();
            entity.Bill_Status = dr["Bill_Status"].ToString();
            entity.Bill_Type = dr["Bill_Type"].ToString();
            entity.BCX_BizNo = dr["BCX_BizNo"].ToString();
            entity.CX_BizNo = dr["CX_BizNo"].ToString();
            entity.Settle_Account_Flag = dr["Settle_Account_Flag"].ToString();
        }
        /// <summary>
        /// 获得数据列表(DataTable).
        /// </summary>
        /// <param name="sqlFilter">SQL条件</param>
        /// <param name="orderBy">排序</param>
        /// <returns>实体列表</returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            //check sqlFilter param
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            // The prefix test runs on an upper-cased, trimmed copy, so "  where
            // Bill_Status='Normal'" and "And RID>5" are both rejected. The original text is what
            // gets spliced into the statement.
            string sqlFilterUpper = sqlFilter.ToUpper().Trim();
            if (sqlFilterUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            //make sqlString
            string sqlString = SQL_GETLIST;
            // A null or empty filter adds no WHERE at all. The filter "Bill_Status='Normal'" with
            // orderBy "RID DESC" gives "SELECT * FROM <prefix>Member_WalletCharges WHERE 1=1 AND
            // Bill_Status='Normal' ORDER BY RID DESC".
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sqlString += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sqlString += " ORDER BY " + orderBy;
            }
            //exec sqlString
            try
            {
                // The statement yields a single result set, so Tables[0] is the whole list. The
                // filter checks above run outside this try, so their exceptions reach the caller
                // without the method-path prefix.
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sqlString, parms);
                return ds.Tables[0];
            }
            catch (Exception exp)
            {
                throw new Exception("DAL.WalletCharge.WalletCharge.GetDataList(...):" + exp.Message);
            }

        }

        /// <summary>
        /// 获得数据列表(DataTable).
        /// </summary>
        /// <param name="currPage">当前页</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="sqlFilter">SQL条件</param>
        /// <param name="orderBy">排序</param>
        /// <returns>实体列表</returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            //check sqlFilter param
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            // Uses the same prefix check as the unpaged overload, and the filter text is handed to
            // the procedure in @SqlFilter exactly as given.
            string sqlFilterUpper = sqlFilter.ToUpper().Trim();
            if (sqlFilterUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            //exec sqlString
            SqlParameter[] _parms = new SqlParameter[]
                   {
                       SQLHelper.MakeInParam("@TableName" ,SqlDbType.VarChar,Tb_Prefix+"Member_WalletCharges"),
                       SQLHelper.MakeInParam("@SqlFilter" ,SqlDbType.VarChar,sqlFilter),
                       SQLHelper.MakeInParam("@KeyFieldName" ,SqlDbType.VarChar,"RID"),
                       SQLHelper.MakeInParam("@OrderBy" ,SqlDbType.VarChar,orderBy),
                       SQLHelper.MakeInParam("@PageIndex" ,SqlDbType.Int,currPage),
                       SQLHelper.MakeInParam("@PageSize" ,SqlDbType.Int,pageSize)
                   };

            // Unlike the unpaged overload, this uses the ConnectionString member from DAOBase
            // rather than DBConfig.ConnectionString. It also builds its own local parameter array
            // and leaves the shared parms field alone.
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, _parms);
                // Only the first result set the procedure returns is handed back.
                return ds.Tables[0];
            }
            catch (Exception exp)
            {
                throw new Exception("DAL.WalletCharge.WalletCharge.GetDataList(...):" + exp.Message);
            }

        }
        /// <summary>
        /// 取列表得数据条数
        /// </summary>
        /// <param name="sqlFilter">SQL条件</param>
        /// <returns>数据条数</returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                //check sqlFilter param
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                // Here the check sits inside the try, so a rejected filter surfaces as an
                // exception whose message starts with the GetDataListCnt path.
                string sqlFilterUpper = sqlFilter.ToUpper().Trim();
                if (sqlFilterUpper.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterUpper.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // A plain "WHERE " is prefixed here, not "WHERE 1=1 AND". So
                    // "Bill_Status='Normal'" gives "SELECT COUNT(*) FROM
                    // <prefix>Member_WalletCharges WHERE Bill_Status='Normal'", while an empty
                    // filter counts every row.
                    sqlFilter = "WHERE " + sqlFilter;
                }
                //make sqlString
                string sqlString = SQL_GETLIST_CNT + " " + sqlFilter;
                // SQL Server's COUNT(*) returns int, so the boxed result unboxes directly with
                // this cast.
                return (int)SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sqlString);
            }
            catch (Exception exp)
            {
                throw new Exception("DAL.WalletCharge.WalletCharge.GetDataListCnt(...):" + exp.Message);
            }
        }
        /// <summary>
        /// 取充值单实收金额合计,充值赠送合计
        /// </summary>
        /// <param name="sqlFilter">SQL条件</param>
        /// <param name="totalCharges">实收金额合计</param>
        /// <param name="totalDonate">充值赠送合计</param>
        public void GetTotalCharges(string sqlFilter, out decimal totalCharges, out decimal totalDonate)
        {
            // Both totals start at zero, so they stay zero when the query yields NULL sums.
            totalCharges = 0.0M;
            totalDonate = 0.0M;
            try
            {
                //check sqlFilter param
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string sqlFilterUpper = sqlFilter.ToUpper().Trim();
                if (sqlFilterUpper.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterUpper.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }
                // Builds the condition the same way as GetDataListCnt: "WHERE " plus the raw
                // fragment, or nothing when the filter is empty.
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }
                //make sqlString
                string sqlString = SQL_GET_TOTALCHARGES + " " + sqlFilter;
                using (SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, sqlString))
                {
                    // With no matching rows, SUM still yields one row of NULLs, which the DBNull
                    // tests below skip. For example, a filter that matches nothing leaves
                    // totalCharges and totalDonate at 0.
                    if (dr.Read())
                    {
                        if (dr["TotalCharges"] != null && dr["TotalCharges"] != DBNull.Value)
                            totalCharges = Convert.ToDecimal(dr["TotalCharges"]);
                        if (dr["TotalDonate"] != null && dr["TotalDonate"] != DBNull.Value)
                            totalDonate = Convert.ToDecimal(dr["TotalDonate"]);
                    }
                    dr.Close();
                }
            }
            catch (Exception exp)
            {
                throw new Exception("DAL.WalletCharge.WalletCharge.GetTotalCharges(...):" + exp.Message);
            }
        }

        /// <summary>
        /// 取的参数值对象列表
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>参数值对象列表</returns>
        private SqlParameter[] GetParameters(WalletChargeInfo entity)
        {
            // Builds one input parameter per entity property, typed VarChar, DateTime, Decimal or
            // Int to match it. The names are those used by SQL_INSERT, plus @RID.
            SqlParameter[] _parms = new SqlParameter[]
			{
				SQLHelper.MakeInParam("@CardNo" ,SqlDbType.VarChar,entity.CardNo),
				SQLHelper.MakeInParam("@MemberID" ,SqlDbType.VarChar,entity.MemberID),
				SQLHelper.MakeInParam("@Name" ,SqlDbType.VarChar,entity.Name),
				SQLHelper.MakeInParam("@Sex" ,SqlDbType.VarChar,entity.Sex),
				SQLHelper.MakeInParam("@MobileNo" ,SqlDbType.VarChar,entity.MobileNo),
				SQLHelper.MakeInParam("@BizNo" ,SqlDbType.VarChar,entity.BizNo),
				SQLHelper.MakeInParam("@Charge_Date" ,SqlDbType.DateTime,entity.Charge_Date),
				SQLHelper.MakeInParam("@Operator_Code" ,SqlDbType.VarChar,entity.Operator_Code),
				SQLHelper.MakeInParam("@Operator_Name" ,SqlDbType.VarChar,entity.Operator_Name),
				SQLHelper.MakeInParam("@Shop_Code" ,SqlDbType.VarChar,entity.Shop_Code),
				SQLHelper.MakeInParam("@Shop_Name" ,SqlDbType.VarChar,entity.Shop_Name),
				SQLHelper.MakeInParam("@PayType_Code" ,SqlDbType.VarChar,entity.PayType_Code),
				SQLHelper.MakeInParam("@PayType_Name" ,SqlDbType.VarChar,entity.PayType_Name),
				SQLHelper.MakeInParam("@Pay_Amount" ,SqlDbType.Decimal,entity.Pay_Amount),
				SQLHelper.MakeInParam("@Charge_Type" ,SqlDbType.VarChar,entity.Charge_Type),
				SQLHelper.MakeInParam("@Donate_Amount" ,SqlDbType.Decimal,entity.Donate_Amount),
				SQLHelper.MakeInParam("@Charge_Amount" ,SqlDbType.Decimal,entity.Charge_Amount),
				SQLHelper.MakeInParam("@Account_Balance" ,SqlDbType.Decimal,entity.Account_Balance),
				SQLHelper.MakeInParam("@Remark" ,SqlDbType.VarChar,entity.Remark),
				SQLHelper.MakeInParam("@Bill_Status" ,SqlDbType.VarChar,entity.Bill_Status),
				SQLHelper.MakeInParam("@Bill_Type" ,SqlDbType.VarChar,entity.Bill_Type),
				SQLHelper.MakeInParam("@BCX_BizNo" ,SqlDbType.VarChar,entity.BCX_BizNo),
				SQLHelper.MakeInParam("@CX_BizNo" ,SqlDbType.VarChar,entity.CX_BizNo),
				SQLHelper.MakeInParam("@Settle_Account_Flag" ,SqlDbType.VarChar,entity.Settle_Account_Flag),
				SQLHelper.MakeInParam("@RID" ,SqlDbType.Int,entity.RID)
			};
            return _parms;
        }
        /// <summary>
        /// 取的主KEY的参数值对象列表
        /// </summary>
        /// <param name="RID">关键字</param>
        /// <returns>主KEY的参数值对象列表</returns>
        private SqlParameter[] GetKeyParameter(int RID)
        {
            // Wraps the key as the single @RID parameter that SQL_GETENTITY expects.
            SqlParameter[] _parms = new SqlParameter[]
			{
				SQLHelper.MakeInParam("@RID" ,SqlDbType.Int,RID )
			};
            return _parms;
        }

        /// <summary>
        /// 更新充值状态
        /// </summary>
        /// <param name="key">关键字</param>
        /// <param name="billStatus">充值状态 Normal/Waitting/Unknown/Refund</param>
        /// <returns>有更新记录返回True，否则返回False</returns>
        public bool UpdateBillStatus(int key, string billStatus, SqlTransaction trans)
        {

            int returnValue = 0;
            try
            {
                // The array order differs from UpdateBizNo, but SqlParameter values bind to the
                // statement by name, so the order of @RID and @Bill_Status does not matter.
                parms = new SqlParameter[2];
                parms[0] = SQLHelper.MakeInParam("@RID", SqlDbType.Int, key);
                parms[1] = SQLHelper.MakeInParam("@Bill_Status", SqlDbType.VarChar, billStatus);
                // billStatus is written as given, with no check against the values in the summary.
                // This runs in the caller's transaction and returns false when no row has RID
                // equal to key.
                returnValue = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_BILLSTATUS, parms);
                return (returnValue > 0);
            }
            catch (Exception exp)
            {
                throw new Exception("DAL.WalletCharge.WalletCharge.UpdateBillStatus(...):" + exp.Message);
            }
        }
        /// <summary>
        /// 更新充值撤销单
        /// </summary>
        /// <param name="key">关键字</param>
        /// <param name="cxBizNo">撤销单号</param>
        /// <returns>有更新记录返回True，否则返回False</returns>
        public bool UpdateCXBizNo(int key, string cxBizNo, SqlTransaction trans)
        {

            int returnValue = 0;
            try
            {
                parms = new SqlParameter[2];
                parms[0] = SQLHelper.MakeInParam("@RID", SqlDbType.Int, key);
                parms[1] = SQLHelper.MakeInParam("@CX_BizNo", SqlDbType.VarChar, cxBizNo);
                // Changes only CX_BizNo on the row with RID equal to key. Bill_Status is left as
                // it is and is set separately through UpdateBillStatus.
                returnValue = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_CXBIZNO, parms);
                return (returnValue > 0);
            }
            catch (Exception exp)
            {
                throw new Exception("DAL.WalletCharge.WalletCharge.UpdateCXBizNo(...):" + exp.Message);
            }
        }
    }
}
