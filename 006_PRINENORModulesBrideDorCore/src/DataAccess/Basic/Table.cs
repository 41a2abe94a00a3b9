/*
 * Reads and writes rows of the prefixed Tables table for one shop, where a row is keyed by shop
 * code plus table number. Single-row methods bind SqlParameters to fixed SQL strings, run them
 * through SQLHelper, and report success as "at least one row affected" or "a row was read". The
 * list methods build a derived-table query that joins each table to its zone. They then either run
 * it directly, hand it to a paging stored procedure, or wrap it in a COUNT(*). The appointment
 * variants first substitute the shop, date and timespan into a text query that drops tables
 * already booked for that slot. Each failure is rethrown as a plain Exception whose message is
 * prefixed with CODE_PATH and the method name.
 */
namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Basic
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using PRINENOR.Utils;
    #region 数据库表 va_Tables 的操作：DAL.Table类

    /// <summary>
    /// 数据库表 va_Tables 的操作：DAL.Table类。
    /// </summary>
    public class Table : DAOBase
    {
        #region private 定义了类内部使用的一些本类私有变量

        /// <summary>
        /// Prefix for rethrown messages. Because the methods append "Table.&lt;method&gt;(...):"
        /// after it, a failed insert reads "DAL.Table.Table.Insert(...):" followed by the original
        /// message.
        /// </summary>
        private const string CODE_PATH = "DAL.Table."; //[代码路径]，后面要加类名。
        /// <summary>
        /// Instance field that Insert, Update, UpdateStatus, UpdateBizStatus,
        /// UpdateAuthorizationCode, UpdateOrderNo, BindOrReleaseOrder, the two Exists methods and
        /// GetEntity overwrite with the parameters of the statement they are about to run. Delete
        /// and the paged list methods use local arrays instead.
        /// </summary>
        private SqlParameter[] parms;
        #endregion
        #region Insert(实体实例)
        /// <summary>
        /// 插入表数据
        /// </summary>
        /// <param name="entity">实体实例-实体对象数据容器</param>
        /// <returns>true:表写入成功;false:表插入失败！</returns>
        public Boolean Insert(Model.Basic.TableInfo entity)
        {
            try
            {
                // GetParameters supplies all eleven columns in the order SQL_INSERT names them, so
                // every column of the new row comes from the entity.
                parms = GetParameters(entity);//获取参数。
                // ExecuteNonQuery returns the affected-row count. A plain insert of one row gives
                // 1, so the method returns true; a duplicate key or other database error throws
                // rather than returning false.
                Int32 r = SQLHelper.ExecuteNonQuery(Config.DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);
                return (r > 0) ? true : false;
            }
            catch (Exception ex)
            {

                // Any error, including one from GetParameters, is replaced by a new Exception
                // carrying only the prefixed message text.
                throw new Exception(CODE_PATH + "Table.Insert(...):" + ex.Message);
            }

        }
        #endregion
        #region Delete(String shopCode, String table_No)
        /// <summary>
        /// 删除表数据
        /// </summary>
        /// <param name="shopCode">主键值1</param>
        /// <param name="table_No">主键值2</param>
        /// <returns>true:删除成功;false:删除失败！</returns>
        public Boolean Delete(string shopCode, string table_No)
        {
            try
            {
                // A local array is used here, so the shared parms field keeps whatever the
                // previous call stored.
                SqlParameter[] parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,table_No)
                 };
                Int32 r = SQLHelper.ExecuteNonQuery(Config.DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, parms);
                // Returns false when no row matched the shop code and table number, for example
                // when the table was already deleted.
                return (r > 0) ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Table.Delete(...):" + ex.Message);
            }
        }
        #endregion
        #region Update(实体实例)
        /// <summary>
        /// 更新表数据
        /// </summary>
        /// <param name="entity">实体实例-更新的实例对象(包含新数据和要更新的主键值)</param>
        /// <param name="oldTableNo"></param>
        /// <returns>true:更新成功;false:更新失败！</returns>
        public Boolean Update(Model.Basic.TableInfo entity, string oldTableNo)
        {
            try
            {
                // @Old_Table_No selects the row and @Table_No is its new value, so a table can be
                // renumbered. For example, entity.Table_No "A02" with oldTableNo "A01" moves row
                // A01 to A02 within the same shop. Shop_Code is only used to match the row, and
                // biz status, master table, order number and authorization code are left
                // untouched.
                parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, entity.Table_No),
                    SQLHelper.MakeInParam("@Table_Name",SqlDbType.VarChar, entity.Table_Name),
                    SQLHelper.MakeInParam("@Table_Status",SqlDbType.VarChar, entity.Table_Status),
                    SQLHelper.MakeInParam("@Zone_Code",SqlDbType.VarChar, entity.Zone_Code),
                    SQLHelper.MakeInParam("@Seating_Quantity",SqlDbType.Int, entity.Seating_Quantity),
                    SQLHelper.MakeInParam("@Table_Type",SqlDbType.VarChar, entity.Table_Type),
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar, entity.Shop_Code),
                    SQLHelper.MakeInParam("@Old_Table_No",SqlDbType.VarChar, oldTableNo)
                };
                Int32 r = SQLHelper.ExecuteNonQuery(Config.DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                // False means no row in this shop had the old table number.
                return (r > 0) ? true : false;
            }
            catch (Exception ex)
            {

                throw new Exception(CODE_PATH + "Table.Update(...):" + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Changes only Table_Status of one table in the shop. It returns false when that shop and
        /// table number pair does not exist.
        /// </summary>
        public Boolean UpdateStatus(string shopCode, string key, string value)
        {
            try
            {
                parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, key),
                    SQLHelper.MakeInParam("@Table_Status",SqlDbType.VarChar, value)
                };
                Int32 r = SQLHelper.ExecuteNonQuery(Config.DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_STATUS, parms);
                return (r > 0) ? true : false;
            }
            catch (Exception ex)
            {

                throw new Exception(CODE_PATH + "Table.UpdateStatus(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Runs on the caller's transaction, so the biz status change commits or rolls back
        /// together with the caller's other statements. The caller must commit and keep the
        /// connection open.
        /// </summary>
        public Boolean UpdateBizStatus(string shopCode, string key, string value, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, key),
                    SQLHelper.MakeInParam("@Table_Biz_Status",SqlDbType.VarChar, value)
                };
                // The transaction overload of ExecuteNonQuery is used here instead of a connection
                // string, so no separate connection is opened for this update.
                Int32 r = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_BIZ_STATUS, parms);
                return (r > 0) ? true : false;
            }
            catch (Exception ex)
            {

                throw new Exception(CODE_PATH + "Table.UpdateBizStatus(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Sets the table's Authorization_Code on its own connection, outside any transaction.
        /// </summary>
        public Boolean UpdateAuthorizationCode(string shopCode, string tableNo, string authorizationCode)
        {
            try
            {
                parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, tableNo),
                    SQLHelper.MakeInParam("@Authorization_Code",SqlDbType.VarChar, authorizationCode)
                };
                Int32 r = SQLHelper.ExecuteNonQuery(Config.DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_AUTHORIZATION_CODE, parms);
                return (r > 0) ? true : false;
            }
            catch (Exception ex)
            {

                throw new Exception(CODE_PATH + "Table.UpdateAuthorizationCode(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Like UpdateBizStatus, this writes Order_No inside the caller's transaction, which the
        /// caller later commits or rolls back.
        /// </summary>
        public Boolean UpdateOrderNo(string shopCode, string tableNo, string orderNo, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, tableNo),
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar, orderNo)
                };
                Int32 r = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_ORDERNO, parms);
                return (r > 0) ? true : false;
            }
            catch (Exception ex)
            {

                throw new Exception(CODE_PATH + "Table.UpdateOrderNo(...):" + ex.Message);
            }
        }


        /// <summary>
        /// Writes the order number and the biz status in one UPDATE inside the caller's
        /// transaction, so the two columns change together. Whether this binds or releases depends
        /// only on the values the caller passes.
        /// </summary>
        public Boolean BindOrReleaseOrder(string shopCode, string tableNo, string orderNo,string tableBizStatus, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, tableNo),
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar, orderNo),
                    SQLHelper.MakeInParam("@Table_Biz_Status",SqlDbType.VarChar, tableBizStatus)
                };
                Int32 r = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_BIND_ORDERNO, parms);
                return (r > 0) ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Table.BindOrReleaseOrder(...):" + ex.Message);
            }
        }
        #region ExistsByID(...)
        /// <summary>
        /// 获取表是否存在
        /// </summary>
        /// <param name="shopCode">主键值1</param>
        /// <param name="table_No">主键值2</param>
        /// <returns>true:存在;false:不存在！</returns>
        public Boolean ExistsByID(string shopCode, string table_No)
        {
            // Stays false unless the query returns at least one row.
            Boolean exists = false;

            try
            {
                parms = new SqlParameter[] { 
                         SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar, shopCode),
                         SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, table_No)
                     };

                // SQL_EXISTS_BY_ID selects full rows, but only whether a first row can be read is
                // used.
                SqlDataReader dr = SQLHelper.ExecuteReader(Config.DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parms);
                if (dr.Read()) { exists = true; }
                // The reader is closed before returning so its connection is released.
                dr.Close();

                return exists;
            }
            catch (Exception ex)
            {

                throw new Exception(CODE_PATH + "Table.ExistsByID(...):" + ex.Message);
            }
        }
        #endregion
        #region ExistsByName(...)
        /// <summary>
        /// 获取表是否存在
        /// </summary>
        /// <param name="shopCode">门店编号</param>
        /// <param name="table_Name">桌台名称</param>
        /// <returns>true:存在;false:不存在！</returns>
        public Boolean ExistsByName(string shopCode, string table_Name)
        {
            // ExistsByName matches on shop code and name, so the same name in another shop does
            // not count.
            Boolean exists = false;

            try
            {
                parms = new SqlParameter[] { 
                         SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar, shopCode),
                         SQLHelper.MakeInParam("@Table_Name",SqlDbType.VarChar, table_Name)
                     };

                // Runs SQL_EXISTS_BY_NAME and tests for a first row, the same way ExistsByID does.
                SqlDataReader dr = SQLHelper.ExecuteReader(Config.DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms);
                if (dr.Read()) { exists = true; }
                dr.Close();

                return exists;
            }
            catch (Exception ex)
            {

                throw new Exception(CODE_PATH + "Table.ExistsByName(...):" + ex.Message);
            }
        }
        #endregion

        #region GetEntity(String shopCode, String table_No)

        /// <summary>
        /// 根据主键，获取某实例的信息。
        /// </summary>
        /// <param name="shopCode">主键值1</param>
        /// <param name="table_No">主键值2</param>
        /// <returns>实体实例(未找到数据时为空实例)</returns>
        public Model.Basic.TableInfo GetEntity(string shopCode, string table_No)
        {
            // Created before the query, so a missing row yields this default instance rather than
            // null. Callers must check a field such as Table_No to tell found from not found.
            Model.Basic.TableInfo entity = new Model.Basic.TableInfo();

            try
            {
                parms = new SqlParameter[] { 
                         SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar, shopCode),
                         SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, table_No)
                     };
                SqlDataReader dr = SQLHelper.ExecuteReader(Config.DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);
                // Only the first row is read; the shop code plus table number pair is expected to
                // match at most one row.
                if (dr.Read())
                {
                    // A DBNull column becomes an empty string through ToString, so nullable text
                    // columns come back as "".
                    entity.Table_No = dr["Table_No"].ToString();
                    entity.Table_Name = dr["Table_Name"].ToString();
                    entity.Table_Status = dr["Table_Status"].ToString();
                    entity.Table_Biz_Status = dr["Table_Biz_Status"].ToString();
                    entity.Master_Table_No = dr["Master_Table_No"].ToString();
                    entity.Order_No = dr["Order_No"].ToString();
                    entity.Zone_Code = dr["Zone_Code"].ToString();
                    // Convert.ToInt32 throws InvalidCastException on DBNull, so a row with no
                    // Seating_Quantity ends in the wrapped exception instead of a value.
                    entity.Seating_Quantity = Convert.ToInt32(dr["Seating_Quantity"]);
                    entity.Table_Type = dr["Table_Type"].ToString();
                    entity.Authorization_Code=dr["Authorization_Code"].ToString();
                    entity.Shop_Code = dr["Shop_Code"].ToString();

                }
                dr.Close();
                // Returned after the reader is closed, whether or not a row was found.
                return entity;
            }
            catch (Exception ex)
            {

                throw new Exception(CODE_PATH + "Table.GetEntity(...):" + ex.Message);
            }
        }
        #endregion    
        #region GetDataList(....)无返回数据分页版本(带sqlFilter、orderBy过滤条件的实现)
        /// <summary>
        /// 获取数据DataTable。
        /// 无返回数据分页版本(带sqlFilter、orderBy过滤条件的实现)。
        /// </summary>
        /// <param name="sqlFilter">参数化;0=1 表示without Filter</param>
        /// <param name="orderBy">ASC/DESC</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // A null filter is treated as empty, so no WHERE clause is added.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            // The check works on the trimmed upper-case text. "  where Zone_Code='A'" is rejected,
            // and so is any filter whose first characters happen to be AND or WHERE.
            string upperFilter = sqlFilter.ToUpper().Trim();
            // These checks sit outside the try block, so their messages reach the caller without
            // the CODE_PATH prefix.
            if (upperFilter.StartsWith("WHERE")) { throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！"); }
            if (upperFilter.StartsWith("AND")) { throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！"); }
            string sql = SQL_GETLIST;
            // For example, filter "Zone_Code='A'" with orderBy "Table_No ASC" gives SQL_GETLIST +
            // " WHERE 1=1 AND Zone_Code='A' ORDER BY Table_No ASC". The filter text is appended to
            // the SQL as-is.
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            // orderBy must be a complete column list with direction, without the ORDER BY
            // keywords.
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }

            try
            {

                // The whole result set comes back in one DataTable, with no paging.
                DataSet ds = SQLHelper.ExecuteDataset(Config.DBConfig.ConnectionString, CommandType.Text, sql, parms);
                // The first table of the DataSet holds the query's rows.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Table.GetDataList(...):" + ex.Message);
            }
        }
        #endregion        
        #region GetDataList(...)带分页版本(带sqlFilter、orderBy过滤条件的实现)
        /// <summary>
        /// 获取数据DataTable。
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="sqlFilter">参数化;0=1 表示without Filter</param>
        /// <param name="orderBy">ASC/DESC</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // Same null handling and prefix checks as the unpaged overload. The filter is then
            // passed to the procedure as a parameter instead of being concatenated here.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string upperFilter = sqlFilter.ToUpper().Trim();
            if (upperFilter.StartsWith("WHERE")) { throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！"); }
            if (upperFilter.StartsWith("AND")) { throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！"); }
            // The list query is wrapped in parentheses so the paging procedure can use it as a
            // derived table in its FROM clause.
            string tableName = "(" + SQL_GETLIST + ")";
            // Table_No is passed as the key field the procedure pages on.
            SqlParameter[] parm = new SqlParameter[]{
				SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,tableName),
                SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
				SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"Table_No"),
				SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),//这里的orderBy不能以Order还是sOrder开头。
				SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
				SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
			};

            try
            {
                // Uses the ConnectionString member rather than Config.DBConfig.ConnectionString,
                // and runs PRO_GETLIST as a stored procedure.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parm);

                // Only the first result table is returned; any further result sets from the
                // procedure are dropped.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Table.GetDataList(...):" + ex.Message);
            }
        }
        #endregion
        #region GetDataListCnt(...)
        /// <summary>
        /// 获取数据数目。
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public Int32 GetDataListCnt(string sqlFilter)
        {
            // Unlike the list methods, the filter checks here are inside the try block, so their
            // messages come back with the CODE_PATH prefix.
            try
            {
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string upperFilter = sqlFilter.ToUpper().Trim();
                if (upperFilter.StartsWith("WHERE")) { throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！"); }
                if (upperFilter.StartsWith("AND")) { throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！"); }
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // Here the filter gets a bare WHERE with no "1=1 AND", because it is appended
                    // after the aliased derived table.
                    sqlFilter = "WHERE " + sqlFilter;
                }

                // Gives "SELECT COUNT(*) FROM (" + SQL_GETLIST + ") as t". With filter
                // "Zone_Code='A'" the final text ends " WHERE Zone_Code='A'"; with an empty filter
                // only a trailing space is added.
                string sql = string.Format(SQL_GETLIST_CNT, "(" + SQL_GETLIST + ") as t");
                sql = sql + " " + sqlFilter;
                Object result = SQLHelper.ExecuteScalar(ConnectionString, System.Data.CommandType.Text, sql);
                // COUNT(*) returns a SQL int, which ExecuteScalar boxes as Int32, so the direct
                // unboxing cast matches.
                return (Int32)result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Table.GetDataListCnt(...):" + ex.Message);
            }
        }
        #endregion
        #region 根据list取实体的参数==>GetParameters(Model.Basic.TableInfo entity)
        /// <summary>
        /// 根据list取对应的参数。
        /// </summary>
        /// <param name="entity">实体实例-实体对象数据容器</param>
        /// <returns>参数</returns>
        private SqlParameter[] GetParameters(Model.Basic.TableInfo entity)
        {
            // This local array shadows the parms field, so building insert parameters does not
            // change the field by itself; Insert stores the result there.
            SqlParameter[] parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,entity.Table_No),
                    SQLHelper.MakeInParam("@Table_Name",SqlDbType.VarChar,entity.Table_Name),
                    SQLHelper.MakeInParam("@Table_Status",SqlDbType.VarChar,entity.Table_Status),
                    SQLHelper.MakeInParam("@Table_Biz_Status",SqlDbType.VarChar,entity.Table_Biz_Status),
                    SQLHelper.MakeInParam("@Master_Table_No",SqlDbType.VarChar,entity.Master_Table_No),
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,entity.Order_No),
                    SQLHelper.MakeInParam("@Zone_Code",SqlDbType.VarChar,entity.Zone_Code),
                    SQLHelper.MakeInParam("@Seating_Quantity",SqlDbType.Int,entity.Seating_Quantity),
                    SQLHelper.MakeInParam("@Table_Type",SqlDbType.VarChar,entity.Table_Type),
                SQLHelper.MakeInParam("@Authorization_Code",SqlDbType.VarChar,entity.Authorization_Code),
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,entity.Shop_Code)
              
                };
            return parms;
        }


        /// <summary>
        /// Builds a one-element array for Table_No alone, without the shop code.
        /// </summary>
        private SqlParameter[] GetKeyParameter(string table_No)
        {
            SqlParameter[] parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,table_No)
                };
            return parms;
        }

        #endregion

        #region SQL变量
        /// <summary>
        /// Lists eleven columns and eleven placeholders in the same order as GetParameters.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Tables(Table_No,Table_Name,Table_Status,Table_Biz_Status,Master_Table_No,Order_No,Zone_Code,Seating_Quantity,Table_Type,Authorization_Code,Shop_Code)"
                                  + "VALUES(@Table_No,@Table_Name,@Table_Status,@Table_Biz_Status,@Master_Table_No,@Order_No,@Zone_Code,@Seating_Quantity,@Table_Type,@Authorization_Code,@Shop_Code)";
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Tables WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        /// <summary>
        /// Renumbering through this statement changes the key column that other rows or orders may
        /// reference by Table_No.
        /// </summary>
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Tables SET Table_No=@Table_No,Table_Name=@Table_Name,Table_Status=@Table_Status,Zone_Code=@Zone_Code,Seating_Quantity=@Seating_Quantity,Table_Type=@Table_Type WHERE Shop_Code=@Shop_Code AND Table_No=@Old_Table_No";
        private string SQL_UPDATE_STATUS = "UPDATE " + Tb_Prefix + "Tables SET Table_Status=@Table_Status WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        /// <summary>
        /// Changes only the biz status column, leaving Table_Status as it is.
        /// </summary>
        private string SQL_UPDATE_BIZ_STATUS = "UPDATE " + Tb_Prefix + "Tables SET Table_BIZ_Status=@Table_BIZ_Status WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        private string SQL_UPDATE_AUTHORIZATION_CODE = "UPDATE " + Tb_Prefix + "Tables SET Authorization_Code=@Authorization_Code WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        private string SQL_UPDATE_ORDERNO = "UPDATE " + Tb_Prefix + "Tables SET Order_No=@Order_No WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        /// <summary>
        /// Sets both columns in one statement, so a reader never sees the new order number with the
        /// old biz status.
        /// </summary>
        private string SQL_BIND_ORDERNO = "UPDATE " + Tb_Prefix + "Tables SET Order_No=@Order_No,Table_BIZ_STATUS=@Table_Biz_Status WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Tables WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        /// <summary>
        /// Same text as SQL_GETENTITY; the exists check only looks for a row.
        /// </summary>
        private string SQL_EXISTS_BY_ID = "SELECT * FROM " + Tb_Prefix + "Tables WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "Tables WHERE Shop_Code=@Shop_Code AND Table_Name=@Table_Name";
        /// <summary>
        /// Every table is kept by the LEFT JOIN, with a null Zone_Name when it has no matching
        /// zone. The zone's shop code is aliased Zone_Shop_Code so it does not clash with the
        /// table's own Shop_Code. The join matches on Zone_Code only.
        /// </summary>
        private string SQL_GETLIST = "SELECT * FROM (SELECT t.*,tz.Zone_Name,tz.Shop_Code as Zone_Shop_Code FROM " + Tb_Prefix + "Tables t LEFT JOIN " + Tb_Prefix + "Table_Zones tz on t.Zone_Code=tz.Zone_Code) AS T";
        /// <summary>
        /// {0} is filled by string.Format with the parenthesised list query and its alias.
        /// </summary>
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM {0}";
        /// <summary>
        /// Name of the paging stored procedure, built with the same table prefix as the other
        /// statements.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";

        /// <summary>
        /// Named placeholders in braces are filled with string.Replace, not string.Format. The
        /// query keeps the shop's tables whose Table_No has no appointment on that date and
        /// timespan. Table names are written out here instead of using Tb_Prefix.
        /// </summary>
        private string SQL_GETLIST_NOAPPOINTMENT = @"SELECT * FROM (SELECT t.*,tz.Zone_Name,tz.Shop_Code as Zone_Shop_Code FROM va_Tables t LEFT JOIN va_Table_Zones tz on t.Zone_Code=tz.Zone_Code) AS T WHERE Shop_Code='{ShopCode}' AND Table_No Not IN(
