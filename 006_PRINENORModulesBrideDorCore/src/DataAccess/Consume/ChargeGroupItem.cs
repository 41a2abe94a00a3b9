/*
 * Reads and writes the item rows of a charge group in the prefixed Charge_Group_Items table, where
 * MasterID links each item to its group. Insert and DeleteByMasterID run on a SqlTransaction the
 * caller owns, so they commit or roll back with the caller's other work. Update and the read
 * methods open their own connection through SQLHelper. GetParameters maps an entity onto the named
 * parameters used by both the insert and the update, and GetKeyParameter builds the single @RID
 * parameter for lookups. The list and count methods append caller-supplied filter and order text
 * to fixed SELECT statements, and GetDataListWithPrice joins in the price from ChargeItem_Dict.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;


namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Consume
{
    /// <summary>
    /// 组合收费项目单元
    /// </summary>
    public class ChargeGroupItem : DAOBase
    {
        /// <summary>
        /// Starts every wrapped error message; for example, a failing Insert reports
        /// "DAL.ChargeGroupItem.ChargeGroupItem.Insert(...):" followed by the original exception's
        /// message.
        /// </summary>
        private const string CODE_PATH = "DAL.ChargeGroupItem.";

        #region 参数
        #region 定义表名和列参数
        /// <summary>
        /// Static, so it is read from DBConfig once, when the type is first used; a later change to
        /// DBConfig.Tb_Prefix does not reach the SQL strings built below.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;//DBConfig为数据库连接配置类，Tb_Prefix:表前缀
        #endregion

        #region 定义Sql和存储过程名称
        private string SQL_INSERT = "INSERT INTO "+Tb_Prefix+"Charge_Group_Items(MasterID,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity)VALUES(@MasterID,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Quantity)";//插入记录的Sql语句
        private string SQL_DELETE_BY_MASTERID = "DELETE FROM " + Tb_Prefix + "Charge_Group_Items WHERE MasterID=@MasterID";//删除记录的Sql语句
        /// <summary>
        /// Every column except RID is overwritten, MasterID included, so a changed MasterID on the
        /// entity moves the row to another group; RID only selects the row.
        /// </summary>
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Charge_Group_Items SET MasterID=@MasterID,Item_Type=@Item_Type,Item_Category=@Item_Category,Item_Code=@Item_Code,Item_Name=@Item_Name,Unit=@Unit,Price=@Price,Quantity=@Quantity WHERE RID=@RID";//更新记录的Sql语句
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Charge_Group_Items WHERE RID=@RID";//查询单条记录的Sql语句
        /// <summary>
        /// Only whether a row comes back matters; ExistsByID reads none of the selected columns.
        /// </summary>
        private string SQL_EXISTS_BY_ID = "SELECT * FROM " + Tb_Prefix + "Charge_Group_Items WHERE RID=@RID";
        /// <summary>
        /// Exact match on Item_Name across all groups, not limited to one MasterID.
        /// </summary>
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM "+Tb_Prefix+"Charge_Group_Items WHERE Item_Name=@Item_Name";//判断同名记录是否存在
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Charge_Group_Items";//查询记录的Sql语句
        /// <summary>
        /// Price here comes from the dictionary row, not the price stored on the group item, and an
        /// item whose Item_Code has no dictionary row is left out by the inner join.
        /// </summary>
        private string SQL_GETLIST_WITHPRICE = "SELECT gi.RID,gi.MasterID,gi.Item_Type,gi.Item_Category,gi.Item_Code,gi.Item_Name,gi.Unit,gi.Quantity,dict.Price FROM " + Tb_Prefix + "Charge_Group_Items gi INNER JOIN "+Tb_Prefix+"ChargeItem_Dict dict on gi.Item_Code=dict.Item_Code";//查询记录及字典价格的Sql语句
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Charge_Group_Items";
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";

        /// <summary>
        /// Instance state: Insert and Update write it on each call, and GetDataList and
        /// GetDataListWithPrice read it.
        /// </summary>
        private SqlParameter[] parms;//参数
        #endregion
        #endregion

        #region 基于SQL语句的方法

        /// <summary>
        /// 添加方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>是否成功</returns>
        public bool Insert(ChargeGroupItemInfo entity, SqlTransaction trans)
        {
            try
            {
                //添加参数
                parms = GetParameters(entity);

                // 执行添加的SQL语句
                int count = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, this.SQL_INSERT, parms);

                // Any positive affected-row count counts as success, and zero gives false.
                return count > 0;
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "ChargeGroupItem.Insert(...):" + ex.Message); }
        }

        /// <summary>
        /// 依据收费分组ID值删除方法
        /// </summary>
        /// <param name="masterID">收费分组ID</param>
        /// <returns>是否成功</returns>
        public bool DeleteByMasterID(int masterID, SqlTransaction trans)
        {
            try
            {
                //添加参数
                SqlParameter[] pars = new SqlParameter[]{                    
                  SQLHelper.MakeInParam("@MasterID",SqlDbType.Int, masterID)
                };

                // 执行删除的SQL语句
                int count = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, this.SQL_DELETE_BY_MASTERID, pars);

                // A false result does not by itself mean an error: a MasterID that has no item
                // rows also deletes 0 rows.
                return count > 0;
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "ChargeGroupItem.DeleteByMasterID(...):" + ex.Message); }
        }

        /// <summary>
        /// 更新方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>是否成功</returns>
        public bool Update(ChargeGroupItemInfo entity)
        {
            try
            {
                //添加参数
                parms = GetParameters(entity);

                // 执行更新的SQL语句
                int count = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, this.SQL_UPDATE, parms);

                return count > 0;
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "ChargeGroupItem.Update(...):" + ex.Message); }
        }

        /// <summary>
        /// 判断指定编号的记录在表中是否存在
        /// </summary>
        /// <param name="rID">记录编号</param>
        /// <returns>是否存在</returns>
        public bool ExistsByID(Int32 rID)
        {
            bool flag = false;
            try
            {
                SqlParameter[] parms = this.GetKeyParameter(rID);
                // The reader is opened only to test for a first row, and flag stays false when the
                // result set is empty.
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, this.SQL_EXISTS_BY_ID, parms);
                if (reader.Read())
                {
                    flag = true;
                }
                reader.Close();

                return flag;
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "ChargeGroupItem.ExistsByID(...):" + ex.Message); }
        }

        /// <summary>
        /// 判断指定名称的记录是否存在
        /// </summary>
        /// <param name="item_Name">项目名称</param>
        /// <returns>是否存在</returns>
        public bool ExistsByName(String item_Name)
        {
            bool flag = false;
            try
            {
                SqlParameter[] parms = { 
                    SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, item_Name) 
                };
                // One matching row is enough, so several items that share the name still give
                // true.
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, this.SQL_EXISTS_BY_NAME, parms);
                if (reader.Read())
                {
                    flag = true;
                }
                reader.Close();

                return flag;
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "ChargeGroupItem.ExistsByName(...):" + ex.Message); }
        }


        /// <summary>
        /// 查询单条记录
        /// </summary>
        /// <param name="rID">主键值</param>
        /// <returns>返回单条记录的实体对象</returns>
        public ChargeGroupItemInfo GetEntity(Int32 rID)
        {
            try
            {
                //定义一个实体对象
                ChargeGroupItemInfo entity = new ChargeGroupItemInfo();

                //查询条件的参数
                SqlParameter[] parms = GetKeyParameter(rID);
                // If no row matches, the new entity is returned with default property values (RID
                // 0) rather than null.
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, this.SQL_GETENTITY, parms);
                if (reader.Read())
                {
                    entity.RID = Convert.ToInt32(reader["RID"]);
                    entity.MasterID = Convert.ToInt32(reader["MasterID"]);
                    // A NULL text column becomes an empty string through ToString. A NULL in RID,
                    // MasterID, Price or Quantity makes Convert throw, and that error is rethrown
                    // wrapped.
                    entity.Item_Type = reader["Item_Type"].ToString();
                    entity.Item_Category = reader["Item_Category"].ToString();
                    entity.Item_Code = reader["Item_Code"].ToString();
                    entity.Item_Name = reader["Item_Name"].ToString();
                    entity.Unit = reader["Unit"].ToString();
                    entity.Price = Convert.ToDecimal(reader["Price"]);
                    entity.Quantity = Convert.ToDecimal(reader["Quantity"]);
                }
                reader.Close();

                return entity;
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "ChargeGroupItem.GetEntity(...):" + ex.Message); }
        }


        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">查询过滤条件</param>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Null becomes an empty filter. The checks run before the try block, so their
            // exceptions escape unwrapped; for example, " where MasterID=3" upper-cases and trims
            // to "WHERE MASTERID=3" and is rejected.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string filer = sqlFilter.ToUpper().Trim();

            //参数校验
            if (filer.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (filer.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            string strSQL = this.SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // With the filter "MasterID=3" the statement becomes "SELECT * FROM
                // <prefix>Charge_Group_Items WHERE 1=1 AND MasterID=3"; an empty filter adds no
                // WHERE at all.
                strSQL += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                // The order text is appended as given, for example "RID DESC".
                strSQL += " ORDER BY " + orderBy;
            }

            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, strSQL, parms);
                // The caller receives only the first table of the DataSet.
                return ds.Tables[0];
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "ChargeGroupItem.GetDataList(...):" + ex.Message); }
        }


        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">查询过滤条件</param>
        public DataTable GetDataListWithPrice(string sqlFilter, string orderBy)
        {
            // Same normalisation and unwrapped checks as GetDataList; only the base statement
            // differs.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string filer = sqlFilter.ToUpper().Trim();

            //参数校验
            if (filer.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (filer.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            string strSQL = this.SQL_GETLIST_WITHPRICE;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The filter follows the join, so a column found in both tables, such as Item_Code
                // or Price, must carry its alias, for example "gi.Item_Code='A01'"; the same holds
                // for orderBy.
                strSQL += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                strSQL += " ORDER BY " + orderBy;
            }

            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, strSQL, parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "ChargeGroupItem.GetDataListWithPrice(...):" + ex.Message); }
        }


        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">查询条件</param>
        /// <returns>总记录数</returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Unlike the list methods, these checks sit inside the try block, so a rejected
                // filter comes back wrapped with CODE_PATH.
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string filer = sqlFilter.ToUpper().Trim();

                //参数校验
                if (filer.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (filer.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // Only "WHERE " is prefixed here, so "MasterID=3" yields "SELECT COUNT(*) FROM
                    // <prefix>Charge_Group_Items WHERE MasterID=3"; an empty filter leaves just a
                    // trailing space.
                    sqlFilter = "WHERE " + sqlFilter;
                }
                string strSQL = this.SQL_GETLIST_CNT + " " + sqlFilter;

                // Uses ConnectionString, which this class does not declare, rather than
                // DBConfig.ConnectionString. COUNT(*) returns an int, which the cast relies on.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, strSQL);
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "ChargeGroupItem.GetDataListCnt(...):" + ex.Message); }
        }
        #endregion
        #region 公共方法

        /// <summary>
        /// 数据库字段与实体类属性之间的映射关系
        /// </summary>
        /// <param name="entity">实体类</param>
        /// <returns>参数集合</returns>
        private SqlParameter[] GetParameters(ChargeGroupItemInfo entity)
        {
            // Shared by the insert and the update; @RID is set from entity.RID even for an insert,
            // where the statement ignores it, while the update uses it only in its WHERE clause.
            SqlParameter[] parms =  { 
                           SQLHelper.MakeInParam("@RID", SqlDbType.Int,entity.RID),
                        SQLHelper.MakeInParam("@MasterID", SqlDbType.Int,entity.MasterID),
                        SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar,entity.Item_Type),
                        SQLHelper.MakeInParam("@Item_Category", SqlDbType.VarChar,entity.Item_Category),
                        SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar,entity.Item_Code),
                        SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar,entity.Item_Name),
                        SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar,entity.Unit),
                        SQLHelper.MakeInParam("@Price", SqlDbType.Decimal,entity.Price),
                    SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal,entity.Quantity) };
            return parms;
        }
        /// <summary>
        /// 获取主键参数
        /// </summary>
        /// <param name="rID">主键ID</param>
        /// <returns>参数集合</returns>
        private SqlParameter[] GetKeyParameter(int rID)
        {
            // The one key parameter used by ExistsByID and GetEntity; its name must match the @RID
            // placeholder in their SQL.
            SqlParameter[] parms =  { SQLHelper.MakeInParam("@RID", SqlDbType.Int,rID) };
            return parms;
        }
        #endregion
    }
}
