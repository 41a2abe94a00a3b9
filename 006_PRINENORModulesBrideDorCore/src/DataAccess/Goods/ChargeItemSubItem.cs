/*
 * Stores and reads sub-item rows of the prefixed ChargeItem_SubItems table, each tied to a parent
 * through Master_Item_Code and carrying price, quantity and cost decimals. Insert,
 * DeleteByMasterItemCode and GetDataList_By_Order run on a SqlTransaction supplied by the caller,
 * so they share its connection and its commit or rollback. Update, the Exists checks, GetEntity
 * and the other list methods make their own calls on a connection string. GetParameters maps an
 * entity onto the ten named parameters used by insert and update, and failures are rethrown as new
 * Exceptions prefixed with a method path.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Goods
{
	public class ChargeItemSubItem: DAOBase
	{
		#region Construct Function

		public ChargeItemSubItem()
		{			
		}

		#endregion

		#region Private Members

		private const string CODE_PATH = "DAL.ChargeItemSubItem.";

		/// <summary>
		/// Static, so it is read once at type initialization, before the instance statement strings
		/// below are concatenated from it.
		/// </summary>
		private static string Tb_Prefix = DBConfig.Tb_Prefix;

		string SQL_INSERT=@"INSERT INTO "+Tb_Prefix+"ChargeItem_SubItems(Master_Item_Code,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Purchase_Price,Quantity,Costs)VALUES(@Master_Item_Code,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Purchase_Price,@Quantity,@Costs)";
		
		/// <summary>
		/// Removes every sub-item of one parent in a single statement, not one row.
		/// </summary>
		string SQL_DELETE_BY_MASTERITEMCODE=@"DELETE FROM "+Tb_Prefix+"ChargeItem_SubItems WHERE Master_Item_Code=@Master_Item_Code";

		string SQL_UPDATE=@"UPDATE "+Tb_Prefix+"ChargeItem_SubItems SET Master_Item_Code=@Master_Item_Code,Item_Type=@Item_Type,Item_Category=@Item_Category,Item_Code=@Item_Code,Item_Name=@Item_Name,Unit=@Unit,Purchase_Price=@Purchase_Price,Quantity=@Quantity,Costs=@Costs WHERE RID=@RID";


		string SQL_GETENTITY=@"SELECT * FROM "+Tb_Prefix+"ChargeItem_SubItems WHERE RID=@RID";

		/// <summary>
		/// Same text as SQL_GETENTITY; ExistsByID only asks whether a row comes back.
		/// </summary>
		string SQL_EXISTS_BY_ID = @"SELECT * FROM "+Tb_Prefix+"ChargeItem_SubItems WHERE RID=@RID";

		/// <summary>
		/// Matches on the name alone, across all parents.
		/// </summary>
		string SQL_EXISTS_BY_NAME = @"SELECT * FROM "+Tb_Prefix+"ChargeItem_SubItems WHERE Item_Name=@Item_Name";

		string SQL_GETLIST=@"SELECT * FROM "+Tb_Prefix+"ChargeItem_SubItems";

		/// <summary>
		/// Same text as SQL_GETLIST; GetDataList_By_Order differs from GetDataList only in running
		/// it on the caller's transaction.
		/// </summary>
		string SQL_GETLISTBY_ORDER = @"SELECT * FROM "+Tb_Prefix+"ChargeItem_SubItems";
		
		string SQL_GETLIST_CNT=@"SELECT COUNT(*) FROM "+Tb_Prefix+"ChargeItem_SubItems";
		

		string PRO_GETLIST=@""+Tb_Prefix+"Pager201301";

		/// <summary>
		/// Holds the parameters of the most recent Insert or Update made through this instance.
		/// </summary>
		private SqlParameter[] parms;

		#endregion

		#region ICRUD Members

		/// <summary>
		/// 插入一个实体。
		/// </summary>
		/// <param name="entity">实体对象</param>
		/// <returns>是否.</returns>
		public bool Insert(ChargeItemSubItemInfo entity, SqlTransaction trans)
		{
			try
			{
				parms = GetParameters(entity);

				// Running on trans ties this insert to the caller's commit or rollback, together
				// with the other work on that transaction.
				int effectCnt = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms );

				// True only when at least one row was inserted.
				return effectCnt>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.Insert(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 根据所属附加费项目编码删除一个实体。
		/// </summary> 
		/// <returns>是否.</returns>
		public bool DeleteByMasterItemCode(string masterItemCode, SqlTransaction trans)
		{
			try
			{
				SqlParameter[] keyparams = new SqlParameter[] 
				{
					SQLHelper.MakeInParam("@Master_Item_Code",SqlDbType.VarChar,masterItemCode)
				};

				// The affected count is ignored, so a parent with no sub-items still returns true;
				// false is never returned, and a failure surfaces only as an exception.
				SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_BY_MASTERITEMCODE, keyparams );

				return true;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.DeleteByMasterItemCode(...)"+":" + ex.Message );
			}          
		}

		/// <summary>
		/// 根据指定的实体修改数据。
		/// </summary>
		/// <param name="entity">实体对象</param>
		/// <returns>是否.</returns>
		public bool Update(ChargeItemSubItemInfo entity)
		{
			try
			{
				parms = GetParameters(entity);

				// Runs on its own connection, outside any transaction the caller holds, and finds
				// the row by entity.RID.
				int effectCnt = SQLHelper.ExecuteNonQuery( DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms );

				return effectCnt>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.Update(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 是否存在指定的条目。
		/// </summary>
		/// <param name="rID">ID(编号)</param>
		/// <returns></returns>
		public bool ExistsByID(int rID)
		{
			bool result = false;

			try
			{
				SqlParameter[] Params = GetKeyParameter(rID);
 
				SqlDataReader reader = SQLHelper.ExecuteReader( DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, Params );
 
				// Any returned row makes the result true; the reader is closed before returning.
				if(reader.Read())
				{
					result = true;
				}
  
				reader.Close();

				return result;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.ExistsByID(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 是否存在指定的条目。
		/// </summary>
		/// <param name="item_Name">条目名称</param>
		/// <returns></returns>
		public bool ExistsByName(string item_Name)
		{
			bool result = false;

			try
			{
				SqlParameter[] Params = new SqlParameter[] 
				{
					SQLHelper.MakeInParam("@Item_Name",SqlDbType.VarChar,item_Name)
				};

				SqlDataReader reader = SQLHelper.ExecuteReader( DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, Params );
 
				// A name used by any sub-item of any parent counts as existing.
				if(reader.Read())
				{
					result = true;
				}
  
				reader.Close();

				return result;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.ExistsByName(...)"+":" + ex.Message );
			}
		}

		/// <summary>
		/// 根据指定的主键获取数据对象(实体)。
		/// </summary>
		/// <returns>数据对象(实体)</returns>
		public ChargeItemSubItemInfo GetEntity(int rID)
		{
			// Built before the query, so an unknown RID returns this default-valued entity rather
			// than null.
			ChargeItemSubItemInfo entity = new ChargeItemSubItemInfo();

			try
			{
				SqlParameter[] keyparams = GetKeyParameter(rID);
 
				SqlDataReader reader = SQLHelper.ExecuteReader( DBConfig.ConnectionString,CommandType.Text, SQL_GETENTITY, keyparams );
 
				if(reader.Read())
				{
					entity.RID=Convert.ToInt32(reader["RID"]);
					entity.Master_Item_Code=reader["Master_Item_Code"].ToString();
					entity.Item_Type=reader["Item_Type"].ToString();
					entity.Item_Category=reader["Item_Category"].ToString();
					entity.Item_Code=reader["Item_Code"].ToString();
					entity.Item_Name=reader["Item_Name"].ToString();
					entity.Unit=reader["Unit"].ToString();
					// Convert.ToDecimal throws on a NULL column value, which reaches the caller
					// wrapped with the GetEntity path; NULL text columns above become empty
					// strings instead.
					entity.Purchase_Price=Convert.ToDecimal(reader["Purchase_Price"]);
					entity.Quantity=Convert.ToDecimal(reader["Quantity"]);
					entity.Costs=Convert.ToDecimal(reader["Costs"]);
				}
  
				reader.Close();

				return entity;
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.GetEntity(...)"+":" + ex.Message );
			}
		}


		/// <summary>
		/// 按指定的动态SQL语句获取数据列表，用于Winform，建议利用存储过程进行查询控制，这里提供动态SQL供扩展。
		/// </summary>
		/// <param name="sqlFilter">sql条件表达式(当为空时则列出全部)</param>
		/// <returns></returns>
		public DataTable GetDataList_By_Order( string sqlFilter, string orderBy, SqlTransaction trans)
		{
			sqlFilter = sqlFilter == null? string.Empty : sqlFilter;
			string tempStr = sqlFilter.ToUpper().Trim();

			// After trimming and upper-casing, a filter starting with WHERE or AND is refused,
			// since the method adds its own WHERE 1=1 AND; these throws happen before the try, so
			// they are not wrapped.
			if(tempStr.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			if(tempStr.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}

			string tempSql = SQL_GETLISTBY_ORDER;

			if( ! string.IsNullOrEmpty(sqlFilter) )
			{
				// Example: filter Master_Item_Code='M1' and orderBy RID give SELECT * FROM
				// <prefix>ChargeItem_SubItems WHERE 1=1 AND Master_Item_Code='M1' ORDER BY RID.
				tempSql += " WHERE 1=1 AND " + sqlFilter;
			}
			if( ! string.IsNullOrEmpty(orderBy) )
			{
				tempSql += " ORDER BY " + orderBy;
			}			
			
			try
			{
				// Running on trans lets this query see rows that the same transaction has inserted
				// or deleted before it commits.
				DataSet ds = SQLHelper.ExecuteDataset( trans, CommandType.Text, tempSql, parms );
				
				return ds.Tables[0];
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.GetDataList_By_Order(...)"+":" + ex.Message );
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

			// With an empty filter and ordering this lists the whole table in whatever order the
			// server returns.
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
				DataSet ds = SQLHelper.ExecuteDataset( DBConfig.ConnectionString,CommandType.Text, tempSql, parms );
				return ds.Tables[0];
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.GetDataList(...)"+":" + ex.Message );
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

			// Sends the table name, the bare filter, RID as the key column, the ordering, and the
			// page number and size to the paging procedure named by PRO_GETLIST.
			SqlParameter[] Params = new SqlParameter[]{	
														  SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,"va_ChargeItem_SubItems"),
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
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.GetDataList(...)"+":" + ex.Message );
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
				// These checks sit inside the try, so a rejected filter is rethrown with the
				// GetDataListCnt path put in front of its message.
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
					// No 1=1 here: filter Unit='PCS' gives SELECT COUNT(*) FROM
					// <prefix>ChargeItem_SubItems WHERE Unit='PCS', while an empty filter counts
					// all rows.
					sqlFilter = "WHERE " + sqlFilter;
				}

				string tempSql = SQL_GETLIST_CNT + " " + sqlFilter;
 
				// COUNT(*) returns an int, so the boxed scalar is unboxed directly.
				return (int)SQLHelper.ExecuteScalar( ConnectionString, CommandType.Text, tempSql);
			}
			catch(Exception ex)
			{
				throw new Exception( "DAL.ChargeItemSubItem.ChargeItemSubItem.GetDataListCnt(...)"+":" + ex.Message );
			}			
		}
		#endregion
		
		#region CRUD Methods

		#region GetParameters
		/// <summary>
		/// Shared by Insert and Update; in these text commands parameters bind by name, and
		/// Purchase_Price, Quantity and Costs are sent as SqlDbType.Decimal.
		/// </summary>
		private SqlParameter[] GetParameters(ChargeItemSubItemInfo entity)
		{
			SqlParameter[] Params = new SqlParameter[]
			{
				SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
				SQLHelper.MakeInParam("@Master_Item_Code", SqlDbType.VarChar, entity.Master_Item_Code),
				SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar, entity.Item_Type),
				SQLHelper.MakeInParam("@Item_Category", SqlDbType.VarChar, entity.Item_Category),
				SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, entity.Item_Code),
				SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, entity.Item_Name),
				SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar, entity.Unit),
				SQLHelper.MakeInParam("@Purchase_Price", SqlDbType.Decimal, entity.Purchase_Price),
				SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, entity.Quantity),
				SQLHelper.MakeInParam("@Costs", SqlDbType.Decimal, entity.Costs)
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
