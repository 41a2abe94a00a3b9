/*
 * Reads and writes rows of the prefixed Order_Changes table through the SQLHelper helpers, mapping
 * columns to and from Model.MainBiz.OrderChangeInfo. Every statement is a SQL string built once
 * per instance from the static Tb_Prefix, and values go in as named parameters built by
 * GetParameters, GetKeyParameter or inline arrays. Insert, DeleteByOrderNo, CheckOrderChanges and
 * CancelOrderChanges run on the caller's SqlTransaction, so the caller commits or rolls back. The
 * other methods open their own connection from a connection string. Insert, Update,
 * CheckOrderChanges and CancelOrderChanges store their array in the shared parms field, and the
 * unpaged GetDataList passes that same field to its query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz
{
    /// <summary>
    /// 订单变更信息表
    /// </summary>
    public class OrderChange : DAOBase
    {
        /// <summary>
        /// Prefix for the message of every rethrown exception, so Insert failing gives
        /// "DAL.OrderChange.OrderChange.Insert(...):" followed by the original message; only the
        /// message text is carried over, not the original exception object.
        /// </summary>
        private const string CODE_PATH = "DAL.OrderChange.";

        /// <summary>
        /// Instance-wide parameter array, overwritten by each call that assigns it and read by the
        /// unpaged GetDataList.
        /// </summary>
        private SqlParameter[] parms;

        /// <summary>
        /// 添加
        /// </summary>
        public bool Insert(Model.MainBiz.OrderChangeInfo entity, SqlTransaction trans, out int masterID)
        {
            // masterID must be set before any exit, and stays 0 when the scalar is null or not
            // positive.
            masterID = 0;
            try
            {
                parms = GetParameters(entity);
                // SQL_INSERT ends with SELECT SCOPE_IDENTITY(), so the scalar is the new row's
                // identity value; RID is in the parameter list but the INSERT does not reference
                // it.
                object objRs = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, parms);
                if (objRs != null)
                {
                    // Convert.ToInt32 accepts the numeric type SCOPE_IDENTITY returns, and only a
                    // positive id is copied out, e.g. a scalar of 57 sets masterID to 57.
                    if (Convert.ToInt32(objRs) > 0)
                    {
                        masterID = int.Parse(objRs.ToString());
                    }
                }
                // Returns true whenever no exception occurred, even if masterID stayed 0, so
                // callers check masterID to know the id.
                return true;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.Insert(...):" + err.Message);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public bool Delete(int rID)
        {
            try
            {
                // Removes the single row keyed by RID outside any transaction; true only when at
                // least one row was deleted.
                SqlParameter[] parms = GetKeyParameter(rID);
                int rowCount = SQLHelper.ExecuteNonQuery(Config.DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, parms);
                return (rowCount > 0) ? true : false;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.Delete(...):" + err.Message);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public bool DeleteByOrderNo(string orderNo, SqlTransaction trans)
        {
            try
            {
                // Removes every change row for the order number inside the caller's transaction.
                SqlParameter[] parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo),
                };
                SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_BY_ORDERNO, parms);
                // Returns true even when no row matched, since the affected-row count is not read.
                return true;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.DeleteByOrderNo(...):" + err.Message);
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        public bool Update(Model.MainBiz.OrderChangeInfo entity)
        {
            try
            {
                // The full entity parameter set is built, but SQL_UPDATE writes only Order_No,
                // Table_No, Shop_Code, Shop_Name, Change_Date and Print_Count for the row whose
                // RID matches; the other parameters are sent but not referenced.
                parms = GetParameters(entity);

                int rowCount = SQLHelper.ExecuteNonQuery(Config.DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                // False means no row had the entity's RID.
                return (rowCount > 0) ? true : false;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.Update(...):" + err.Message);
            }
        }

        /// <summary>
        /// 更新打印次数
        /// </summary>
        public bool UpdatePrintCount(int RID)
        {
            try
            {
                SqlParameter[] parms = GetKeyParameter(RID);
                // Increments Print_Count by one in SQL, so concurrent calls each add one without a
                // read-modify-write in code.
                int rowCount = SQLHelper.ExecuteNonQuery(Config.DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_PRINTCOUNT, parms);
                return (rowCount > 0) ? true : false;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.UpdatePrintCount(...):" + err.Message);
            }
        }

        public bool ExistsByID(int rID)
        {
            bool ret = false;
            try
            {
                SqlParameter[] parms = GetKeyParameter(rID);

                // Any returned row counts as existing, so the first Read decides the result.
                SqlDataReader rdr = SQLHelper.ExecuteReader(Config.DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parms);

                if (rdr.Read())
                {
                    ret = true;
                }

                rdr.Close();

                return ret;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.ExistsByID(...):" + err.Message);
            }
        }

        /// <summary>
        /// 名称是否已存在。
        /// </summary>
        public bool ExistsByName(string shop_Name)
        {
            bool ret = false;
            try
            {
                SqlParameter[] parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,shop_Name),
				};

                // Matches on Shop_Name only, using an exact equality comparison in SQL.
                SqlDataReader rdr = SQLHelper.ExecuteReader(Config.DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms);

                if (rdr.Read())
                {
                    ret = true;
                }

                rdr.Close();

                return ret;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.ExistsByName(...):" + err.Message);
            }
        }

        /// <summary>
        /// 获取
        /// </summary>
        public Model.MainBiz.OrderChangeInfo GetEntity(int rID)
        {

            // The entity is created before the query, so a missing RID yields an entity with
            // default property values instead of null.
            Model.MainBiz.OrderChangeInfo entity = new Model.MainBiz.OrderChangeInfo();
            try
            {
                SqlParameter[] parms = GetKeyParameter(rID);

                SqlDataReader rdr = SQLHelper.ExecuteReader(Config.DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);

                // Only the first row is mapped; RID is the key, so at most one is expected.
                if (rdr.Read())
                {
                    entity.RID = Convert.ToInt32(rdr["RID"]);
                    entity.Order_No = rdr["Order_No"].ToString();
                    entity.Order_SequenceNo = rdr["Order_SequenceNo"].ToString();
                    entity.Table_No = rdr["Table_No"].ToString();
                    entity.Shop_Code = rdr["Shop_Code"].ToString();
                    entity.Shop_Name = rdr["Shop_Name"].ToString();
                    // Convert.ToDateTime and Convert.ToInt32 throw on DBNull, so a row with a null
                    // Change_Date, Print_Count or Check_Date ends in the wrapped exception below.
                    entity.Change_Date = Convert.ToDateTime(rdr["Change_Date"]);
                    entity.Print_Count = Convert.ToInt32(rdr["Print_Count"]);
                    entity.Biz_Status = rdr["Biz_Status"].ToString();
                    entity.Check_Date = Convert.ToDateTime(rdr["Check_Date"]);
                    entity.Check_Operator_Code = rdr["Check_Operator_Code"].ToString();
                    entity.Check_Operator_Name = rdr["Check_Operator_Name"].ToString();
                    entity.Device_Type = rdr["Device_Type"].ToString();
                }

                rdr.Close();

                return entity;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetEntity(...):" + err.Message);
            }
        }


        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // A null filter is treated as empty, which means no WHERE clause.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sqlFilterToUpper = sqlFilter.ToUpper().Trim();

            // The filter must be a bare condition because the method adds "WHERE 1=1 AND" itself;
            // the trimmed, upper-cased check rejects inputs like " where Shop_Code='01'". These
            // exceptions are thrown outside the try, so they carry no CODE_PATH prefix.
            if (sqlFilterToUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (sqlFilterToUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            string strSQL = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // Example: filter "Shop_Code='01'" and orderBy "RID DESC" give SELECT * FROM
                // {prefix}Order_Changes WHERE 1=1 AND Shop_Code='01' ORDER BY RID DESC; both
                // strings are appended as text, not parameters.
                strSQL += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                strSQL += " ORDER BY " + orderBy;
            }

            try
            {
                // The parameter array passed here is the shared parms field, holding whatever an
                // earlier call on this instance stored there, or null if none did.
                DataSet ds = SQLHelper.ExecuteDataset(Config.DBConfig.ConnectionString, CommandType.Text, strSQL, parms);
                return ds.Tables[0];
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 获取数据.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // Same filter rules as the unpaged overload: no leading WHERE or AND, and null becomes
            // empty.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sqlFilterToUpper = sqlFilter.ToUpper().Trim();

            if (sqlFilterToUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (sqlFilterToUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // The stored procedure receives the full table name, the bare filter, RID as key
            // column, the sort text, the page index and the page size, and does the paging on the
            // server.
            SqlParameter[] parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"Order_Changes"
                                ),
					SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter
                                ),
					SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID"
                                ),
					SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy
                                ),
					SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage
					),
					SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
					,
				};

            try
            {
                // Uses the ConnectionString member rather than Config.DBConfig.ConnectionString,
                // and returns only the first result table.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetDataList(...):" + err.Message);
            }
        }


        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Validation runs inside the try here, so a rejected filter is rethrown with the
                // CODE_PATH prefix, unlike in GetDataList.
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string sqlFilterToUpper = sqlFilter.ToUpper().Trim();

                if (sqlFilterToUpper.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (sqlFilterToUpper.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // Unlike GetDataList, no "1=1 AND" is added, so "Shop_Code='01'" yields SELECT
                    // COUNT(*) FROM {prefix}Order_Changes WHERE Shop_Code='01'; an empty filter
                    // leaves only a trailing space and counts all rows.
                    sqlFilter = "WHERE " + sqlFilter;
                }

                string strSQL = SQL_GETLIST_CNT + " " + sqlFilter;

                object objCnt = SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, strSQL);
                // COUNT(*) comes back as a boxed int, so the direct cast works; a count beyond int
                // range would need COUNT_BIG and a different cast.
                return (int)objCnt;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetDataListCnt(...):" + err.Message);
            }
        }

        /// <summary>
        /// Builds one parameter per column, RID included, shared by Insert and Update; each
        /// statement uses only the names it references.
        /// </summary>
        private SqlParameter[] GetParameters(Model.MainBiz.OrderChangeInfo entity)
        {
            SqlParameter[] parms = new SqlParameter[] {
					SQLHelper.MakeInParam("@RID",SqlDbType.Int,entity.RID),
					SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,entity.Order_No),
					SQLHelper.MakeInParam("@Order_SequenceNo",SqlDbType.VarChar,entity.Order_SequenceNo),
					SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,entity.Table_No),
					SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,entity.Shop_Code),
					SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,entity.Shop_Name),
					SQLHelper.MakeInParam("@Change_Date",SqlDbType.DateTime,entity.Change_Date),
					SQLHelper.MakeInParam("@Print_Count",SqlDbType.Int,entity.Print_Count),
					SQLHelper.MakeInParam("@Biz_Status",SqlDbType.VarChar,entity.Biz_Status),
					SQLHelper.MakeInParam("@Check_Date",SqlDbType.DateTime,entity.Check_Date),
					SQLHelper.MakeInParam("@Check_Operator_Code",SqlDbType.VarChar,entity.Check_Operator_Code),
					SQLHelper.MakeInParam("@Check_Operator_Name",SqlDbType.VarChar,entity.Check_Operator_Name),
					SQLHelper.MakeInParam("@Device_Type",SqlDbType.VarChar,entity.Device_Type)
				};
            return parms;
        }

        private SqlParameter[] GetKeyParameter(int rID)
        {
            SqlParameter[] parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@RID",SqlDbType.Int,rID)
				};
            return parms;
        }

        #region SQLString

        /// <summary>
        /// Static, so the prefix is read once when the class is initialized; the instance SQL
        /// strings below are built from it when each object is created.
        /// </summary>
        static string Tb_Prefix = Config.DBConfig.Tb_Prefix;

        /// <summary>
        /// Two statements in one batch: the INSERT, then SELECT SCOPE_IDENTITY(), which returns the
        /// identity generated in this scope for Insert to read.
        /// </summary>
        string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Order_Changes(Order_No,Order_SequenceNo,Table_No,Shop_Code,Shop_Name,Change_Date,Print_Count,Biz_Status,Check_Date,Check_Operator_Code,Check_Operator_Name,Device_Type)"
            + "VALUES(@Order_No,@Order_SequenceNo,@Table_No,@Shop_Code,@Shop_Name,@Change_Date,@Print_Count,@Biz_Status,@Check_Date,@Check_Operator_Code,@Check_Operator_Name,@Device_Type);"
            + "SELECT SCOPE_IDENTITY() AS ID"; 

        string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Order_Changes WHERE RID=@RID";
        string SQL_DELETE_BY_ORDERNO = "DELETE FROM " + Tb_Prefix + "Order_Changes WHERE Order_No=@Order_No";

        string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Order_Changes SET "
            + "Order_No=@Order_No,"
            + "Table_No=@Table_No,Shop_Code=@Shop_Code,Shop_Name=@Shop_Name,Change_Date=@Change_Date,Print_Count=@Print_Count "
            + "WHERE RID=@RID";

        string SQL_UPDATE_PRINTCOUNT = "UPDATE " + Tb_Prefix + "Order_Changes SET Print_Count=Print_Count+1 WHERE RID=@RID";

        string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Order_Changes WHERE RID=@RID";
        string SQL_EXISTS_BY_ID = "SELECT * FROM " + Tb_Prefix + "Order_Changes WHERE RID=@RID";
        string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "Order_Changes WHERE Shop_Name=@Shop_Name";
        string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Order_Changes";
        string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Order_Changes";
        /// <summary>
        /// Stored procedure name used by the paged GetDataList, prefixed like the table.
        /// </summary>
        string PRO_GETLIST = Tb_Prefix + "Pager201301";
        /// <summary>
        /// Sets Biz_Status to '2' and records the checking date and operator for one RID.
        /// </summary>
        string SQL_CHECK_ORDERCHANGES = "UPDATE " + Tb_Prefix + "Order_Changes SET Biz_Status='2',Check_Date=@Check_Date,Check_Operator_Code=@Check_Operator_Code,Check_Operator_Name=@Check_Operator_Name WHERE RID=@RID";
        /// <summary>
        /// Sets Biz_Status to '3' for one RID and leaves the check columns unchanged.
        /// </summary>
        string SQL_CANCEL_ORDERCHANGES = "UPDATE " + Tb_Prefix + "Order_Changes SET Biz_Status='3' WHERE RID=@RID";
        #endregion


        #region 订单变更流程

        /// <summary>
        /// 订单变更复核
        /// </summary>
        public bool CheckOrderChanges(int changeID, DateTime checkDate, string checkOperatorCode, string checkOperatorName, SqlTransaction trans)
        {
            try
            {
                // Parameter names must match SQL_CHECK_ORDERCHANGES; order in the array does not
                // matter because they bind by name.
                parms = new SqlParameter[] {
					SQLHelper.MakeInParam("@Check_Date",SqlDbType.DateTime,checkDate),
					SQLHelper.MakeInParam("@Check_Operator_Code",SqlDbType.VarChar,checkOperatorCode),
					SQLHelper.MakeInParam("@Check_Operator_Name",SqlDbType.VarChar,checkOperatorName),
                    SQLHelper.MakeInParam("@RID",SqlDbType.Int,changeID)
				};

                // Runs inside the caller's transaction; false means no row had that RID.
                int rowCount = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_CHECK_ORDERCHANGES, parms);
                return (rowCount > 0) ? true : false;
            }
            catch (Exception err)
            {
                // Error text uses "Order." instead of "OrderChange.", giving
                // "DAL.OrderChange.Order.CheckOrderChanges(...):".
                throw new Exception(CODE_PATH + "Order.CheckOrderChanges(...):" + err.Message);
            }
        }


        /// <summary>
        /// 订单变更取消
        /// </summary>
        public bool CancelOrderChanges(int changeID, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[] {
                    SQLHelper.MakeInParam("@RID",SqlDbType.Int,changeID)
				};

                // Runs inside the caller's transaction; the status change only applies if the
                // caller commits, and false means no row had that RID.
                int rowCount = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_CANCEL_ORDERCHANGES, parms);
                return (rowCount > 0) ? true : false;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.CancelOrderChanges(...):" + err.Message);
            }
        }

        #endregion
    }
}
