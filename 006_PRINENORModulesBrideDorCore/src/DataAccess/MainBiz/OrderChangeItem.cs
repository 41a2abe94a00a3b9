/*
 * Reads and writes rows of the OrderChange_Items table through SQLHelper, with one SQL text per
 * operation built when the object is created. Each SQL text starts from the table prefix in
 * DBConfig. Insert and DeleteByOrderNo run on a transaction the caller supplies, so the caller
 * commits or rolls back. The other methods use their own connection string. Insert and Update turn
 * an OrderChangeItemInfo into parameters through GetParameters, and GetEntity maps a row back onto
 * one. The filter-based list and count methods add the caller's SQL condition text after checking
 * its first keyword, and the paged list hands the same text to a stored procedure instead. Every
 * failure is thrown again as a plain Exception whose message starts with the class path and method
 * name.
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
    /// 点菜单变化项目表(OrderChange_Items)数据访问
    /// </summary>
    public class OrderChangeItem : DAOBase
    {
        //代码路径(CODE_PATH)
        private const string CODE_PATH = "DAL.OrderChangeItem.";
        /// <summary>
        /// Set by each Insert and Update on this instance, which overwrite the parameter array
        /// built by GetParameters. The one-argument-pair GetDataList also passes whatever this
        /// field holds at that moment.
        /// </summary>
        private SqlParameter[] parms;
        /// <summary>
        /// Static, so it is read from DBConfig once, when the type is first used. The instance SQL
        /// strings below are built from that copy, so a later change to DBConfig.Tb_Prefix does not
        /// reach them.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "OrderChange_Items(MasterID,Order_No,Change_Desc,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity,Amount,Remark,Waiter_Code,Waiter_Name,Zuofa,Donate_Flag,Is_BackProcess)VALUES(@MasterID,@Order_No,@Change_Desc,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Quantity,@Amount,@Remark,@Waiter_Code,@Waiter_Name,@Zuofa,@Donate_Flag,@Is_BackProcess)";
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "OrderChange_Items WHERE RID=@RID";
        private string SQL_DELETE_BY_ORDERNO = "DELETE FROM " + Tb_Prefix + "OrderChange_Items WHERE Order_No=@Order_No";
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "OrderChange_Items SET Order_No=@Order_No,Change_Desc=@Change_Desc,Item_Type=@Item_Type,Item_Category=@Item_Category,Item_Code=@Item_Code,Item_Name=@Item_Name,Unit=@Unit,Price=@Price,Quantity=@Quantity,Amount=@Amount,Remark=@Remark,Waiter_Code=@Waiter_Code,Waiter_Name=@Waiter_Name,Zuofa=@Zuofa,Donate_Flag=@Donate_Flag,Is_BackProcess=@Is_BackProcess WHERE RID=@RID";
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "OrderChange_Items WHERE RID=@RID";
        /// <summary>
        /// Selects whole rows, but ExistsByID only checks whether a first row comes back.
        /// </summary>
        private string SQL_EXISTS_BY_ID = "SELECT * FROM " + Tb_Prefix + "OrderChange_Items WHERE RID=@RID";
        /// <summary>
        /// Matches Item_Name exactly across the whole table, whatever order or master record the
        /// row belongs to.
        /// </summary>
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "OrderChange_Items WHERE Item_Name=@Item_Name";
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "OrderChange_Items";
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "OrderChange_Items";
        /// <summary>
        /// Name of the paging stored procedure, with the table prefix added in front like the table
        /// names.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";

        #region OrderChangeItem...
        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderChangeItem()
        {
        }
        #endregion


        #region Insert(实体)
        /// <summary>
        /// 插入指定信息的点菜单变化项目表(OrderChange_Items)数据记录(返回受影响的行数)
        /// </summary>
        /// <param name="entity">点菜单变化项目表(OrderChange_Items)信息实体对象</param>
        /// <returns>受影响的行数(插入成功返回true)</returns>
        public bool Insert(OrderChangeItemInfo entity, SqlTransaction trans)
        {
            // Runs inside the caller's transaction, so the row is visible to others only after the
            // caller commits. It returns true when the statement reports at least one affected
            // row.
            try
            {
                 parms = GetParameters(entity);
                 int rValue = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                 return rValue > 0 ? true : false;
            }
            catch (Exception ex)
            {
                // Only the original message text is kept. For example, a failed insert surfaces as
                // "DAL.OrderChangeItem.OrderChangeItem.Insert(...):" followed by that message.
                throw new Exception(CODE_PATH + "OrderChangeItem.Insert(...):" + ex.Message);
            }
         }
        #endregion

        #region Delete(主键)
        /// <summary>
        /// 删除指定信息的点菜单变化项目表(OrderChange_Items)数据记录(返回受影响的行数)
        /// </summary>
        /// <param name="rID">记录唯一号</param>
        /// <returns>受影响的行数(删除成功返回true)</returns>
        public bool Delete(int rID)
        {
            try
            {
                SqlParameter[] parmsKey = GetKeyParameter(rID);
                // Uses its own connection from DBConfig rather than a transaction. It returns
                // false when no row has this RID, for example when the row was already deleted.
                int rValue = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, parmsKey);
                return rValue > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChangeItem.Delete(...):" + ex.Message);
            }
        }
        #endregion

        #region DeleteByOrderNo(删除点菜单记录)
        /// <summary>
        /// 删除指定信息的点菜单变化项目表(OrderChange_Items)数据记录(返回受影响的行数)
        /// </summary>
        /// <param name="orderNo">点菜单编号</param>
        /// <returns>受影响的行数(删除成功返回true)</returns>
        public bool DeleteByOrderNo(string orderNo,SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parmsKey = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
                };
                // The affected-row count is discarded. An order number that matches no rows still
                // returns true, so failure shows only as an exception.
                SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_BY_ORDERNO, parmsKey);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChangeItem.DeleteByOrderNo(...):" + ex.Message);
            }
        }
        #endregion

        #region Update(实体)
        /// <summary>
        /// 更新指定信息的点菜单变化项目表(OrderChange_Items)数据记录(返回受影响的行数)
        /// </summary>
        /// <param name="entity">点菜单变化项目表(OrderChange_Items)信息实体对象</param>
        /// <returns>受影响的行数(更新成功返回true)</returns>
        public bool Update(OrderChangeItemInfo entity)
        {
            try
            {
                // Sends all entity values, and the statement uses @RID to pick the row. The result
                // is false when no row carries entity.RID, including an entity that was never
                // loaded or inserted.
                parms = GetParameters(entity);
                int rValue = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                return rValue > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChangeItem.Update(...):" + ex.Message);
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
                // The reader comes from SQLHelper with this query. It is closed below once the
                // first-row check is done.
                SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parmsKey);
                // A single Read is enough: any row with this RID makes the result true, and no row
                // leaves it false.
                if (rdr.Read())
                {
                    rValue = true;
                }
                rdr.Close();
                return rValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChangeItem.ExistsByID(...):" + ex.Message);
            }
        }
        #endregion


        #region ExistsByName()
        /// <summary>
        /// 判断Item_Name指定信息的记录是否已经存在
        /// </summary>
        /// <param name="item_Name">Item_Name指定信息的记录</param>
        public bool ExistsByName(string item_Name)
        {
            bool rValue = false;
            try
            {
                // The name is sent as a VarChar parameter, so the value is compared as data, not
                // pasted into the SQL text.
                SqlParameter[] parmsKey = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Item_Name",SqlDbType.VarChar,item_Name)
                };
                SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parmsKey);
                // True as soon as one row matches, even if several rows share the same Item_Name.
                if (rdr.Read())
                {
                    rValue = true;
                }
                rdr.Close();
                return rValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChangeItem.ExistsByName(...):" + ex.Message);
            }
        }
        #endregion


        #region GetEntity(主键)
        /// <summary>
        /// 获得指定条件的点菜单变化项目表(OrderChange_Items)信息对象
        /// </summary>
        /// <param name="rID">记录唯一号</param>
        public OrderChangeItemInfo GetEntity(int rID)
        {
            // Created before the query, so when no row has this RID the caller gets this fresh
            // object with its default values instead of null.
            OrderChangeItemInfo rValue = new OrderChangeItemInfo();
            try
            {
                SqlParameter[] parmsKey = GetKeyParameter(rID);
                SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parmsKey);
                if (rdr.Read())
                {
                    // Convert.ToInt32 and Convert.ToDecimal throw on a database NULL, and the
                    // catch below wraps that error. The ToString calls turn a NULL into an empty
                    // string.
                    rValue.RID = Convert.ToInt32(rdr["RID"]);
                    rValue.MasterID = Convert.ToInt32(rdr["MasterID"]);
                    rValue.Order_No = rdr["Order_No"].ToString();
                    rValue.Change_Desc = rdr["Change_Desc"].ToString();
                    rValue.Item_Type = rdr["Item_Type"].ToString();
                    rValue.Item_Category = rdr["Item_Category"].ToString();
                    rValue.Item_Code = rdr["Item_Code"].ToString();
                    rValue.Item_Name = rdr["Item_Name"].ToString();
                    rValue.Unit = rdr["Unit"].ToString();
                    rValue.Price = Convert.ToDecimal(rdr["Price"]);
                    rValue.Quantity = Convert.ToDecimal(rdr["Quantity"]);
                    rValue.Amount = Convert.ToDecimal(rdr["Amount"]);
                    rValue.Remark = rdr["Remark"].ToString();
                    rValue.Waiter_Code = rdr["Waiter_Code"].ToString();
                    rValue.Waiter_Name = rdr["Waiter_Name"].ToString();
                    rValue.Zuofa = rdr["Zuofa"].ToString();
                    rValue.Donate_Flag = rdr["Donate_Flag"].ToString();
                    rValue.Is_BackProcess = rdr["Is_BackProcess"].ToString();
                }
                rdr.Close();
                return rValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChangeItem.GetEntity(...):" + ex.Message);
            }
       }
        #endregion


        #region 获取记录集
        #region GetDataList(查询条件,排序条件)
        /// <summary>
        /// 获得点菜单变化项目表(OrderChange_Items)的数据记录集(如果没有则返回没有记录的记录集)
        /// </summary>
        /// <param name="sqlFilter">查询条件(SQL条件语句)</param>
        /// <param name="orderBy">排序条件(SQL排序语句)</param>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Null becomes empty. The uppercase, trimmed copy is used only for the keyword checks,
            // so " and Order_No='A1'" is rejected while the original text is what gets appended.
            sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
            string sqlFilter2 = sqlFilter.ToUpper().Trim();
            // These two checks are outside the try, so their messages reach the caller without the
            // class path prefix.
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
                // The condition is added after "WHERE 1=1 AND ". For example, filter
                // "Order_No='A1'" with orderBy "RID DESC" gives SELECT * FROM
                // <prefix>OrderChange_Items WHERE 1=1 AND Order_No='A1' ORDER BY RID DESC.
                sqlCmd += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sqlCmd += " ORDER BY " + orderBy;
            }
            try
            {
                // Only the first table of the returned DataSet is used. A query with no matching
                // rows gives an empty table rather than null.
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sqlCmd, parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChangeItem.GetDataList(...):" + ex.Message);
            }
        }
        #endregion
        #region GetDataList(当前页,每页行数,查询条件,排序条件)
        /// <summary>
        /// 获得点菜单变化项目表(OrderChange_Items)的数据记录集(如果没有则返回没有记录的记录集)
        /// </summary>
        /// <param name="currPage">当前页</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="sqlFilter">查询条件(SQL条件语句)</param>
        /// <param name="orderBy">排序条件(SQL排序语句)</param>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // Same null handling and keyword checks as the unpaged list. Here the filter goes to
            // the stored procedure without any "WHERE 1=1 AND" prefix.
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
            // The procedure gets the prefixed table name and RID as the key column, along with the
            // caller's filter, ordering, page index and page size. These values are passed as they
            // are, without range checks on currPage or pageSize.
            SqlParameter[] parmsKey = new SqlParameter[]{
                SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar, Tb_Prefix + "OrderChange_Items"),
                SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar, "RID"),
                SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
                SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize",SqlDbType.Int, pageSize)
            };
            try
            {
                // Uses the ConnectionString member inherited from DAOBase, not
                // DBConfig.ConnectionString as the other methods do.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parmsKey);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChangeItem.GetDataList(...):" + ex.Message);
            }
        }
        #endregion
        #region GetDataListCnt(查询条件)
        /// <summary>
        /// 获得点菜单变化项目表(OrderChange_Items)的数据记录总数
        /// </summary>
        /// <param name="sqlFilter">查询条件(SQL条件语句)</param>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
                string sqlFilter2 = sqlFilter.ToUpper().Trim();
                // Unlike GetDataList, these checks sit inside the try. Their messages therefore
                // come back wrapped with the class path and method name.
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
                    // A filter "Order_No='A1'" gives SELECT COUNT(*) FROM
                    // <prefix>OrderChange_Items WHERE Order_No='A1'. An empty filter leaves only a
                    // trailing space, so the whole table is counted.
                    sqlFilter = "WHERE " + sqlFilter;
                }
                string sqlCmd = SQL_GETLIST_CNT + " " + sqlFilter;
                // SQL Server returns COUNT(*) as an int, which is why the direct unboxing cast
                // works.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sqlCmd);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChangeItem.GetDataListCnt(...):" + ex.Message);
            }
        }
        #endregion
        #endregion

        #region 获取参数列表
        /// <summary>
        /// 根据点菜单变化项目表(OrderChange_Items)对象获得参数列表(参数顺序为:RID,MasterID,Order_No,Change_Desc,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity,Amount,Remark,Waiter_Code,Waiter_Name,Zuofa,Donate_Flag,Is_BackProcess)
        /// </summary>
        private SqlParameter[] GetParameters(OrderChangeItemInfo entity)
        {
            // One array serves both Insert and Update. @RID is used only by the UPDATE's WHERE
            // clause, and each statement picks the parameters it names.
            SqlParameter[] parameters ={
                  	  SQLHelper.MakeInParam("@RID",SqlDbType.Int,entity.RID),
                  	  SQLHelper.MakeInParam("@MasterID",SqlDbType.Int,entity.MasterID),
                  	  SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,entity.Order_No),
                  	  SQLHelper.MakeInParam("@Change_Desc",SqlDbType.VarChar,entity.Change_Desc),
                  	  SQLHelper.MakeInParam("@Item_Type",SqlDbType.VarChar,entity.Item_Type),
                  	  SQLHelper.MakeInParam("@Item_Category",SqlDbType.VarChar,entity.Item_Category),
                  	  SQLHelper.MakeInParam("@Item_Code",SqlDbType.VarChar,entity.Item_Code),
                  	  SQLHelper.MakeInParam("@Item_Name",SqlDbType.VarChar,entity.Item_Name),
                  	  SQLHelper.MakeInParam("@Unit",SqlDbType.VarChar,entity.Unit),
                  	  SQLHelper.MakeInParam("@Price",SqlDbType.Decimal,entity.Price),
                  	  SQLHelper.MakeInParam("@Quantity",SqlDbType.Decimal,entity.Quantity),
                  	  SQLHelper.MakeInParam("@Amount",SqlDbType.Decimal,entity.Amount),
                  	  SQLHelper.MakeInParam("@Remark",SqlDbType.VarChar,entity.Remark),
                  	  SQLHelper.MakeInParam("@Waiter_Code",SqlDbType.VarChar,entity.Waiter_Code),
                  	  SQLHelper.MakeInParam("@Waiter_Name",SqlDbType.VarChar,entity.Waiter_Name),
                  	  SQLHelper.MakeInParam("@Zuofa",SqlDbType.VarChar,entity.Zuofa),
                  	  SQLHelper.MakeInParam("@Donate_Flag",SqlDbType.VarChar,entity.Donate_Flag),
                  	  SQLHelper.MakeInParam("@Is_BackProcess",SqlDbType.VarChar,entity.Is_BackProcess)
            };
            return parameters;
        }
        /// <summary>
        /// 获取点菜单变化项目表(OrderChange_Items)的主键参数
        /// </summary>
        /// <param name="rID">记录唯一号</param>
        private SqlParameter[] GetKeyParameter(int rID)
        {
            // Shared by Delete, ExistsByID and GetEntity, which all select a row by RID alone.
            SqlParameter[] parameters ={
                 SQLHelper.MakeInParam("@RID",SqlDbType.Int, rID)
            };
            return parameters;
        }
        #endregion
    }

}
