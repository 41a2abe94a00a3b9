/*
 * Reads and writes rows of the prefixed Order_Items table in SQL Server and maps each row to an
 * OrderItemInfo. Insert, Delete and DeleteByOrderNo run on a SqlTransaction that the caller
 * supplies. Update, the Exists checks, GetEntity and the list queries take no transaction and open
 * from a connection string instead. GetParameters turns an entity into the named parameters that
 * SQL_INSERT and SQL_UPDATE both use, and GetKeyParameter builds the single @RID parameter for key
 * lookups. List queries take a raw SQL filter fragment that must not begin with WHERE or AND.
 * Failures inside each try block are rethrown as a plain Exception whose message starts with the
 * code path and the method name.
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
    ///业务:OrderItemDAO（数据层）
    /// </summary>
    public class OrderItem : DAOBase
    {
        #region 常量定义

        /// <summary>
        /// 数据库前缀
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// 错误代码
        /// </summary>
        private const string CODE_PATH = "DAL.OrderItem.";

        #endregion

        #region 属性定义

        /// <summary>
        /// Shared by the instance: Insert and Update assign it. Other methods declare a local
        /// variable of the same name, which hides this field inside them.
        /// </summary>
        private SqlParameter[] parms;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderItem() { }

        #endregion

        #region 方法:基本信息管理

        /// <summary>
        /// 新增记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Insert(OrderItemInfo entity, SqlTransaction trans)
        {
            try
            {
                // GetParameters also adds @RID. SQL_INSERT leaves RID out of its column list, so
                // entity.RID has no effect on the new row.
                parms = GetParameters(entity);

                // Runs on the caller's transaction, so whether the row is kept depends on the
                // caller committing or rolling back trans.
                int iResult = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                // True when at least one row was written.
                return iResult > 0;
            }
            catch (Exception ex)
            {
                // Only the original message is carried into the new exception, behind the code
                // path prefix.
                throw new Exception(CODE_PATH + "OrderItem.Insert(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public bool Delete(int rID, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = GetKeyParameter(rID);
                // Also runs inside trans. When no row has this RID, zero rows are affected and the
                // method returns false instead of throwing.
                int iResult = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE, parms);

                return iResult > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderItem.Delete(...):" + ex.Message);
            }
        }

        public bool DeleteByOrderNo(string orderNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[1]{
                   SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
                };
                // Deletes every item row of the order in one statement. It returns true if at
                // least one row matched, so an order with no items gives false.
                int iResult = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_BY_ORDERNO, parms);

                return iResult > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderItem.DeleteByOrderNo(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Update(OrderItemInfo entity)
        {
            try
            {
                parms = GetParameters(entity);

                // Takes no transaction; the row is found by @RID, and every other listed column is
                // overwritten with the entity's current values.
                int iResult = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                return iResult > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderItem.Update(...):" + ex.Message);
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

                // Only the presence of a first row matters; none of the row's columns are read.
                if (objReader.Read())
                {
                    result = true;
                }
                objReader.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderItem.ExistsByID(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="item_Name"></param>
        /// <returns></returns>
        public bool ExistsByName(string item_Name)
        {
            bool result = false;

            try
            {
                SqlParameter[] parms = new SqlParameter[1]{
                    SQLHelper.MakeInParam("@Item_Name",SqlDbType.VarChar,item_Name)
                };

                // Exact match on Item_Name, sent as a parameter. The result is true if any item
                // row, in any order, carries that name.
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
                throw new Exception(CODE_PATH + "OrderItem.ExistsByName(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取单个实体对象
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public OrderItemInfo GetEntity(int rID)
        {
            // If no row matches rID, this default-constructed entity is returned as is, so a
            // missing record never comes back as null.
            OrderItemInfo entity = new OrderItemInfo();

            try
            {
                SqlParameter[] parms = GetKeyParameter(rID);

                SqlDataReader dataReader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);

                if (dataReader.Read())
                {
                    // Text columns go through ToString, so a NULL there becomes an empty string.
                    // The Convert calls for RID, Price, Quantity, Amount and Post_Date throw on
                    // NULL, and the catch below rewraps that exception.
                    entity.RID = Convert.ToInt32(dataReader["RID"]);
                    entity.Order_No = dataReader["Order_No"].ToString();
                    entity.Item_Type = dataReader["Item_Type"].ToString();
                    entity.Item_Category = dataReader["Item_Category"].ToString();
                    entity.Item_Code = dataReader["Item_Code"].ToString();
                    entity.Item_Name = dataReader["Item_Name"].ToString();
                    entity.Unit = dataReader["Unit"].ToString();
                    entity.Price = Convert.ToDecimal(dataReader["Price"]);
                    entity.Quantity = Convert.ToDecimal(dataReader["Quantity"]);
                    entity.Amount = Convert.ToDecimal(dataReader["Amount"]);
                    entity.Remark = dataReader["Remark"].ToString();
                    entity.Waiter_Code = dataReader["Waiter_Code"].ToString();
                    entity.Waiter_Name = dataReader["Waiter_Name"].ToString();
                    entity.Zuofa = dataReader["Zuofa"].ToString();
                    entity.Donate_Flag = dataReader["Donate_Flag"].ToString();
                    entity.Is_BackProcess = dataReader["Is_BackProcess"].ToString();
                    entity.Biz_Status = dataReader["Biz_Status"].ToString();
                    entity.Post_Date = Convert.ToDateTime(dataReader["Post_Date"]);
                }
                dataReader.Close();

                return entity;

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderItem.GetEntity(...):" + ex.Message);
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
            // A null filter is treated as empty, so it skips both checks and adds no WHERE clause.
            sqlFilter = (null == sqlFilter) ? string.Empty : sqlFilter;
            // Upper-casing and trimming make the prefix checks ignore case and leading spaces. "
            // where x=1" and "And x=1" are both rejected, and so is any filter whose first
            // characters are WHERE or AND.
            string sqlFilter_ = sqlFilter.ToUpper().Trim();

            if (sqlFilter_.StartsWith("WHERE"))
            {
                // This check runs before the try, so this message reaches the caller without the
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
                // For sqlFilter "Order_No='A1'" the text becomes "SELECT * FROM
                // <prefix>Order_Items WHERE 1=1 AND Order_No='A1'". The fragment is inserted as
                // raw SQL.
                strSqlResult += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                // orderBy is also raw SQL, for example "Post_Date DESC", and is appended after any
                // filter.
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
                throw new Exception(CODE_PATH + "OrderItem.GetDataList(...):" + ex.Message);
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

            // The filter goes to the procedure without the " WHERE 1=1 AND " wrapper that the
            // other overload adds. The table name and the key column RID are passed as strings.
            SqlParameter[] parms = new SqlParameter[]{
                SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"Order_Items"),
                SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID"),
                SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
                SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
                SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
            };

            try
            {
                // Uses the inherited ConnectionString rather than DBConfig.ConnectionString. The
                // procedure name is the table prefix followed by Pager201301.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderItem.GetDataList(...):" + ex.Message);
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

                // These checks sit inside the try, so unlike in GetDataList their messages come
                // back behind the "DAL.OrderItem.OrderItem.GetDataListCnt(...):" prefix.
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
                    // For "Biz_Status='1'" the final text is "SELECT COUNT(*) FROM
                    // <prefix>Order_Items WHERE Biz_Status='1'".
                    sqlFilter = "WHERE " + sqlFilter;
                }


                //注：输出字段按自己记录，与数据库对应关系来设定
                string strSqlResult = SQL_GETLIST_CNT + " " + sqlFilter;

                // COUNT(*) returns a SQL int, so the unboxing cast to int matches the scalar's
                // type.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, strSqlResult);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderItem.GetDataListCnt(...):" + ex.Message);
            }
        }

        #endregion

        #region 方法:功能函数

        /// <summary>
        /// Parameter names must match the @ names in SQL_INSERT and SQL_UPDATE. Decimal and
        /// DateTime fields keep their SQL types, and every text field is sent as VarChar.
        /// </summary>
        private SqlParameter[] GetParameters(OrderItemInfo entity)
        {
            SqlParameter[] parms = new SqlParameter[]{
                SQLHelper.MakeInParam("@RID",SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar, entity.Order_No),
                SQLHelper.MakeInParam("@Item_Type",SqlDbType.VarChar, entity.Item_Type),
                SQLHelper.MakeInParam("@Item_Category",SqlDbType.VarChar, entity.Item_Category),   
                SQLHelper.MakeInParam("@Item_Code",SqlDbType.VarChar, entity.Item_Code),
                SQLHelper.MakeInParam("@Item_Name",SqlDbType.VarChar, entity.Item_Name),
                SQLHelper.MakeInParam("@Unit",SqlDbType.VarChar, entity.Unit),
                SQLHelper.MakeInParam("@Price",SqlDbType.Decimal, entity.Price),
                SQLHelper.MakeInParam("@Quantity",SqlDbType.Decimal, entity.Quantity),
                SQLHelper.MakeInParam("@Amount",SqlDbType.Decimal, entity.Amount),
                SQLHelper.MakeInParam("@Remark",SqlDbType.VarChar, entity.Remark),
                SQLHelper.MakeInParam("@Waiter_Code",SqlDbType.VarChar, entity.Waiter_Code),
                SQLHelper.MakeInParam("@Waiter_Name",SqlDbType.VarChar, entity.Waiter_Name),
                SQLHelper.MakeInParam("@Zuofa",SqlDbType.VarChar, entity.Zuofa),
                SQLHelper.MakeInParam("@Donate_Flag",SqlDbType.VarChar, entity.Donate_Flag),
                SQLHelper.MakeInParam("@Is_BackProcess",SqlDbType.VarChar, entity.Is_BackProcess),
                SQLHelper.MakeInParam("@Biz_Status",SqlDbType.VarChar, entity.Biz_Status),
                SQLHelper.MakeInParam("@Post_Date",SqlDbType.DateTime, entity.Post_Date),				    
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

        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Order_Items" +
                                "(Order_No,Item_Type,Item_Category, Item_Code,Item_Name,Unit,Price,Quantity,Amount,Remark,Waiter_Code,Waiter_Name,Zuofa,Donate_Flag,Is_BackProcess,Biz_Status, Post_Date)" +
                            "VALUES" +
                            "(@Order_No,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Quantity,@Amount,@Remark,@Waiter_Code,@Waiter_Name,@Zuofa,@Donate_Flag,@Is_BackProcess,@Biz_Status,@Post_Date)";

        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Order_Items WHERE RID=@RID";


        /// <summary>
        /// Its only filter is Order_No, so it removes all of that order's items together.
        /// </summary>
        private string SQL_DELETE_BY_ORDERNO = "DELETE FROM " + Tb_Prefix + "Order_Items WHERE Order_No=@Order_No";

        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Order_Items SET " +
                                "Order_No=@Order_No,Item_Type=@Item_Type,Item_Category=@Item_Category,Item_Code=@Item_Code,Item_Name=@Item_Name,Unit=@Unit,Price=@Price,Quantity=@Quantity,Amount=@Amount,Remark=@Remark,Waiter_Code=@Waiter_Code,Waiter_Name=@Waiter_Name,Zuofa=@Zuofa,Donate_Flag=@Donate_Flag,Is_BackProcess=@Is_BackProcess,Biz_Status=@Biz_Status,Post_Date=@Post_Date" +
                            " WHERE RID=@RID";

        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Order_Items WHERE RID=@RID";

        /// <summary>
        /// Same text as SQL_GETENTITY; ExistsByID only tests whether it returns a row.
        /// </summary>
        private string SQL_EXISTS_BY_ID = "SELECT * FROM " + Tb_Prefix + "Order_Items WHERE RID=@RID";

        private string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "Order_Items WHERE Item_Name=@Item_Name";

        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Order_Items";

        /// <summary>
        /// GetDataListCnt appends a space and an optional "WHERE" clause to this text.
        /// </summary>
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Order_Items";

        #endregion

    }
}