SELECT Table_No FROM va_Appointments where Shop_Code='{ShopCode}' ANd Appointment_Date='{AppointmentDate}' and Appointment_Timespan='{AppointmentTimespan}'
)";
        /// <summary>
        /// Same COUNT(*) wrapper as SQL_GETLIST_CNT, used for the appointment-filtered query.
        /// </summary>
        private string SQL_GETLIST_NOAPPOINTMENT_CNT = "SELECT COUNT(*) FROM {0}";

        /// <summary>
        /// Static fields are initialised before any instance exists, so the instance SQL strings
        /// above read the configured prefix when a Table is created.
        /// </summary>
        private static string Tb_Prefix = Config.DBConfig.Tb_Prefix;
        #endregion

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted literal, e.g. O'B becomes
        /// O''B. A null value returns null, and string.Replace with a null replacement deletes the
        /// placeholder, leaving an empty literal ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Paged like GetDataList(int,int,string,string), but the source is the query that excludes
        /// tables booked for the given slot. sqlFilter and orderBy are passed to the procedure
        /// unchanged.
        /// </summary>
        public DataTable GetDataList_NoAppointment(int currPage, int pageSize, string sqlFilter, string orderBy,string shopCode,DateTime appointmentDate,string appointmentTimespan)
        {
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string upperFilter = sqlFilter.ToUpper().Trim();
            if (upperFilter.StartsWith("WHERE")) { throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！"); }
            if (upperFilter.StartsWith("AND")) { throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！"); }

            // Shop code and timespan are quote-escaped before insertion because they go into
            // quoted literals inside the SQL text.
            string sqlNoAppointment = SQL_GETLIST_NOAPPOINTMENT.Replace("{ShopCode}", EscapeSqlLiteral(shopCode));
            // The date is written in invariant yyyy-MM-dd form, so the literal does not depend on
            // the thread's culture. Only the date part is used, and the time of day is dropped.
            sqlNoAppointment = sqlNoAppointment.Replace("{AppointmentDate}", appointmentDate.ToString("yyyy-MM-dd",System.Globalization.CultureInfo.InvariantCulture));
            sqlNoAppointment = sqlNoAppointment.Replace("{AppointmentTimespan}", EscapeSqlLiteral(appointmentTimespan));

            // Parenthesised so the paging procedure can use the substituted query as a derived
            // table, as the unpaged-source overload does.
            string tableName = "(" + sqlNoAppointment + ")";
            SqlParameter[] parm = new SqlParameter[]{
				SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,tableName),
                SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
				SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"Table_No"),
				SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),//这里的orderBy不能以Order还是sOrder开头。
				SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
				SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
			};

            try
            {
                // Uses the same PRO_GETLIST procedure and parameters as the other paged list, only
                // with a different @TableName.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parm);

                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Table.GetDataList_NoAppointment(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取数据数目。
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public Int32 GetDataListCnt_NoAppointment(string sqlFilter, string shopCode, DateTime appointmentDate, string appointmentTimespan)
        {
            try
            {
                // Null becomes empty, and the same AND/WHERE prefix checks apply inside the try
                // block.
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string upperFilter = sqlFilter.ToUpper().Trim();
                if (upperFilter.StartsWith("WHERE")) { throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！"); }
                if (upperFilter.StartsWith("AND")) { throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！"); }
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }

                // Substitutes the same three values, in the same way, as
                // GetDataList_NoAppointment, so the count matches the rows that method pages
                // through.
                string sqlNoAppointment = SQL_GETLIST_NOAPPOINTMENT.Replace("{ShopCode}", EscapeSqlLiteral(shopCode));
                sqlNoAppointment = sqlNoAppointment.Replace("{AppointmentDate}", appointmentDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
                sqlNoAppointment = sqlNoAppointment.Replace("{AppointmentTimespan}", EscapeSqlLiteral(appointmentTimespan));


                // Wraps the substituted query as "(...) as t" under COUNT(*), and the optional
                // "WHERE filter" follows.
                string sql = string.Format(SQL_GETLIST_NOAPPOINTMENT_CNT, "(" + sqlNoAppointment + ") as t");
                sql = sql + " " + sqlFilter;
                Object result = SQLHelper.ExecuteScalar(ConnectionString, System.Data.CommandType.Text, sql);
                // COUNT(*) comes back as a boxed Int32, so it is unboxed directly.
                return (Int32)result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Table.GetDataListCnt_NoAppointment(...):" + ex.Message);
            }
        }
    }
    #endregion
}
