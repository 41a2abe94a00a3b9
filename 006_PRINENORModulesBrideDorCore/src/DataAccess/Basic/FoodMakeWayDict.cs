/*
 * Reads and writes rows of the prefixed Food_MakeWay_Dict table, keyed by MakeWay_Code with a
 * MakeWay_Name column, by running SQL text and a paging stored procedure through SQLHelper. Insert
 * and Update take both values from GetParameters, while Delete, ExistsByID and GetEntity share the
 * single-key parameter from GetKeyParameter. The list and count methods splice caller-written
 * filter and sort text into the SQL after refusing filters that begin with WHERE or AND. Every
 * public method rethrows failures as a new Exception whose message starts with CODE_PATH.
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
    /// 菜品做法字典(FoodMakeWayDict)
    /// </summary>
    public class FoodMakeWayDict : DAOBase
    {
          	
   		/// <summary>
   		/// Prefix for rethrown messages. Combined with the method label it gives, for example,
   		/// "DAL.FoodMakeWayDict.FoodMakeWayDict.Insert(...):" followed by the inner message.
   		/// </summary>
   		private const string CODE_PATH = "DAL.FoodMakeWayDict.";   
   		/// <summary>
   		/// Static, so it is read once when the type is first used. Every SQL string below is built
   		/// from the prefix in effect at that moment.
   		/// </summary>
   		private static string Tb_Prefix = DBConfig.Tb_Prefix;

		/// <summary>
        /// 插入
        /// </summary> 
        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Food_MakeWay_Dict(MakeWay_Code,MakeWay_Name)VALUES(@MakeWay_Code,@MakeWay_Name)";
        #endregion
        /// <summary>
        /// Shared instance state. Insert and Update overwrite it, and the two-argument GetDataList
        /// passes whatever it holds, so what that query receives depends on earlier calls on the
        /// same object.
        /// </summary>
        private SqlParameter[] parms;
        public bool Insert(FoodMakeWayDictInfo entity)
        {
			try
			{
				parms = GetParameters(entity);
				// ExecuteNonQuery returns the affected-row count, so one inserted row gives 1 and
				// therefore true.
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);
				return result > 0 ? true : false;
			}
			catch(System.Exception ex)
			{
				// Only ex.Message is carried into the new exception; the caught exception object
				// itself is not attached.
				throw new Exception(CODE_PATH+"FoodMakeWayDict.Insert(...):"+ex.Message);
			}         
        }

		/// <summary>
        /// 删除一行数据
        /// </summary>
        /// <param name="MakeWay_Code">做法编码</param>
        #region SQL_DELETE
        private string SQL_DELETE = "DELETE FROM "+ Tb_Prefix + "Food_MakeWay_Dict WHERE MakeWay_Code=@MakeWay_Code";
        #endregion
        public bool Delete(string makeWay_Code)
        {
			try
			{
				// Uses a local array rather than the shared parms field, so this call leaves that
				// field as it was.
				SqlParameter[] parms = GetKeyParameter(makeWay_Code);
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, parms);
				// An unknown code affects 0 rows and yields false rather than an exception.
				return result > 0 ? true : false;
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"FoodMakeWayDict.Delete(...):"+ex.Message);
			}
        }

		/// <summary>
        /// 更新
        /// </summary>
        #region SQL_UPDATE
        private string SQL_UPDATE = "UPDATE "+ Tb_Prefix + "Food_MakeWay_Dict SET MakeWay_Code=@MakeWay_Code,MakeWay_Name=@MakeWay_Name WHERE MakeWay_Code=@MakeWay_Code";
        #endregion
        public bool Update(FoodMakeWayDictInfo entity)
        {
			try
			{
				parms = GetParameters(entity);
				// The SET clause writes MakeWay_Code back to the value the WHERE clause matches,
				// so the key stays the same and only MakeWay_Name changes. A missing code gives 0
				// rows and false.
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
				return result > 0 ? true : false;
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"FoodMakeWayDict.Update(...):"+ex.Message);
			}
        }

		/// <summary>
        /// 判断当前ID是否存在
        /// </summary>
        /// <param name="MakeWay_Code">做法编码</param>
        #region SQL_EXISTS_BY_ID
        private string SQL_EXISTS_BY_ID = "SELECT * FROM "+ Tb_Prefix + "Food_MakeWay_Dict WHERE MakeWay_Code=@MakeWay_Code";
        #endregion
		public bool ExistsByID(string makeWay_Code)
        {
			bool returnValue = false;
			try
			{
				SqlParameter[] parms = GetKeyParameter(makeWay_Code);
				SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parms);
                // Only whether a first row exists matters; none of the selected columns are read.
                if (reader.Read())
                {
					returnValue = true;
				}
				reader.Close();
				return returnValue;
			
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"FoodMakeWayDict.ExistsByID(...):"+ex.Message);
			}
        }
        
		/// <summary>
        /// 判断当前Name是否存在
        /// </summary>
        /// <param name="MakeWay_Name">做法名称</param>
        #region SQL_EXISTS_BY_NAME
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM "+ Tb_Prefix + "Food_MakeWay_Dict WHERE MakeWay_Name=@MakeWay_Name";
        #endregion
		public bool ExistsByName(string makeWay_Name)
        {
			bool returnValue = false;
			try
			{
				// The name is matched across the whole table with no further scope, and it is sent
				// as a VarChar parameter rather than spliced into the text.
				SqlParameter[] parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@MakeWay_Name",SqlDbType.VarChar,makeWay_Name)
				};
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
				throw new Exception(CODE_PATH+"FoodMakeWayDict.ExistsByName(...):"+ex.Message);
			}
        }

        /// <summary>
        /// 根据代码，取得实体对象
        /// </summary>
        /// <param name="MakeWay_Code">做法编码</param>
        #region SQL_GETENTITY
        private string SQL_GETENTITY = "SELECT * FROM "+ Tb_Prefix + "Food_MakeWay_Dict WHERE MakeWay_Code=@MakeWay_Code";
        #endregion
        public FoodMakeWayDictInfo GetEntity(string makeWay_Code)
        {
			// Created before the query, so an unknown code returns this empty entity instead of
			// null. Callers must inspect its fields to detect absence.
			FoodMakeWayDictInfo entity = new FoodMakeWayDictInfo();

			try
			{
				SqlParameter[] parms = GetKeyParameter(makeWay_Code);
				SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);
				if(reader.Read())
				{
			        // ToString on a database NULL yields an empty string, so NULL and empty values
			        // look the same to callers.
			        entity.MakeWay_Code = reader["MakeWay_Code"].ToString();
			        entity.MakeWay_Name = reader["MakeWay_Name"].ToString();
				}
				reader.Close();
				return entity;
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"FoodMakeWayDict.GetEntity(...):"+ex.Message);
			}
        }
        
        /// <summary>
        /// 取得所有实体对象
        /// </summary>
        /// <param name="sqlFilter">Sql筛选(注意:不可以以"where"开头,也不可以以"and"开头)</param>
        /// <param name="orderBy">排序(注意:不可以以"order by"开头)</param>
        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM "+ Tb_Prefix + "Food_MakeWay_Dict";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
			// Null becomes empty so that the ToUpper and Trim below cannot fail.
			sqlFilter = (sqlFilter ?? string.Empty);
            string sqlFilter_ = sqlFilter.ToUpper().Trim();
            // The comparison runs on the trimmed, upper-cased copy, so " where Code='1'" is
            // rejected just like "WHERE Code='1'".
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
				// With filter "MakeWay_Name='Steamed'" and orderBy "MakeWay_Code", the text
				// becomes SELECT * FROM <prefix>Food_MakeWay_Dict WHERE 1=1 AND
				// MakeWay_Name='Steamed' ORDER BY MakeWay_Code. Both strings are inserted
				// verbatim, not as parameters.
				sql += " WHERE 1=1 AND " + sqlFilter;
			}
			if (!string.IsNullOrEmpty(orderBy))
			{
				sql += " ORDER BY " + orderBy;
			}
			
			try
			{
				// The filter checks above run outside this try, so those two exceptions reach the
				// caller without the CODE_PATH prefix.
				DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, parms);
				return ds.Tables[0];
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"FoodMakeWayDict.GetDataList(...):"+ex.Message);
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
			// The procedure receives the literal table name "va_Food_MakeWay_Dict", which is not
			// built from Tb_Prefix. It also receives the raw filter and order text, the key
			// column, and currPage and pageSize as integers.
			SqlParameter[] paramSearch = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,"va_Food_MakeWay_Dict"),
                    SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
                    SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"MakeWay_Code"),
                    SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
					SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
					SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
			};
			
			try
			{
				// Uses the ConnectionString inherited from DAOBase instead of
				// DBConfig.ConnectionString, and returns only the first table of the procedure's
				// result.
				DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
				return ds.Tables[0];
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"FoodMakeWayDict.GetDataList(...):"+ex.Message);
			}
		}
        
        /// <summary>
        /// 取得当前筛选条件下的记录数量
        /// </summary>
        /// <param name="sqlFilter">Sql筛选(注意:不可以以"where"开头,也不可以以"and"开头)</param>
        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM "+ Tb_Prefix + "Food_MakeWay_Dict";
        #endregion
		public int GetDataListCnt(string sqlFilter)
		{
			try
			{
				// Here the checks sit inside the try, so a rejected filter surfaces with the
				// CODE_PATH and GetDataListCnt(...) prefix, unlike in GetDataList.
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
				// Filter "MakeWay_Code like 'A%'" gives SELECT COUNT(*) FROM
				// <prefix>Food_MakeWay_Dict WHERE MakeWay_Code like 'A%'. An empty filter leaves
				// only a trailing space, which counts every row.
				string sql = SQL_GETLIST_CNT + " " + sqlFilter;
				// ExecuteScalar returns the single COUNT value, which is converted to int. No
				// parameters are passed.
				return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"FoodMakeWayDict.GetDataListCnt(...):"+ex.Message);
			}
        }

        /// <summary>
        /// Parameter names must match the placeholders in SQL_INSERT and SQL_UPDATE; both values
        /// are sent as VarChar.
        /// </summary>
        private SqlParameter[] GetParameters(FoodMakeWayDictInfo entity)
        {
            return new SqlParameter[]
                   {
					    SQLHelper.MakeInParam("@MakeWay_Code",SqlDbType.VarChar,entity.MakeWay_Code),
					    SQLHelper.MakeInParam("@MakeWay_Name",SqlDbType.VarChar,entity.MakeWay_Name)
				   };
        }

        private SqlParameter[] GetKeyParameter(string makeWay_Code)
        {
            return new SqlParameter[]
                   {
					    SQLHelper.MakeInParam("@MakeWay_Code",SqlDbType.VarChar,makeWay_Code)
                   };
        }
        
    }
}
