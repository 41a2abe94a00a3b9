/*
 * Reads and writes rows of the prefixed Order_Changes table in SQL Server through SQLHelper. Each
 * row is one order change, holding order, table and shop fields, a change date and a print
 * counter. Insert runs inside a caller's SqlTransaction and hands back the new identity. The other
 * methods each make their own call on a connection string, outside that transaction. Single-row
 * methods address a row by its integer RID, and the list methods take a raw WHERE fragment and
 * order clause; every failure is rethrown as a plain Exception prefixed with the class path and
 * method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LanlaRia.PrintService.Main.ClassLib.Config;

namespace LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz
{
	/// <summary>
	///OrderChange(订单改单记录表 )
	/// </summary>
	public class OrderChange : DAOBase
	{
        #region - 构造函数 -

        public OrderChange()
		{}

        #endregion
		
		#region - 成员变量 -

		/// <summary>
		/// Start of every rethrown message; a failed Delete reads
		/// "DAL.OrderChange.OrderChange.Delete(...):" followed by the original message.
		/// </summary>
		private const string CODE_PATH = "DAL.OrderChange.";
			
		 						
		
				/// <summary>
				/// Read once when the type is first used, and every SQL string and the procedure
				/// name below are built from it, so a later change to DBConfig.Tb_Prefix does not
				/// reach them.
				/// </summary>
				private static string Tb_Prefix = DBConfig.Tb_Prefix;
												
		/// <summary>
		/// The insert and the identity query run as one batch so ExecuteScalar returns the new RID;
		/// SCOPE_IDENTITY limits this to the current scope, so an identity created by a trigger is
		/// not returned.
		/// </summary>
		private string SQL_INSERT
		   = "INSERT INTO "+ Tb_Prefix +"Order_Changes(Order_No,Order_SequenceNo,Table_No,Shop_Code,Shop_Name,Change_Date,Print_Count)"
                + "VALUES(@Order_No,@Order_SequenceNo,@Table_No,@Shop_Code,@Shop_Name,@Change_Date,@Print_Count);SELECT SCOPE_IDENTITY() AS ID";
		private string SQL_DELETE
		   = "DELETE FROM "+ Tb_Prefix +"Order_Changes WHERE RID=@RID";
		/// <summary>
		/// Leaves Order_SequenceNo unchanged even though GetParameters supplies a value for it.
		/// </summary>
		private string SQL_UPDATE
		   = "UPDATE "+ Tb_Prefix +"Order_Changes SET Order_No=@Order_No,Table_No=@Table_No,Shop_Code=@Shop_Code,Shop_Name=@Shop_Name,Change_Date=@Change_Date,Print_Count=@Print_Count WHERE RID=@RID";
		/// <summary>
		/// Increments inside the statement, so the caller never sends the current count; a row at 2
		/// becomes 3, and a NULL count stays NULL.
		/// </summary>
		private string SQL_UPDATE_PRINTCOUNT
		   = "UPDATE "+ Tb_Prefix +"Order_Changes SET Print_Count=Print_Count+1 WHERE RID=@RID";
		  
		private string SQL_GETENTITY
			   = "SELECT * FROM "+ Tb_Prefix +"Order_Changes WHERE RID=@RID";
		/// <summary>
		/// Same text as SQL_GETENTITY; ExistsByID only tests whether a row comes back.
		/// </summary>
		private string SQL_EXISTS_BY_ID
			   = "SELECT * FROM "+ Tb_Prefix +"Order_Changes WHERE RID=@RID";
		private string SQL_EXISTS_BY_NAME
			   = "SELECT * FROM "+ Tb_Prefix +"Order_Changes WHERE Shop_Name=@Shop_Name";
		private string SQL_GETLIST 
				= "SELECT * FROM "+ Tb_Prefix +"Order_Changes";
		private string SQL_GETLIST_CNT
				= "SELECT COUNT(*) FROM "+ Tb_Prefix +"Order_Changes";
		/// <summary>
		/// Paging stored procedure named with the same prefix as the tables; its arguments are
		/// built in the paged GetDataList.
		/// </summary>
		private string PRO_GETLIST
				= Tb_Prefix+"Pager201301";
		 
		/// <summary>
		/// Holds the array from the most recent Insert or Update; methods that declare a local
		/// parms use their own array and leave this one as it is.
		/// </summary>
		private SqlParameter[] parms;

		#endregion

		#region - 功能函数 -

		/// <summary>
		/// 插入一条数据
		/// </summary>
		/// <param name="entity">OrderChange实体类</param>
		/// <param name="trans">SqlTransaction实例</param>
        /// <param name="masterID">返回MasterID</param>
		/// <returns>成功:true,失败:false</returns>
		public bool Insert(Model.MainBiz.OrderChangeInfo entity
			, SqlTransaction trans
            , out Int32 masterID
			)
		{
            // Stays 0 when the batch returns nothing positive; the method still returns true then,
            // so callers need to check masterID for a real key.
            masterID = 0;
			try
			{
				parms = GetParameters(entity);
				// Runs on the caller's transaction, so the row is kept only if the caller commits;
				// the identity arrives in obj as a numeric value.
				object obj = SQLHelper.ExecuteScalar(trans, CommandType.Text, this.SQL_INSERT, parms);
                if (obj != null && Convert.ToInt32(obj) > 0)
                {
                    // Example: a new row numbered 57 comes back as numeric 57, Convert.ToInt32
                    // confirms it is positive, and int.Parse of its text sets masterID to 57.
                    masterID = int.Parse(obj.ToString());
                }
                return true;
			}
			catch (Exception ex)
			{
                // Only the message text is carried over; the original exception is not attached as
                // an inner exception.
                throw new Exception(CODE_PATH + "OrderChange.Insert(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		/// <param name="rID">主条件</param>
		/// <returns>成功:true,失败:false</returns>
		public bool Delete(Int32 rID
			)
		{
			try
			{
				SqlParameter[] parms = GetKeyParameter(rID);
				int rows = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString
					, CommandType.Text, this.SQL_DELETE, parms);
				// Zero affected rows, such as an RID that doesn't exist, gives false rather than
				// an exception; this call runs outside any transaction used by Insert.
				return rows > 0 ? true : false;
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChange.Delete(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		/// <param name="entity">OrderChange实体类</param>
		/// <returns>成功:true,失败:false</returns>
		public bool Update(Model.MainBiz.OrderChangeInfo entity
			)
		{
			try
			{
				// Fills the shared field as Insert does; the row is found by entity.RID, so an
				// entity whose RID matches nothing updates no row and returns false.
				parms = GetParameters(entity);
				int rows = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString
					, CommandType.Text, this.SQL_UPDATE, parms);
				return rows > 0 ? true : false;
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChange.Update(...):" + ex.Message);
			}
		}


        /// <summary>
        /// 更新打印次数
        /// </summary>
        /// <param name="RID">单据主键</param>
        /// <returns></returns>
        public bool UpdatePrintCount(int RID)
        {
            try
            {
                SqlParameter[] parms = GetKeyParameter(RID);
                int rows = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString
                    , CommandType.Text, this.SQL_UPDATE_PRINTCOUNT, parms);
                return rows > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.UpdatePrintCount(...):" + ex.Message);
            }
        }
		/// <summary>
		/// 判断是否存在某主键
		/// </summary>
		/// <param name="rID">主条件</param>
		/// <returns>成功:true,失败:false</returns>
		public bool ExistsByID(Int32 rID
			)
		{
			bool exists = false;
			try
			{
				SqlParameter[] parms = GetKeyParameter(rID);
				SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString
                    , CommandType.Text, SQL_EXISTS_BY_ID, parms);
				// The presence of a first row is the whole test.
				if (reader.Read())
				{
					exists = true;
				}
				reader.Close();
				return exists;
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChange.ExistsByID(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 判断是否存在某名称
		/// </summary>
		/// <param name="shop_Name">名称</param>
		/// <returns>成功:true,失败:false</returns>
		public bool ExistsByName(String shop_Name
			)
		{
			bool exists = false;
			try
			{
				SqlParameter[] parms = new SqlParameter[]{
						SQLHelper.MakeInParam(
                     "@Shop_Name",SqlDbType.VarChar,shop_Name)
				};
				SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString,
					 CommandType.Text, SQL_EXISTS_BY_NAME, parms);
				if (reader.Read())
				{
					exists = true;
				}
				reader.Close();
				return exists;
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChange.ExistsByName(...):" + ex.Message);
			}
		}

		/// <summary>
		///获取实体类
		/// </summary>
		/// <param name="rID">编号</param>
		/// <returns>OrderChange实体类</returns>
		public Model.MainBiz.OrderChangeInfo GetEntity(Int32 rID
			)
		{
			// Created before the query, so when no row matches, the caller gets this default
			// entity rather than null.
			Model.MainBiz.OrderChangeInfo entity = new LanlaRia.PrintService.Main.ClassLib.Model.MainBiz.OrderChangeInfo();
			try
			{
				SqlParameter[] parms = GetKeyParameter(rID);
				SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString
					, CommandType.Text, SQL_GETENTITY, parms);
				// String columns go through ToString, which turns a database NULL into an empty
				// string; RID, Change_Date and Print_Count go through Convert, which throws on
				// NULL and surfaces as a GetEntity exception.
				if (rdr.Read())
				{
													
							
							entity.RID
							 = Convert.ToInt32(rdr["RID"]);
						 								
		
							
							entity.Order_No
							 = rdr["Order_No"].ToString();
						 								
		
							
							entity.Order_SequenceNo
							 = rdr["Order_SequenceNo"].ToString();
						 								
		
							
							entity.Table_No
							 = rdr["Table_No"].ToString();
						 								
		
							
							entity.Shop_Code
							 = rdr["Shop_Code"].ToString();
						 								
		
							
							entity.Shop_Name
							 = rdr["Shop_Name"].ToString();
						 								
		
							
							entity.Change_Date
							 = Convert.ToDateTime(rdr["Change_Date"]);
						 								
		
							
							entity.Print_Count
							 = Convert.ToInt32(rdr["Print_Count"]);
						 								
				}
				rdr.Close();
				return entity;
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChange.GetEntity(...):" + ex.Message);
			}
		}
		
		/// <summary>
		/// 取得某实体类列表
		/// </summary>
		/// <param name="sqlFilter">完整标准的SQL语句where部分(不含where关键字)</param>
        /// <param name="orderBy">排序语句</param>
		/// <returns>OrderChange实体类列表</returns>
		public DataTable GetDataList(String sqlFilter, String orderBy)
		{
			// A null filter is treated as empty, which selects the whole table.
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
			// Only an uppercased, trimmed copy is tested, so " where x=1" or "And x=1" is rejected
			// too, while sqlFilter itself is spliced in unchanged.
			string sqlWhere = sqlFilter.ToUpper().Trim();
			if (sqlWhere.StartsWith("WHERE"))
			{
                // Thrown before the try, so this message reaches the caller without the CODE_PATH
                // prefix.
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			if (sqlWhere.StartsWith("AND"))
			{
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}
			string sqlText = this.SQL_GETLIST;
			if (!string.IsNullOrEmpty(sqlFilter))
			{
				// Example: filter "Shop_Code='01'" with orderBy "Change_Date DESC" gives "SELECT *
				// FROM <prefix>Order_Changes WHERE 1=1 AND Shop_Code='01' ORDER BY Change_Date
				// DESC".
				sqlText = sqlText + " WHERE 1=1 AND " + sqlFilter;
			}
			if (!string.IsNullOrEmpty(orderBy))
			{
				sqlText = sqlText + " ORDER BY " + orderBy;
			}
			try
			{
				DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString
					, CommandType.Text, sqlText, parms);
				return ds.Tables[0];
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChange.GetDataList(...):" + ex.Message);
			}
		}
		
		/// <summary>
		/// 返回某页数据容量的数据
		/// </summary>
		/// <param name="currPage">当前页码</param>
		/// <param name="pageSize">每页大小</param>
		/// <param name="sqlFilter">完整标准的SQL语句where部分(不含where关键字)</param>
        /// <param name="orderBy">排序语句</param>
		/// <returns>DataTale类型的数据列表</returns>
		public DataTable GetDataList(int currPage, int pageSize, String sqlFilter, String orderBy)
		{
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
			string sqlWhere = sqlFilter.ToUpper().Trim();
			if (sqlWhere.StartsWith("WHERE"))
			{
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			if (sqlWhere.StartsWith("AND"))
			{
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}
			// The procedure gets the table name, the raw filter, RID as key column, the order
			// clause and the page values as parameters; an empty filter is passed as an empty
			// string.
			SqlParameter[] parms = { 
                    SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"Order_Changes"), 
                    SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter), 
                    SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID"), 
                    SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy), 
                    SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage), 
                    SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize), 
                    };
			try
			{
				// Uses the ConnectionString member reached through DAOBase, not
				// DBConfig.ConnectionString as the other overload does; only the first result set
				// is returned.
				DataSet ds = SQLHelper.ExecuteDataset(ConnectionString,
					CommandType.StoredProcedure, PRO_GETLIST, parms);
				return ds.Tables[0];
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChange.GetDataList(...):" + ex.Message);
			}
		}

		//返回数据总量
		public int GetDataListCnt(String sqlFilter
			)
		{
			try
			{
				// Here the checks sit inside the try, so their message comes back prefixed with
				// CODE_PATH, unlike in GetDataList.
				sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
				string sqlWhere = sqlFilter.ToUpper().Trim();
				if (sqlWhere.StartsWith("WHERE"))
				{
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
				}
				if (sqlWhere.StartsWith("AND"))
				{
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
				}
				if (!string.IsNullOrEmpty(sqlFilter))
				{
					// Joined with a bare WHERE and no 1=1: "Shop_Code='01'" yields "SELECT
					// COUNT(*) FROM <prefix>Order_Changes WHERE Shop_Code='01'", and an empty
					// filter leaves the plain count with a trailing space.
					sqlFilter = "WHERE " + sqlFilter;
				}
				string sqlText = this.SQL_GETLIST_CNT + " " + sqlFilter;
				// COUNT(*) comes back as an int, which matches the direct unboxing cast.
				return (int)SQLHelper.ExecuteScalar(ConnectionString,
					CommandType.Text, sqlText);
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChange.GetDataListCnt(...):" + ex.Message);
			}
		}

						 
		private SqlParameter[] GetParameters(Model.MainBiz.OrderChangeInfo entity)
		{
			  SqlParameter[] parms = {
						SQLHelper.MakeInParam("@RID",SqlDbType.Int, entity.RID), 
														SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar, entity.Order_No), 
														SQLHelper.MakeInParam("@Order_SequenceNo",SqlDbType.VarChar, entity.Order_SequenceNo), 
														SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar, entity.Table_No), 
														SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar, entity.Shop_Code), 
														SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar, entity.Shop_Name), 
														SQLHelper.MakeInParam("@Change_Date",SqlDbType.DateTime, entity.Change_Date), 
														SQLHelper.MakeInParam("@Print_Count",SqlDbType.Int, entity.Print_Count)
											};
			  return parms;
		}

					 
		/// <summary>
		/// One-parameter array that Delete, UpdatePrintCount, ExistsByID and GetEntity use to
		/// address a row by RID.
		/// </summary>
		private SqlParameter[] GetKeyParameter(Int32 rID)
		{
			 SqlParameter[] parms = {
						SQLHelper.MakeInParam(
                     "@RID",SqlDbType.Int,rID)
					};
			return parms;
		}
		
		#endregion
	}
}
