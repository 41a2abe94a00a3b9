/*
 * Reads and writes rows of the Order_Remind_Msgs table through SQLHelper, with one SQL text per
 * operation built from the DBConfig table prefix. Insert, Delete, Update, the exists checks and
 * GetEntity each open their own connection. Only DeleteByOrderNo runs on a transaction the caller
 * supplies. GetParameters turns an OrderRemindMsgInfo into one parameter array that Insert and
 * Update share, and GetEntity maps a row back into the same type. The list and count methods add
 * caller-written SQL condition text after checking its first keyword. GetValueRemind returns the
 * reminders for one shop and order, oldest first. Failures are thrown again as a plain Exception
 * prefixed with the class path and method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz
{
    /// <summary>
    /// 点菜单催单日志表(Order_Remind_Msgs)数据访问
    /// </summary>
    public class OrderRemindMsg : DAOBase
    {
        //代码路径(CODE_PATH)
        private const string CODE_PATH = "DAL.OrderRemindMsg.";
        /// <summary>
        /// Set by each Insert and Update on this instance. The unpaged GetDataList also passes
        /// whatever array it holds at that moment.
        /// </summary>
        private SqlParameter[] parms;
        /// <summary>
        /// Read from DBConfig once, when the type is first used. The instance SQL strings below are
        /// built from it when each object is created.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Order_Remind_Msgs(Order_No,Order_SequenceNo,Shop_Code,Shop_Name,Table_No,Order_Date,Reminder_Code,Reminder_Name,Reminder_Type,Remind_Date,Print_Count,Device_Type)VALUES(@Order_No,@Order_SequenceNo,@Shop_Code,@Shop_Name,@Table_No,@Order_Date,@Reminder_Code,@Reminder_Name,@Reminder_Type,@Remind_Date,@Print_Count,@Device_Type)";
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE RID=@RID";
        private string SQL_DELETE_BY_ORDERNO = "DELETE FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE Order_No=@Order_No";
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Order_Remind_Msgs SET Order_No=@Order_No,Order_SequenceNo=@Order_SequenceNo,Shop_Code=@Shop_Code,Shop_Name=@Shop_Name,Table_No=@Table_No,Order_Date=@Order_Date,Reminder_Code=@Reminder_Code,Reminder_Name=@Reminder_Name,Reminder_Type=@Reminder_Type,Remind_Date=@Remind_Date,Print_Count=@Print_Count WHERE RID=@RID";
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE RID=@RID";
        private string SQL_EXISTS_BY_ID = "SELECT * FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE RID=@RID";
        /// <summary>
        /// Matches Shop_Name across all reminders of all orders. It only tells whether some
        /// reminder from that shop name exists.
        /// </summary>
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE Shop_Name=@Shop_Name";
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Order_Remind_Msgs";
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Order_Remind_Msgs";
        /// <summary>
        /// Both parameters must match. Ordering by Remind_Date and then RID means two reminders
        /// logged at the same time still come out in a fixed order, the lower RID first.
        /// </summary>
        private string SQL_GETLIST_VALUE_REMIND = "SELECT * FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE Shop_Code=@Shop_Code AND Order_No=@Order_No ORDER BY Remind_Date ASC,RID ASC";
        /// <summary>
        /// Same prefixed paging procedure that the other data access classes in this module call.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";

        #region OrderRemindMsg...
        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderRemindMsg()
        {
        }
        #endregion


        #region Insert(实体)
        /// <summary>
        /// 插入指定信息的点菜单催单日志表(Order_Remind_Msgs)数据记录(返回受影响的行数)
        /// </summary>
        /// <param name="entity">点菜单催单日志表(Order_Remind_Msgs)信息实体对象</param>
        /// <returns>受影响的行数(插入成功返回true)</returns>
        public bool Insert(OrderRemindMsgInfo entity)
        {
            try
            {
                 // Unlike DeleteByOrderNo, this insert runs on its own connection. A caller's
                 // transaction that deletes reminders does not cover it.
                 parms = GetParameters(entity);
                 int rValue = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);
                 // True when the insert reports at least one affected row. Errors come back
                 // through the catch rather than as false.
                 return rValue > 0 ? true : false;
            }
            catch (Exception ex)
            {
                // Only the original message is kept, for example
                // "DAL.OrderRemindMsg.OrderRemindMsg.Insert(...):" followed by the database error
                // text.
                throw new Exception(CODE_PATH + "OrderRemindMsg.Insert(...):" + ex.Message);
            }
         }
        #endregion

        #region Delete(主键)
        /// <summary>
        /// 删除指定信息的点菜单催单日志表(Order_Remind_Msgs)数据记录(返回受影响的行数)
        /// </summary>
        /// <param name="rID">记录唯一号</param>
        /// <returns>受影响的行数(删除成功返回true)</returns>
        public bool Delete(int rID)
        {
            try
            {
                SqlParameter[] parmsKey = GetKeyParameter(rID);
                // Runs outside any transaction. The result is false when no reminder has this RID.
                int rValue = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, parmsKey);
                return rValue > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Delete(...):" + ex.Message);
            }
        }
        #endregion

        #region DeleteByOrderNo(删除点菜单记录)
        /// <summary>
        /// 删除指定信息的点菜单催单日志表(Order_Remind_Msgs)数据记录(返回受影响的行数)
        /// </summary>
        /// <param name="orderNo">点菜单编号</param>
        /// <returns>受影响的行数(删除成功返回true)</returns>
        public bool DeleteByOrderNo(string orderNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parmsKey = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
                };
                // The row count is ignored, so an order with no reminders still yields true. This
                // statement commits or rolls back with the caller's transaction.
                SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_BY_ORDERNO, parmsKey);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.DeleteByOrderNo(...):" + ex.Message);
            }
        }
        #endregion

        #region Update(实体)
        /// <summary>
        /// 更新指定信息的点菜单催单日志表(Order_Remind_Msgs)数据记录(返回受影响的行数)
        /// </summary>
        /// <param name="entity">点菜单催单日志表(Order_Remind_Msgs)信息实体对象</param>
        /// <returns>受影响的行数(更新成功返回true)</returns>
        public bool Update(OrderRemindMsgInfo entity)
        {
            try
            {
                // The full parameter array is sent, including Device_Type, although the UPDATE
                // text does not use it.
                parms = GetParameters(entity);
                int rValue = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                // False when no row has entity.RID, so an entity with an unset RID updates
                // nothing.
                return rValue > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Update(...):" + ex.Message);
            }
        }
        #endregion



        #region ExistsByID(主键)
        /// <summary>
        /// 判断主键指定信息的记录是否已经存在
        /// </summary>
        /// <param name="rID">记录唯一号</param>
        public bool ExistsByID(int rID)
        {
            bool rValue = false;
            try
            {
                SqlParameter[] parmsKey = GetKeyParameter(rID);
                // Whole rows are selected, but only the presence of a first row matters.
                SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parmsKey);
                // One successful Read proves the RID exists. An empty result keeps the initial
                // false.
                if (rdr.Read())
                {
                    rValue = true;
                }
                rdr.Close();
                return rValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.ExistsByID(...):" + ex.Message);
            }
        }
        #endregion


        #region ExistsByName()
        /// <summary>
        /// 判断Shop_Name指定信息的记录是否已经存在
        /// </summary>
        /// <param name="shop_Name">Shop_Name指定信息的记录</param>
        public bool ExistsByName(string shop_Name)
        {
            bool rValue = false;
            try
            {
                SqlParameter[] parmsKey = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,shop_Name)
                };
                // The shop name is sent as a parameter rather than joined into the SQL text.
                SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parmsKey);
                if (rdr.Read())
                {
                    rValue = true;
                }
                rdr.Close();
                return rValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.ExistsByName(...):" + ex.Message);
            }
        }
        #endregion


        #region GetEntity(主键)
        /// <summary>
        /// 获得指定条件的点菜单催单日志表(Order_Remind_Msgs)信息对象
        /// </summary>
        /// <param name="rID">记录唯一号</param>
        public OrderRemindMsgInfo GetEntity(int rID)
        {
            // Returned even when no row matches, so a missing RID yields this default object
            // rather than null.
            OrderRemindMsgInfo rValue = new OrderRemindMsgInfo();
            try
            {
                SqlParameter[] parmsKey = GetKeyParameter(rID);
                SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parmsKey);
                if (rdr.Read())
                {
                    rValue.RID = Convert.ToInt32(rdr["RID"]);
                    rValue.Order_No = rdr["Order_No"].ToString();
                    rValue.Order_SequenceNo = rdr["Order_SequenceNo"].ToString();
                    rValue.Shop_Code = rdr["Shop_Code"].ToString();
                    rValue.Shop_Name = rdr["Shop_Name"].ToString();
                    rValue.Table_No = rdr["Table_No"].ToString();
                    // Convert.ToDateTime and Convert.ToInt32 throw on a database NULL in
                    // Order_Date, Remind_Date or Print_Count. The catch reports that with the
                    // method name. String columns that are NULL become empty strings through
                    // ToString.
                    rValue.Order_Date = Convert.ToDateTime(rdr["Order_Date"]);
                    rValue.Reminder_Code = rdr["Reminder_Code"].ToString();
                    rValue.Reminder_Name = rdr["Reminder_Name"].ToString();
                    rValue.Reminder_Type = rdr["Reminder_Type"].ToString();
                    rValue.Remind_Date = Convert.ToDateTime(rdr["Remind_Date"]);
                    rValue.Print_Count = Convert.ToInt32(rdr["Print_Count"]);
                    rValue.Device_Type = rdr["Device_Type"].ToString();
                }
                rdr.Close();
                return rValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetEntity(...):" + ex.Message);
            }
       }
        #endregion


        #region 获取记录集
        #region GetDataList(查询条件,排序条件)
        /// <summary>
        /// 获得点菜单催单日志表(Order_Remind_Msgs)的数据记录集(如果没有则返回没有记录的记录集)
        /// </summary>
        /// <param name="sqlFilter">查询条件(SQL条件语句)</param>
        /// <param name="orderBy">排序条件(SQL排序语句)</param>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Null becomes empty. The trimmed uppercase copy is checked so that "where x=1" or "
            // AND x=1" are refused in any letter case.
            sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
            string sqlFilter2 = sqlFilter.ToUpper().Trim();
            // Thrown before the try block, so these messages are not prefixed with the class path.
            if (sqlFilter2.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilter2.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            string sqlCmd = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // For example, filter "Shop_Code='S01'" with orderBy "Remind_Date DESC" builds
                // SELECT * FROM <prefix>Order_Remind_Msgs WHERE 1=1 AND Shop_Code='S01' ORDER BY
                // Remind_Date DESC.
                sqlCmd += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sqlCmd += " ORDER BY " + orderBy;
            }
            try
            {
                // The first table of the result is returned. It is empty, not null, when nothing
                // matches.
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sqlCmd, parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataList(...):" + ex.Message);
            }
        }
        #endregion
        #region GetDataList(当前页,每页行数,查询条件,排序条件)
        /// <summary>
        /// 获得点菜单催单日志表(Order_Remind_Msgs)的数据记录集(如果没有则返回没有记录的记录集)
        /// </summary>
        /// <param name="currPage">当前页</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="sqlFilter">查询条件(SQL条件语句)</param>
        /// <param name="orderBy">排序条件(SQL排序语句)</param>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // Same input rules as the unpaged list. The raw filter text is then handed to the
            // stored procedure.
            sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
            string sqlFilter2 = sqlFilter.ToUpper().Trim();
            if (sqlFilter2.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilter2.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            // The key column is fixed to RID, and page index and size go through unchanged. How
            // pages are numbered is decided by the procedure.
            SqlParameter[] parmsKey = new SqlParameter[]{
                SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar, Tb_Prefix + "Order_Remind_Msgs"),
                SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar, "RID"),
                SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
                SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize",SqlDbType.Int, pageSize)
            };
            try
            {
                // Connects through the ConnectionString inherited from DAOBase rather than
                // DBConfig.ConnectionString.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parmsKey);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataList(...):" + ex.Message);
            }
        }
        #endregion
        #region GetValueRemind(门店编码,点菜单编号)
        /// <summary>
        /// 获得指定门店、指定点菜单的催单记录(按催单时间先后排序，最后一行为最近一次催单)
        /// </summary>
        /// <param name="shopCode">门店编码</param>
        /// <param name="orderNo">点菜单编号</param>
        public DataTable GetValueRemind(string shopCode, string orderNo)
        {
            try
            {
                // Both values are VarChar parameters, and each must match exactly for a row to be
                // returned.
                SqlParameter[] parmsKey = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
                };
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, SQL_GETLIST_VALUE_REMIND, parmsKey);
                // Rows come back in the query's order, so the last row is the most recent
                // reminder. An order with no reminders gives an empty table.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetValueRemind(...):" + ex.Message);
            }
        }
        #endregion
        #region GetDataListCnt(查询条件)
        /// <summary>
        /// 获得点菜单催单日志表(Order_Remind_Msgs)的数据记录总数
        /// </summary>
        /// <param name="sqlFilter">查询条件(SQL条件语句)</param>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
                string sqlFilter2 = sqlFilter.ToUpper().Trim();
                // These checks are inside the try, so the rejection message is wrapped with the
                // class path and method name.
                if (sqlFilter2.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilter2.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // For example, "Order_No='A1'" becomes SELECT COUNT(*) FROM
                    // <prefix>Order_Remind_Msgs WHERE Order_No='A1'. An empty filter counts every
                    // row.
                    sqlFilter = "WHERE " + sqlFilter;
                }
                string sqlCmd = SQL_GETLIST_CNT + " " + sqlFilter;
                // COUNT(*) comes back as an int, so the unboxing cast matches the scalar's type.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sqlCmd);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataListCnt(...):" + ex.Message);
            }
        }
        #endregion
        #endregion

        #region 获取参数列表
        /// <summary>
        /// 根据点菜单催单日志表(Order_Remind_Msgs)对象获得参数列表(参数顺序为:RID,Order_No,Order_SequenceNo,Shop_Code,Shop_Name,Table_No,Order_Date,Reminder_Code,Reminder_Name,Reminder_Type,Remind_Date,Print_Count,Device_Type)
        /// </summary>
        private SqlParameter[] GetParameters(OrderRemindMsgInfo entity)
        {
            // Built in full for both Insert and Update. Each statement uses only the names it
            // contains: the insert skips @RID, and the update skips @Device_Type.
            SqlParameter[] parameters ={
                  	  SQLHelper.MakeInParam("@RID",SqlDbType.Int,entity.RID),
                  	  SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,entity.Order_No),
                  	  SQLHelper.MakeInParam("@Order_SequenceNo",SqlDbType.VarChar,entity.Order_SequenceNo),
                  	  SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,entity.Shop_Code),
                  	  SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,entity.Shop_Name),
                  	  SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,entity.Table_No),
                  	  SQLHelper.MakeInParam("@Order_Date",SqlDbType.DateTime,entity.Order_Date),
                  	  SQLHelper.MakeInParam("@Reminder_Code",SqlDbType.VarChar,entity.Reminder_Code),
                  	  SQLHelper.MakeInParam("@Reminder_Name",SqlDbType.VarChar,entity.Reminder_Name),
                  	  SQLHelper.MakeInParam("@Reminder_Type",SqlDbType.VarChar,entity.Reminder_Type),
                  	  SQLHelper.MakeInParam("@Remind_Date",SqlDbType.DateTime,entity.Remind_Date),
                  	  SQLHelper.MakeInParam("@Print_Count",SqlDbType.Int,entity.Print_Count),
                  	  SQLHelper.MakeInParam("@Device_Type",SqlDbType.VarChar,entity.Device_Type)
            };
            return parameters;
        }
        /// <summary>
        /// 获取点菜单催单日志表(Order_Remind_Msgs)的主键参数
        /// </summary>
        /// <param name="rID">记录唯一号</param>
        private SqlParameter[] GetKeyParameter(int rID)
        {
            // The single key parameter used by Delete, ExistsByID and GetEntity.
            SqlParameter[] parameters ={
                 SQLHelper.MakeInParam("@RID",SqlDbType.Int, rID)
            };
            return parameters;
        }
        #endregion
    }

}
