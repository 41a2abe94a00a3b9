/*
 * Reads and writes rows of the prefixed Comment_Items table through SQLHelper, with the integer
 * RID column as the key. Single-row operations get their parameters from GetParameters or
 * GetKeyParameter. The list and count methods first reject filters that begin with WHERE or AND,
 * then splice the caller's filter and ordering into SQL text. Insert runs on a transaction the
 * caller supplies, while every other method passes a connection string to SQLHelper. Failures are
 * rethrown as plain exceptions whose message is CODE_PATH plus the method name plus the original
 * message, so the inner exception is not kept.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Config;
using VA.Utils;
namespace PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz
{
	/// <summary>
	/// CommentItem
	/// 表名：Comment_Items
	/// </summary>
	public class CommentItem : DAOBase
	{
		#region Variables
        //表名前缀
        static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// Prefix for every rethrown error message, so the message shows which data-access class
        /// failed.
        /// </summary>
        const string CODE_PATH = "DAL.CommentItem.";
		/// <summary>
		/// Shared instance state: Insert and Update overwrite it, and the unpaged GetDataList
		/// passes whatever it holds when it runs.
		/// </summary>
		private SqlParameter[] parms;
		#endregion
		
        #region SqlCommand
        string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Comment_Items(MasterID,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Comment_Quality,Comment_Price,Comment_Fenliang,Comment_Content)VALUES(@MasterID,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Comment_Quality,@Comment_Price,@Comment_Fenliang,@Comment_Content)";
		string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Comment_Items WHERE RID=@RID";
		string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Comment_Items SET MasterID=@MasterID,Item_Type=@Item_Type,Item_Category=@Item_Category,Item_Code=@Item_Code,Item_Name=@Item_Name,Unit=@Unit,Price=@Price,Comment_Quality=@Comment_Quality,Comment_Price=@Comment_Price,Comment_Fenliang=@Comment_Fenliang,Comment_Content=@Comment_Content WHERE RID=@RID";
		/// <summary>
		/// Same text as SQL_EXISTS_BY_ID; the existence check only looks at whether a row comes
		/// back, not at the columns.
		/// </summary>
		string SQL_GETENTITY  = "SELECT * FROM " + Tb_Prefix + "Comment_Items WHERE RID=@RID";
		string SQL_EXISTS_BY_ID  = "SELECT * FROM " + Tb_Prefix + "Comment_Items WHERE RID=@RID";
		string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "Comment_Items WHERE Item_Name=@Item_Name";
		string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Comment_Items" ;
		string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Comment_Items";

		/// <summary>
		/// Paging stored procedure name, prefixed the same way as the tables.
		/// </summary>
		string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion

		#region Method

		/// <summary>
		/// Runs inside the caller's transaction, so committing, rolling back and closing the
		/// connection are left to the caller. Returns true when at least one row was affected.
		/// </summary>
		public bool Insert(CommentItemInfo entity, SqlTransaction trans)
		{
			try
			{
				parms = GetParameters(entity);
				int result =SQLHelper.ExecuteNonQuery(trans,CommandType.Text,SQL_INSERT,parms);
				return result>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "CommentItem.Insert(...):" + ex.Message);
			}
		}
		/// <summary>
		/// 用主键删除记录
		/// </summary>
		/// <param name="rID"></param>
		/// <returns></returns>
		public bool Delete(int rID)
		{
			try
			{
				SqlParameter[] parms = GetKeyParameter(rID);
				// An RID that matches nothing returns false rather than throwing.
				int result=SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString,CommandType.Text,SQL_DELETE,parms);
				return result > 0 ? true:false;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "CommentItem.Delete(...):" + ex.Message);
			}
		}
		/// <summary>
		/// 更新记录
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		public bool Update(CommentItemInfo entity)
		{
			try
			{
				// Matches on entity.RID and overwrites every column from the entity, so any
				// property left unset on the entity replaces the stored value. Returns false when
				// no row has that RID.
				parms =GetParameters(entity);
				int result =SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString,CommandType.Text,SQL_UPDATE,parms);
				return result>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "CommentItem.Update(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 根据主键判断记录是否存在
		/// </summary>
		/// <param name="rID"></param>
		/// <returns></returns>
		public bool ExistsByID(int rID)
		{
			bool result=false;
			try
			{
				SqlParameter[] parms = GetKeyParameter(rID);
				SqlDataReader outReader=SQLHelper.ExecuteReader(DBConfig.ConnectionString,CommandType.Text,SQL_EXISTS_BY_ID,parms);
				// Reading the first row is enough; the result is true if one or more rows exist.
				if(outReader.Read())
				{
					result=true;
				}
				outReader.Close();
				return result;
			}
			catch(Exception e)
			{
				throw new Exception(CODE_PATH + "CommentItem.ExistsByID(...):" + e.Message);
			}
		}
		/// <summary>
		/// 根据名称判断记录是否存在
		/// </summary>
		/// <param name="item_Name"></param>
		/// <returns></returns>
		public bool ExistsByName(string item_Name)
		{
			bool result=false;

			try
			{
				// The name is sent as a VarChar parameter, so the comparison is done by the
				// database on the exact value passed.
				SqlParameter[] parms ={
									  SQLHelper.MakeInParam("@Item_Name",SqlDbType.VarChar,item_Name)
									  };

				SqlDataReader outReader=SQLHelper.ExecuteReader(DBConfig.ConnectionString,CommandType.Text,SQL_EXISTS_BY_NAME,parms);
				// Item_Name is not treated as unique here; this returns true when any row, or
				// several rows, carry the name.
				if(outReader.Read())
				{
					result=true;
				}
				outReader.Close();
				return result;
			}
			catch(Exception e)
			{
				throw new Exception(CODE_PATH + "CommentItem.ExistsByName(...):" + e.Message);
			}
		}

		/// <summary>
		/// 根据主键获取对象实体
		/// </summary>
		/// <param name="rID"></param>
		/// <returns></returns>
		public CommentItemInfo GetEntity(int rID)
		{
			// The entity is created before the query, so an unknown RID returns a
			// default-constructed CommentItemInfo rather than null. Callers must check RID or call
			// ExistsByID first.
			CommentItemInfo entity = new CommentItemInfo();
			try
			{
				SqlParameter[] parms  = GetKeyParameter(rID);
				SqlDataReader outReader=SQLHelper.ExecuteReader(DBConfig.ConnectionString,CommandType.Text,SQL_GETENTITY, parms );
				if(outReader.Read())
				{
					// Convert.ToInt32 and Convert.ToDecimal throw on DBNull, so a NULL RID,
					// MasterID or Price comes back as the wrapped exception. Text columns read
					// through ToString turn NULL into an empty string.
					entity.RID = Convert.ToInt32(outReader["RID"]);
					entity.MasterID = Convert.ToInt32(outReader["MasterID"]);
					entity.Item_Type = outReader["Item_Type"].ToString();
					entity.Item_Category = outReader["Item_Category"].ToString();
					entity.Item_Code = outReader["Item_Code"].ToString();
					entity.Item_Name = outReader["Item_Name"].ToString();
					entity.Unit = outReader["Unit"].ToString();
					entity.Price = Convert.ToDecimal(outReader["Price"]);
					entity.Comment_Quality = outReader["Comment_Quality"].ToString();
					entity.Comment_Price = outReader["Comment_Price"].ToString();
					entity.Comment_Fenliang = outReader["Comment_Fenliang"].ToString();
					entity.Comment_Content = outReader["Comment_Content"].ToString();
				}
				outReader.Close();
				return entity;
			}
			catch(Exception e)
			{
				throw new Exception(CODE_PATH + "CommentItem.GetEntity(...):" + e.Message);
			}
		}

		/// <summary>
		/// 获取数据集
		/// </summary>
		/// <param name="sqlFilter"></param>
		/// <param name="orderBy"></param>
		/// <returns></returns>
		public DataTable GetDataList(string sqlFilter, string orderBy)
		{
			//以下判断是为了避免常见的调用错误
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
			// The value is upper-cased and trimmed before the checks, so " where RID=1" is
			// rejected too. Only the leading letters are tested, so a filter whose first column
			// name merely begins with AND or WHERE is also refused.
			string sf = sqlFilter.ToUpper().Trim();
			if (sf.StartsWith("WHERE"))
			{
				// This check sits outside the try, so the rejection reaches the caller without the
				// CODE_PATH prefix.
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			else if (sf.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}

			string commandText = SQL_GETLIST; 
			if (!string.IsNullOrEmpty(sqlFilter))
			{
				// The filter and ordering go into the SQL verbatim. Example: filter "MasterID=5"
				// with orderBy "RID DESC" gives "SELECT * FROM <prefix>Comment_Items WHERE 1=1 AND
				// MasterID=5 ORDER BY RID DESC".
				commandText += " WHERE 1=1 AND " + sqlFilter;
			}
			if (!string.IsNullOrEmpty(orderBy))
			{
				commandText += " ORDER BY " + orderBy;
			}

			try
			{
				DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, commandText, parms);
				return ds.Tables[0];
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "CommentItem.GetDataList(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 获取数据列表
		/// </summary>
		/// <param name="currPage"></param>
		/// <param name="pageSize"></param>
		/// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
		/// <returns></returns>
		public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
		{
			//以下判断是为了避免常见的调用错误
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
			string sf = sqlFilter.ToUpper().Trim();
			if (sf.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			else if (sf.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}

			// Paging is left to the stored procedure, which gets the bare filter (no WHERE), RID
			// as the key field, and currPage and pageSize exactly as given; neither number is
			// range-checked here.
			SqlParameter[] parms =
				{
					SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar,Tb_Prefix + "Comment_Items"),
					SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar,sqlFilter),
					SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID"),
					SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
					SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int,currPage),
					SQLHelper.MakeInParam("@PageSize", SqlDbType.Int,pageSize)
				};
			try
			{
				// Uses the ConnectionString member inherited from DAOBase, not
				// DBConfig.ConnectionString, which the other methods use.
				DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure,PRO_GETLIST,parms);
				return ds.Tables[0];
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "CommentItem.GetDataList(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 获取数据记录行数
		/// </summary>
		/// <param name="sqlFilter">条件</param>
		/// <returns></returns>
		public int GetDataListCnt(string sqlFilter)

		{
			try
			{
				//以下判断是为了避免常见的调用错误
				sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
				// Here the checks run inside the try, so a rejected filter is rewrapped with the
				// CODE_PATH prefix, unlike in GetDataList.
				string sf = sqlFilter.ToUpper().Trim();
				if (sf.StartsWith("WHERE"))
				{
					throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
				}
				else if (sf.StartsWith("AND"))
				{
					throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
				}

				if (!string.IsNullOrEmpty(sqlFilter))
				{
					sqlFilter = "WHERE " + sqlFilter;
				}			
				// Example: filter "MasterID=5" gives "SELECT COUNT(*) FROM <prefix>Comment_Items
				// WHERE MasterID=5". An empty filter leaves only a trailing space after the table
				// name.
				string commandText = SQL_GETLIST_CNT + " " + sqlFilter;
				// COUNT(*) returns a SQL int, so the scalar unboxes directly with the (int) cast.
				return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text,commandText);
			
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "CommentItem.GetDataListCnt(...):" + ex.Message);
			}
		}

		#endregion
		
		#region Utility methods

		private SqlParameter[] GetParameters(CommentItemInfo entity)
		{
			SqlParameter[] parms =
				{
					SQLHelper.MakeInParam("@RID",SqlDbType.Int,entity.RID),
					SQLHelper.MakeInParam("@MasterID",SqlDbType.Int,entity.MasterID),
					SQLHelper.MakeInParam("@Item_Type",SqlDbType.VarChar,entity.Item_Type),
					SQLHelper.MakeInParam("@Item_Category",SqlDbType.VarChar,entity.Item_Category),
					SQLHelper.MakeInParam("@Item_Code",SqlDbType.VarChar,entity.Item_Code),
					SQLHelper.MakeInParam("@Item_Name",SqlDbType.VarChar,entity.Item_Name),
					SQLHelper.MakeInParam("@Unit",SqlDbType.VarChar,entity.Unit),
					SQLHelper.MakeInParam("@Price",SqlDbType.Decimal,entity.Price),
					SQLHelper.MakeInParam("@Comment_Quality",SqlDbType.VarChar,entity.Comment_Quality),
					SQLHelper.MakeInParam("@Comment_Price",SqlDbType.VarChar,entity.Comment_Price),
					SQLHelper.MakeInParam("@Comment_Fenliang",SqlDbType.VarChar,entity.Comment_Fenliang),
					SQLHelper.MakeInParam("@Comment_Content",SqlDbType.VarChar,entity.Comment_Content),
				};

			return parms;			
		}
		/// <summary>
		/// Used by every statement that selects or deletes by the primary key.
		/// </summary>
		private SqlParameter[] GetKeyParameter(int rID)
		{
			SqlParameter[] parms ={
									  SQLHelper.MakeInParam("@RID",SqlDbType.Int,rID),
								  };

			return parms;
		}


		#endregion
	}
}
