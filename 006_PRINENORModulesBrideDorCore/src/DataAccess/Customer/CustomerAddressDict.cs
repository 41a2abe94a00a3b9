/*
 * Reads and writes rows of the prefixed CustomerAddress_Dict table through SQLHelper, and each
 * public method makes its own call on DBConfig.ConnectionString or on the ConnectionString member
 * that this class uses without declaring it. Insert and Update turn an entity into named
 * parameters via GetParameters, while Delete and GetEntity bind only @RID via GetKeyParameter. The
 * list and count methods build SQL text from a caller-supplied filter fragment and ordering, or
 * pass them to the paging stored procedure. Failures are rethrown as a new Exception whose message
 * is a method path followed by the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.Customer;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Customer
{
	/// <summary>
	/// 客户地址字典表数据层。
	/// </summary>
	public class CustomerAddressDict: DAOBase
	{
		#region Construct Function

		public CustomerAddressDict()
		{			
		}

		#endregion

		#region Private Members

		private const string CODE_PATH = "DAL.CustomerAddressDict.";

		/// <summary>
		/// Static, so it is read from DBConfig once when the type initializes, before any instance
		/// field below concatenates it into a statement; later changes to DBConfig.Tb_Prefix do not
		/// reach these strings.
		/// </summary>
		private static string Tb_Prefix = DBConfig.Tb_Prefix;

		string SQL_INSERT=@"INSERT INTO "+Tb_Prefix+"CustomerAddress_Dict(Shop_Code,Shop_Name,Address,Input_Code)VALUES(@Shop_Code,@Shop_Name,@Address,@Input_Code)";
		
		string SQL_DELETE=@"DELETE FROM "+Tb_Prefix+"CustomerAddress_Dict WHERE RID=@RID";

		string SQL_UPDATE=@"UPDATE "+Tb_Prefix+"CustomerAddress_Dict SET Shop_Code=@Shop_Code,Shop_Name=@Shop_Name,Address=@Address,Input_Code=@Input_Code WHERE RID=@RID";


		string SQL_GETENTITY=@"SELECT * FROM "+Tb_Prefix+"CustomerAddress_Dict WHERE RID=@RID";

		/// <summary>
		/// Matches on the pair of shop code and address; Exists only checks whether at least one
		/// such row comes back.
		/// </summary>
		string SQL_EXISTS=@"SELECT * FROM "+Tb_Prefix+"CustomerAddress_Dict WHERE Shop_Code=@Shop_Code AND Address=@Address";		
		
		/// <summary>
		/// {0} is filled by string.Format in GetTopXDataList, e.g. topNum 20 gives SELECT TOP 20 *
		/// FROM &lt;prefix&gt;CustomerAddress_Dict.
		/// </summary>
		string SQL_GET_TOPX_LIST = "SELECT TOP {0} * FROM "+Tb_Prefix+"CustomerAddress_Dict";

		string SQL_GETLIST=@"SELECT * FROM "+Tb_Prefix+"CustomerAddress_Dict";

		string SQL_GETLIST_CNT=@"SELECT COUNT(*) FROM "+Tb_Prefix+"CustomerAddress_Dict";

		string PRO_GETLIST=@""+Tb_Prefix+"Pager201301";

		/// <summary>
		/// Holds the parameter array built by the most recent Insert or Update on this instance.
		/// </summary>
		private SqlParameter[] parms;

		#endregion

		#region ICRUD Members

		/// <summary>
		/// 插入一个实体。
		/// </summary>
		/// <param name="entity">实体对象</param>
		/// <returns>是否.</returns>
		public bool Insert(CustomerAddressDictInfo entity)
		{
			try
			{
				parms = GetParameters(entity);

				int effectCnt = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text ,SQL_INSERT, parms );

				// True only when the server reports at least one affected row.
				return effectCnt>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.CustomerAddressDict.CustomerAddressDict.Insert(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 根据指定的主键删除一个实体。
		/// </summary> 
		/// <returns>是否.</returns>
		public bool Delete(int rID)
		{
			try
			{
				SqlParameter[] keyparams = GetKeyParameter(rID);

				int effectCnt = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, keyparams );

				// A RID with no matching row yields false rather than an exception.
				return effectCnt>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.CustomerAddressDict.CustomerAddressDict.Delete(...)"+":" + ex.Message );
			}          
		}
	
		/// <summary>
		/// 根据指定的实体修改数据。
		/// </summary>
		/// <param name="entity">实体对象</param>
		/// <returns>是否.</returns>
		public bool Update(CustomerAddressDictInfo entity)
		{
			try
			{
				parms = GetParameters(entity);

				int effectCnt = SQLHelper.ExecuteNonQuery( DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms );

				return effectCnt>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.CustomerAddressDict.CustomerAddressDict.Update(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 存在性判断。
		/// </summary>
		/// <returns>是否.</returns>
		public bool Exists(string shopCode,string address)
		{
			bool result = false;

			try
			{
				SqlParameter[] Params = new SqlParameter[] 
				{
					SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
					SQLHelper.MakeInParam("@Address",SqlDbType.VarChar,address)
				};

				SqlDataReader reader = SQLHelper.ExecuteReader( DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS, Params );
 
				// Only the first row is read; any match makes the result true, and the reader is
				// closed before returning.
				if(reader.Read())
				{
					result = true;
				}
  
				reader.Close();

				return result;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.CustomerAddressDict.CustomerAddressDict.ExistsByName(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 根据指定的主键获取数据对象(实体)。
		/// </summary>
		/// <returns>数据对象(实体)</returns>
		public CustomerAddressDictInfo GetEntity(int rID)
		{
			// Created before the query, so an unknown RID returns this default-valued entity
			// instead of null; a caller detects a miss by its fields, not by a null check.
			CustomerAddressDictInfo entity = new CustomerAddressDictInfo();

			try
			{
				SqlParameter[] keyparams = GetKeyParameter(rID);
 
				SqlDataReader reader = SQLHelper.ExecuteReader( DBConfig.ConnectionString,CommandType.Text, SQL_GETENTITY, keyparams );
 
				if(reader.Read())
				{
					// Columns are copied by name; a NULL text column becomes an empty string,
					// since DBNull.ToString() returns empty.
					entity.RID=Convert.ToInt32(reader["RID"]);
					entity.Shop_Code=reader["Shop_Code"].ToString();
					entity.Shop_Name=reader["Shop_Name"].ToString();
					entity.Address=reader["Address"].ToString();
					entity.Input_Code=reader["Input_Code"].ToString();
				}
  
				reader.Close();

				return entity;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.CustomerAddressDict.CustomerAddressDict.GetEntity(...)"+":" + ex.Message );
			}
		}
	
		/// <summary>
		/// 按指定的返回行数查询的动态SQL语句获取数据列表。
		/// </summary>
		/// <param name="topNum">指定的返回行数</param>
		/// <param name="sqlFilter">sql条件表达式(当为空时则列出全部)</param>
		/// <returns></returns>
		public DataTable GetTopXDataList(int topNum, string sqlFilter, string orderBy )
		{
			// A null filter is treated as empty, which means no WHERE clause at all.
			sqlFilter = sqlFilter == null? string.Empty : sqlFilter;
			string tempStr = sqlFilter.ToUpper().Trim();

			// The filter must be a bare condition: after trimming and upper-casing, text beginning
			// with WHERE or AND is refused, because the method supplies its own WHERE 1=1 AND.
			// These checks run before the try block, so their messages reach the caller unwrapped.
			if(tempStr.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			if(tempStr.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}

			string tempSql = string.Format( SQL_GET_TOPX_LIST , topNum.ToString() );

			if( ! string.IsNullOrEmpty(sqlFilter) )
			{
				// Example: topNum 10, filter Shop_Code='S01' and orderBy RID DESC give SELECT TOP
				// 10 * FROM <prefix>CustomerAddress_Dict WHERE 1=1 AND Shop_Code='S01' ORDER BY
				// RID DESC; filter and ordering go in as raw SQL text.
				tempSql += " WHERE 1=1 AND " + sqlFilter;
			}				

			if( ! string.IsNullOrEmpty(orderBy) )
			{
				tempSql += " ORDER BY " + orderBy;
			}			
			
			try
			{
				DataSet ds = SQLHelper.ExecuteDataset( DBConfig.ConnectionString,CommandType.Text, tempSql ,parms );
				return ds.Tables[0];
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.CustomerAddressDict.ShopDict.GetTopXDataList(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 按指定的动态SQL语句获取数据列表，用于Winform，建议利用存储过程进行查询控制，这里提供动态SQL供扩展。
		/// </summary>
		/// <param name="sqlFilter">sql条件表达式(当为空时则列出全部)</param>
		/// <returns></returns>
		public DataTable GetDataList( string sqlFilter, string orderBy)
		{
			sqlFilter = sqlFilter == null? string.Empty : sqlFilter;
			string tempStr = sqlFilter.ToUpper().Trim();

			if(tempStr.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			if(tempStr.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}

			// Built the same way as in GetTopXDataList but with no TOP limit, so an empty filter
			// lists the whole table.
			string tempSql = SQL_GETLIST;

			if( ! string.IsNullOrEmpty(sqlFilter) )
			{
				tempSql += " WHERE 1=1 AND " + sqlFilter;
			}

			if( ! string.IsNullOrEmpty(orderBy) )
			{
				tempSql += " ORDER BY " + orderBy;
			}			
			
			try
			{
				DataSet ds = SQLHelper.ExecuteDataset( DBConfig.ConnectionString,CommandType.Text, tempSql ,parms );
				return ds.Tables[0];
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.CustomerAddressDict.CustomerAddressDict.GetDataList(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 按指定的动态SQL语句获取数据列表，用于WEB分页，利用存储过程进行查询控制。
		/// </summary>
		/// <param name="currPage">指定返回第N页数据</param>
		/// <param name="sqlFilter">sql条件表达式(当为空时则列出全部)</param>
		/// <returns></returns>
		public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
		{
			sqlFilter = sqlFilter == null? string.Empty : sqlFilter;
			string tempStr = sqlFilter.ToUpper().Trim();

			if(tempStr.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			if(tempStr.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}

			// The paging procedure receives the prefixed table name, the filter without WHERE, RID
			// as the key column, the ordering, and the page number and size; the filter checks
			// above apply here too.
			SqlParameter[] Params = new SqlParameter[]{	
														  SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"CustomerAddress_Dict"),
				                                          SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
														  SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID" ),
														  SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy ),
														  SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int, currPage),
														  SQLHelper.MakeInParam("@PageSize",SqlDbType.Int, pageSize),
													  };
			
			try
			{
				DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure,  PRO_GETLIST, Params);	

				// Only the first result table is returned.
				return ds.Tables[0];
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.CustomerAddressDict.CustomerAddressDict.GetDataList(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 按指定的动态SQL语句获取数据记录数量。
		/// </summary>
		/// <param name="sqlFilter">sql条件表达式(当为空时则总数量)</param>
		/// <returns></returns>
		public int GetDataListCnt(string sqlFilter)
		{
			try
			{
				// Here the filter checks sit inside the try block, so a rejected filter comes back
				// wrapped with the GetDataListCnt method path.
				sqlFilter = sqlFilter == null? string.Empty : sqlFilter;
				string tempStr = sqlFilter.ToUpper().Trim();

				if(tempStr.StartsWith("WHERE"))
				{
					throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
				}
				if(tempStr.StartsWith("AND"))
				{
					throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
				}
				if( ! string.IsNullOrEmpty(sqlFilter) )
				{
					// Unlike the list methods, no 1=1 is added: filter Address LIKE '%X%' gives
					// SELECT COUNT(*) FROM <prefix>CustomerAddress_Dict WHERE Address LIKE '%X%',
					// and an empty filter leaves only a trailing space.
					sqlFilter = "WHERE " + sqlFilter;
				}

				string tempSql = SQL_GETLIST_CNT + " " + sqlFilter;
 
				// COUNT(*) comes back as a boxed int, so the direct cast unboxes it.
				return (int)SQLHelper.ExecuteScalar( ConnectionString, CommandType.Text, tempSql);
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.CustomerAddressDict.CustomerAddressDict.GetDataListCnt(...)"+":" + ex.Message );
			}			
		}
		#endregion
		
		#region CRUD Methods

		#region GetParameters
		private SqlParameter[] GetParameters(CustomerAddressDictInfo entity)
		{
			SqlParameter[] Params = new SqlParameter[]
			{
				SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
				SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
				SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
				SQLHelper.MakeInParam("@Address", SqlDbType.VarChar, entity.Address),
				SQLHelper.MakeInParam("@Input_Code", SqlDbType.VarChar, entity.Input_Code)
			};

			return Params;
		}
		
		private SqlParameter[] GetKeyParameter(int rID)
		{			
			SqlParameter[] keyParams = new SqlParameter[]
			{																 
				SQLHelper.MakeInParam("@RID",SqlDbType.Int,rID),
			};
 
			return keyParams;
		}
		#endregion
		#endregion
	}
}
