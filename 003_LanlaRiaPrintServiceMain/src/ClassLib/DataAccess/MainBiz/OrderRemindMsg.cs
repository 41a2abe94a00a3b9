/*
 * Stores and reads reminder-message rows in the prefixed Order_Remind_Msgs table and maps each row
 * to an OrderRemindMsgInfo. Only DeleteByOrderNo runs on a SqlTransaction that the caller
 * supplies. Every other method takes no transaction and opens from a connection string.
 * GetParameters supplies the named parameters shared by SQL_INSERT and SQL_UPDATE.
 * UpdatePrintCount raises the stored print counter by one without reading the row first. List
 * queries accept a raw SQL filter fragment that must not start with WHERE or AND; it is appended
 * to a plain SELECT or passed to a paging stored procedure. Failures inside each try block are
 * rethrown as a plain Exception prefixed with the code path and the method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LanlaRia.PrintService.Main.ClassLib;
using LanlaRia.PrintService.Main.ClassLib.Model.MainBiz;
using LanlaRia.PrintService.Main.ClassLib.Config;

namespace LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz
{
    /// <summary>
    ///业务:OrderRemindMsgDAO（数据层：新的订单退货催菜消息表）
    /// </summary>
    public class OrderRemindMsg : DAOBase
    {
        #region 常量定义

        /// <summary>
        /// 数据库前缀
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// 错误代码
        /// </summary>
        private const string CODE_PATH = "DAL.OrderRemindMsg.";

        #endregion

        #region 属性定义

        /// <summary>
        /// Assigned by Insert, Update and UpdatePrintCount. Methods that declare a local parms hide
        /// this field inside them.
        /// </summary>
        private SqlParameter[] parms;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderRemindMsg() { }

        #endregion

        #region 方法:基本信息管理

        /// <summary>
        /// 新增记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Insert(OrderRemindMsgInfo entity)
        {
            try
            {
                // The @RID parameter is included, but SQL_INSERT has no RID column, so entity.RID
                // does not affect the inserted row.
                parms = GetParameters(entity);

                // Takes no transaction argument, unlike OrderItem.Insert, and opens from
                // DBConfig.ConnectionString.
                int iResult = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);
                // True when at least one row was inserted.
                return iResult > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Insert(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public bool Delete(int rID)
        {
            try
            {
                SqlParameter[] parms = GetKeyParameter(rID);
                // When no message has this RID, zero rows are affected and the method returns
                // false.
                int iResult = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, parms);

                return iResult > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Delete(...):" + ex.Message);
            }
        }

        public bool DeleteByOrderNo(string orderNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[1]{
                   SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
                };
                // Runs on the caller's transaction and removes every reminder row of the order. It
                // returns false when the order had none.
                int iResult = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_BY_ORDERNO, parms);

                return iResult > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.DeleteByOrderNo(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Update(OrderRemindMsgInfo entity)
        {
            try
            {
                parms = GetParameters(entity);

                // Matched by @RID. All eleven data columns are overwritten, including Print_Count,
                // so the entity's Print_Count replaces whatever count is stored.
                int iResult = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                return iResult > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Update(...):" + ex.Message);
            }
        }


        public bool UpdatePrintCount(int RID)
        {
            try
            {
                parms = new SqlParameter[1]{
                    SQLHelper.MakeInParam("@RID",SqlDbType.Int, RID)
                };

                // The increment happens in one statement in the database, so a stored count of 2
                // becomes 3 whatever value the caller last read. It returns false when the RID
                // does not exist.
                int iResult = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_PRINTCOUNT, parms);
                return iResult > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.UpdatePrintCount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public bool ExistsByID(int rID)
        {
            bool result = false;
            try
            {
                SqlParameter[] parms = GetKeyParameter(rID);
                SqlDataReader objReader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parms);

                // Only whether a first row exists is used; its columns are not read.
                if (objReader.Read())
                {
                    result = true;
                }
                objReader.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.ExistsByID(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Despite the parameter name, this checks whether any reminder row has this exact
        /// Shop_Name. The same shop can appear on many rows.
        /// </summary>
        public bool ExistsByName(string shop_Name)
        {
            bool result = false;

            try
            {
                SqlParameter[] parms = new SqlParameter[1]{
                    SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,shop_Name)
                };

                SqlDataReader objReader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms);

                if (objReader.Read())
                {
                    result = true;
                }
                objReader.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.ExistsByName(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取单个实体对象
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public OrderRemindMsgInfo GetEntity(int rID)
        {
            // Returned unchanged when no row matches rID, so a missing record yields a
            // default-constructed entity, not null.
            OrderRemindMsgInfo entity = new OrderRemindMsgInfo();

            try
            {
                SqlParameter[] parms = GetKeyParameter(rID);

                //注：输出字段按自己记录，与数据库对应关系来设定
                SqlDataReader dataReader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);

                if (dataReader.Read())
                {
                    // RID, Order_Date, Remind_Date and Print_Count go through Convert, which
                    // throws on a NULL column; the catch then rewraps it. Text columns turn NULL
                    // into an empty string.
                    entity.RID = Convert.ToInt32(dataReader["RID"]);
                    entity.Order_No = dataReader["Order_No"].ToString();
                    entity.Order_SequenceNo = dataReader["Order_SequenceNo"].ToString();
                    entity.Shop_Code = dataReader["Shop_Code"].ToString();
                    entity.Shop_Name = dataReader["Shop_Name"].ToString();
                    entity.Table_No = dataReader["Table_No"].ToString();
                    entity.Order_Date = Convert.ToDateTime(dataReader["Order_Date"]);
                    entity.Reminder_Code = dataReader["Reminder_Code"].ToString();
                    entity.Reminder_Name = dataReader["Reminder_Name"].ToString();
                    entity.Reminder_Type = dataReader["Reminder_Type"].ToString();
                    entity.Remind_Date = Convert.ToDateTime(dataReader["Remind_Date"]);
                    entity.Print_Count = Convert.ToInt32(dataReader["Print_Count"]);
                }
                dataReader.Close();

                return entity;

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取记录集
        /// </summary>
        /// <param name="sqlFilter">客户端过滤的SQL语句</param>
        /// <param name="orderBy">排序SQL</param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // A null filter becomes empty, passes both checks, and leaves the query without a
            // WHERE clause.
            sqlFilter = (null == sqlFilter) ? string.Empty : sqlFilter;
            // Upper-casing and trimming catch " where ..." and "AND ..." alike. Any filter whose
            // first characters are WHERE or AND is refused.
            string sqlFilter_ = sqlFilter.ToUpper().Trim();

            if (sqlFilter_.StartsWith("WHERE"))
            {
                // This check runs before the try, so the message reaches the caller without the
                // code path prefix.
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (sqlFilter_.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }



            string strSqlResult = SQL_GETLIST;

            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // For sqlFilter "Table_No='8'" the query reads "SELECT * FROM
                // <prefix>Order_Remind_Msgs WHERE 1=1 AND Table_No='8'". The fragment is inserted
                // as raw SQL.
                strSqlResult += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                // orderBy is also raw SQL, for example "Remind_Date DESC".
                strSqlResult += " ORDER BY " + orderBy;
            }

            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, strSqlResult, parms);
                // The result of the SELECT is the first table of the DataSet.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataList(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            sqlFilter = (null == sqlFilter) ? string.Empty : sqlFilter;
            string sqlFilter_ = sqlFilter.ToUpper().Trim();

            if (sqlFilter_.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (sqlFilter_.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // The filter is passed bare, without the " WHERE 1=1 AND " wrapper the other overload
            // adds. The table name and the key column RID are passed as strings.
            SqlParameter[] parms = new SqlParameter[]{
                SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"Order_Remind_Msgs"),
                SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID"),
                SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
                SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
                SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
            };

            try
            {
                // Uses the inherited ConnectionString instead of DBConfig.ConnectionString. The
                // same prefixed Pager201301 procedure serves the Order_Items class.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取记录数
        /// </summary>
        /// <param name="sqlFilter">客户端过滤的SQL语句</param>
        /// <returns>返回记录数表</returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                sqlFilter = (null == sqlFilter) ? string.Empty : sqlFilter;
                string sqlFilter_ = sqlFilter.ToUpper().Trim();

                // These checks are inside the try, so their messages come back behind the code
                // path and method name.
                if (sqlFilter_.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (sqlFilter_.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // For "Print_Count=0" the final text is "SELECT COUNT(*) FROM
                    // <prefix>Order_Remind_Msgs WHERE Print_Count=0".
                    sqlFilter = "WHERE " + sqlFilter;
                }


                //注：输出字段按自己记录，与数据库对应关系来设定
                string strSqlResult = SQL_GETLIST_CNT + " " + sqlFilter;

                // COUNT(*) yields a SQL int, which matches the unboxing cast.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, strSqlResult);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataListCnt(...):" + ex.Message);
            }
        }

        #endregion

        #region 方法:功能函数

        /// <summary>
        /// Names must match the @ placeholders in SQL_INSERT and SQL_UPDATE. Order_Date and
        /// Remind_Date are sent as DateTime, Print_Count as Int, and the rest as VarChar.
        /// </summary>
        private SqlParameter[] GetParameters(OrderRemindMsgInfo entity)
        {
            SqlParameter[] parms = new SqlParameter[]{
                SQLHelper.MakeInParam("@RID",SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar, entity.Order_No),
                SQLHelper.MakeInParam("@Order_SequenceNo",SqlDbType.VarChar, entity.Order_SequenceNo),
                SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar, entity.Shop_Code),   
                SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar, entity.Shop_Name),
                SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, entity.Table_No),
                SQLHelper.MakeInParam("@Order_Date",SqlDbType.DateTime, entity.Order_Date),
                SQLHelper.MakeInParam("@Reminder_Code",SqlDbType.VarChar, entity.Reminder_Code),
                SQLHelper.MakeInParam("@Reminder_Name",SqlDbType.VarChar, entity.Reminder_Name),
                SQLHelper.MakeInParam("@Reminder_Type",SqlDbType.VarChar, entity.Reminder_Type),
                SQLHelper.MakeInParam("@Remind_Date",SqlDbType.DateTime, entity.Remind_Date),
                SQLHelper.MakeInParam("@Print_Count",SqlDbType.Int, entity.Print_Count)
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

        #endregion

        #region SQL存储过程分页

        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion

        #region SQL语句

        //    Order_No               nvarchar (32)  订单编号
        //  Order_SequenceNo       nvarchar (32)  订单流水编号
        //  Shop_Code              nvarchar (32)  门店编码
        //  Shop_Name              nvarchar (32)  门店名称
        //  Table_No               nvarchar (32)  桌号
        //  Order_Date             datetime       下单日期
        //  Reminder_Code          nvarchar (32)  催菜人代号
        //  Reminder_Name          nvarchar (32)  催菜人姓名
        //  Reminder_Type          nvarchar (32)  催菜类型
        //  Remind_Date            datetime       催菜时间
        //  Print_Count            int            打印次数


        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Order_Remind_Msgs" +
                                "(Order_No,Order_SequenceNo,Shop_Code,Shop_Name,Table_No,Order_Date,Reminder_Code,Reminder_Name,Reminder_Type,Remind_Date,Print_Count)" +
                            "VALUES" +
                            "(@Order_No,@Order_SequenceNo,@Shop_Code,@Shop_Name,@Table_No,@Order_Date,@Reminder_Code,@Reminder_Name,@Reminder_Type,@Remind_Date,@Print_Count)";

        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE RID=@RID";


        /// <summary>
        /// Its only filter is Order_No, so it removes all reminders of one order together.
        /// </summary>
        private string SQL_DELETE_BY_ORDERNO = "DELETE FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE Order_No=@Order_No";

        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Order_Remind_Msgs SET " +
                                "Order_No=@Order_No,Order_SequenceNo=@Order_SequenceNo,Shop_Code=@Shop_Code,Shop_Name=@Shop_Name,Table_No=@Table_No,Order_Date=@Order_Date,Reminder_Code=@Reminder_Code,Reminder_Name=@Reminder_Name,Reminder_Type=@Reminder_Type,Remind_Date=@Remind_Date,Print_Count=@Print_Count" +
                            " WHERE RID=@RID";

        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE RID=@RID";

        /// <summary>
        /// Same text as SQL_GETENTITY; ExistsByID only tests whether a row comes back.
        /// </summary>
        private string SQL_EXISTS_BY_ID = "SELECT * FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE RID=@RID";

        /// <summary>
        /// Matches on Shop_Name, so ExistsByName is true if any reminder belongs to that shop.
        /// </summary>
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "Order_Remind_Msgs WHERE Shop_Name=@Shop_Name";

        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Order_Remind_Msgs";

        /// <summary>
        /// GetDataListCnt appends a space and an optional "WHERE" clause to this text.
        /// </summary>
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Order_Remind_Msgs";
        #endregion

        private string SQL_UPDATE_PRINTCOUNT = "UPDATE " + Tb_Prefix + "Order_Remind_Msgs SET Print_Count=Print_Count+1 WHERE RID=@RID";

    }
}
