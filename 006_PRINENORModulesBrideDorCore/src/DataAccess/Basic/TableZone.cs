/*
 * Keeps rows of the prefixed Table_Zones table, keyed by Zone_Code and carrying Zone_Name, Status
 * and Shop_Code, by running SQL text and a paging stored procedure through SQLHelper. Insert and
 * Update take all four values from GetParameters, and UpdateStatus changes only Status. Delete,
 * ExistsByID and GetEntity share the single-key parameter from GetKeyParameter. Name existence is
 * scoped to one shop, so the same zone name may appear under different Shop_Code values. The list
 * and count methods splice caller-written filter and sort text after refusing filters that begin
 * with WHERE or AND, and every public method rethrows failures with the CODE_PATH prefix.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Basic
{
    /// <summary>
    /// 餐厅桌台区域(TableZone)
    /// </summary>
    public class TableZone : DAOBase
    {
          	
   		/// <summary>
   		/// Yields messages such as "DAL.TableZone.TableZone.Update(...):" followed by the caught
   		/// exception's message.
   		/// </summary>
   		private const string CODE_PATH = "DAL.TableZone.";   
   		/// <summary>
   		/// Static, so the prefix is captured when the type is first used. Every SQL string and the
   		/// paging table name are built from it.
   		/// </summary>
   		private static string Tb_Prefix = DBConfig.Tb_Prefix;

		/// <summary>
        /// 插入
        /// </summary> 
        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Table_Zones(Zone_Code,Zone_Name,Status,Shop_Code)VALUES(@Zone_Code,@Zone_Name,@Status,@Shop_Code)";
        #endregion
        /// <summary>
        /// Shared instance state written by Insert, Update and UpdateStatus and read by the
        /// two-argument GetDataList. What that query receives therefore depends on which of those
        /// ran last on this object.
        /// </summary>
        private SqlParameter[] parms;
        public bool Insert(TableZoneInfo entity)
        {
			try
			{
				parms = GetParameters(entity);
				// One inserted row makes ExecuteNonQuery return 1, so the result is true. Zero
				// affected rows gives false.
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);
				return result > 0 ? true : false;
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.Insert(...):"+ex.Message);
			}         
        }

		/// <summary>
        /// 删除一行数据
        /// </summary>
        /// <param name="Zone_Code">区域编码</param>
        #region SQL_DELETE
        private string SQL_DELETE = "DELETE FROM "+ Tb_Prefix + "Table_Zones WHERE Zone_Code=@Zone_Code";
        #endregion
        public bool Delete(string zone_Code)
        {
			try
			{
				// Local array, so this call does not disturb the shared parms field.
				SqlParameter[] parms = GetKeyParameter(zone_Code);
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, parms);
				// Deleting a code that does not exist affects 0 rows and returns false instead of
				// throwing.
				return result > 0 ? true : false;
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.Delete(...):"+ex.Message);
			}
        }

		/// <summary>
        /// 更新
        /// </summary>
        #region SQL_UPDATE
        private string SQL_UPDATE = "UPDATE "+ Tb_Prefix + "Table_Zones SET Zone_Code=@Zone_Code,Zone_Name=@Zone_Name,Status=@Status,Shop_Code=@Shop_Code WHERE Zone_Code=@Zone_Code";
        #endregion
        public bool Update(TableZoneInfo entity)
        {
			try
			{
				parms = GetParameters(entity);
				// Zone_Code is both set and matched, so it keep its value. Name, status and shop
				// are overwritten together from the entity, and a missing code yields false.
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
				return result > 0 ? true : false;
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.Update(...):"+ex.Message);
			}
        }

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="key">关键字</param>
		/// <param name="value">值</param>
		#region SQL_UPDATE_STATUS
        private string SQL_UPDATE_STATUS = "UPDATE " + Tb_Prefix + "Table_Zones SET Status=@Status WHERE Zone_Code=@Zone_Code";
        #endregion
		public bool UpdateStatus(string key, string value)
		{
			try
			{
				// key binds to @Zone_Code and value to @Status. UpdateStatus("Z01", "0") changes
				// only the Status of zone Z01, and an unknown code gives 0 rows and false. This
				// assignment replaces the shared parms field.
				parms = new SqlParameter[]
				{
					SQLHelper.MakeInParam("@Zone_Code",SqlDbType.VarChar,key),
					SQLHelper.MakeInParam("@Status",SqlDbType.VarChar,value)
				};
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_STATUS, parms);
				return result > 0 ? true : false;
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.UpdateStatus(...):"+ex.Message);
			}
		}
        
		/// <summary>
        /// 判断当前ID是否存在
        /// </summary>
        /// <param name="Zone_Code">区域编码</param>
        #region SQL_EXISTS_BY_ID
        private string SQL_EXISTS_BY_ID = "SELECT * FROM "+ Tb_Prefix + "Table_Zones WHERE Zone_Code=@Zone_Code";
        #endregion
		public bool ExistsByID(string zone_Code)
        {
			bool returnValue = false;
			try
			{
				SqlParameter[] parms = GetKeyParameter(zone_Code);
				SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parms);
                // Existence is decided by whether any first row comes back; column values are not
                // examined.
                if (reader.Read())
                {
					returnValue = true;
				}
				reader.Close();
				return returnValue;
			
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.ExistsByID(...):"+ex.Message);
			}
        }
        
		/// <summary>
        /// 判断当前Name是否存在
        /// </summary>
        /// <param name="Shop_Code">商户代码</param>
        /// <param name="Zone_Name">区域名称</param>
        #region SQL_EXISTS_BY_NAME
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM "+ Tb_Prefix + "Table_Zones WHERE Shop_Code=@Shop_Code AND Zone_Name=@Zone_Name";
        #endregion
		public bool ExistsByName(string shopCode, string zone_Name)
        {
			bool returnValue = false;
			try
			{
				// Both shop and name must match, so the check only detects a duplicate name within
				// the given shop.
				SqlParameter[] parms = new SqlParameter[]
				{
					SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
					SQLHelper.MakeInParam("@Zone_Name",SqlDbType.VarChar,zone_Name)
				};
				// Values travel as VarChar parameters, so quotes in a zone name cannot change the
				// statement text.
				SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms);
                if (reader.Read())
                {
					returnValue = true;
				}
				reader.Close();
				return returnValue;
			
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.ExistsByName(...):"+ex.Message);
			}
        }

        /// <summary>
        /// 根据代码，取得实体对象
        /// </summary>
        /// <param name="Zone_Code">区域编码</param>
        #region SQL_GETENTITY
        private string SQL_GETENTITY = "SELECT * FROM "+ Tb_Prefix + "Table_Zones WHERE Zone_Code=@Zone_Code";
        #endregion
        public TableZoneInfo GetEntity(string zone_Code)
        {
			// An unmatched code returns this blank entity rather than null, so callers must check
			// a field such as Zone_Code to tell found from not found.
			TableZoneInfo entity = new TableZoneInfo();

			try
			{
				SqlParameter[] parms = GetKeyParameter(zone_Code);
				SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);
				if(reader.Read())
				{
			        entity.Zone_Code = reader["Zone_Code"].ToString();
			        entity.Zone_Name = reader["Zone_Name"].ToString();
			        // A NULL Status in the database becomes an empty string through ToString.
			        entity.Status = reader["Status"].ToString();
			        entity.Shop_Code = reader["Shop_Code"].ToString();
				}
				reader.Close();
				return entity;
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.GetEntity(...):"+ex.Message);
			}
        }
        
        /// <summary>
        /// 取得所有实体对象
        /// </summary>
        /// <param name="sqlFilter">Sql筛选(注意:不可以以"where"开头,也不可以以"and"开头)</param>
        /// <param name="orderBy">排序(注意:不可以以"order by"开头)</param>
        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM "+ Tb_Prefix + "Table_Zones";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
			// Null becomes empty so that the upper-casing and trimming below never fail.
			sqlFilter = (sqlFilter ?? string.Empty);
            string sqlFilter_ = sqlFilter.ToUpper().Trim();
            // The check works on a trimmed upper-case copy, so "  And Status='1'" is refused as
            // well.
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
				// For filter "Shop_Code='S1'" and orderBy "Zone_Name", the text becomes SELECT *
				// FROM <prefix>Table_Zones WHERE 1=1 AND Shop_Code='S1' ORDER BY Zone_Name. The
				// caller's text is inserted as-is.
				sql += " WHERE 1=1 AND " + sqlFilter;
			}
			if (!string.IsNullOrEmpty(orderBy))
			{
				sql += " ORDER BY " + orderBy;
			}
			
			try
			{
				// The filter checks run before this try, so their exceptions are thrown without
				// the CODE_PATH prefix.
				DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, parms);
				return ds.Tables[0];
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.GetDataList(...):"+ex.Message);
			}
        }
        
        /// <summary>
        /// 取得所有实体对象
        /// </summary>
        /// <param name="currPage">当前页。如果全部显示,则参数输入"-1"</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="sqlFilter">Sql筛选(注意:不可以以"where"开头,也不可以以"and"开头)</param>
        /// <param name="orderBy">排序(注意:不可以以"order by"开头)</param>
        #region PRO_GETLIST
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion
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
			// Unlike the other tables' pager calls, the table name here is built from Tb_Prefix.
			// The filter and order strings are passed through for the procedure to apply, with
			// Zone_Code as the key column and the page numbers as Int.
			SqlParameter[] paramSearch = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"Table_Zones"),
                    SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
                    SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"Zone_Code"),
                    SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
					SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
					SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
			};
			
			try
			{
				// Uses the inherited ConnectionString from DAOBase rather than
				// DBConfig.ConnectionString, and returns the procedure's first result table.
				DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
				return ds.Tables[0];
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.GetDataList(...):"+ex.Message);
			}
		}
        
        /// <summary>
        /// 取得当前筛选条件下的记录数量
        /// </summary>
        /// <param name="sqlFilter">Sql筛选(注意:不可以以"where"开头,也不可以以"and"开头)</param>
        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM "+ Tb_Prefix + "Table_Zones";
        #endregion
		public int GetDataListCnt(string sqlFilter)
		{
			try
			{
				// Validation here is inside the try, so a refused filter comes out rewrapped with
				// the CODE_PATH and GetDataListCnt(...) prefix.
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
				
				if (!string.IsNullOrEmpty(sqlFilter))
				{
					sqlFilter = "WHERE " + sqlFilter;
				}
				// Filter "Status='1'" produces SELECT COUNT(*) FROM <prefix>Table_Zones WHERE
				// Status='1'. An empty filter leaves just a trailing space and counts all rows.
				string sql = SQL_GETLIST_CNT + " " + sqlFilter;
				// The scalar COUNT result is converted to int. This command passes no parameters.
				return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"TableZone.GetDataListCnt(...):"+ex.Message);
			}
        }

        /// <summary>
        /// The four parameter names must match the placeholders used by SQL_INSERT and SQL_UPDATE.
        /// </summary>
        private SqlParameter[] GetParameters(TableZoneInfo entity)
        {
            return new SqlParameter[]
                   {
					    SQLHelper.MakeInParam("@Zone_Code",SqlDbType.VarChar,entity.Zone_Code),
					    SQLHelper.MakeInParam("@Zone_Name",SqlDbType.VarChar,entity.Zone_Name),
					    SQLHelper.MakeInParam("@Status",SqlDbType.VarChar,entity.Status),
					    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,entity.Shop_Code)
				   };
        }

        private SqlParameter[] GetKeyParameter(string zone_Code)
        {
            return new SqlParameter[]
                   {
					    SQLHelper.MakeInParam("@Zone_Code",SqlDbType.VarChar,zone_Code)
                   };
        }
        
    }
}
