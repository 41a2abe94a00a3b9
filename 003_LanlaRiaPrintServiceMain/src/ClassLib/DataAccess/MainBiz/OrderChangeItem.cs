/*
 * Reads and writes the prefixed OrderChange_Items table, whose rows list single items of an order
 * change. Each row holds code, name, unit, price, quantity, amount, waiter fields, several text
 * flags and an int MasterID. Insert runs inside a caller's SqlTransaction and reports success only
 * by affected rows, returning no key. Delete, Update, the existence checks and the reads make
 * their own calls on a connection string. Rows are addressed by integer RID, and lists take a raw
 * WHERE fragment and order clause that are spliced into SELECT text or passed to the shared paging
 * procedure; failures are rethrown as plain Exceptions with a class and method prefix.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LanlaRia.PrintService.Main.ClassLib.Config;

namespace LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz
{
	/// <summary>
	///OrderChange_Items(订单改单记录明细表)
	/// </summary>
	public class OrderChangeItem : DAOBase
	{
	    #region - 构造函数 -

		public OrderChangeItem()
		{}
        #endregion
		
		#region - 成员变量 -

		/// <summary>
		/// Start of every rethrown message; a failed Update reads
		/// "DAL.OrderChangeItem.OrderChangeItem.Update(...):" followed by the original message.
		/// </summary>
		private const string CODE_PATH = "DAL.OrderChangeItem.";
			
		 						
		
				/// <summary>
				/// Read once on first use of the type; the SQL strings and procedure name are built
				/// from it.
				/// </summary>
				private static string Tb_Prefix = DBConfig.Tb_Prefix;
												
		/// <summary>
		/// A plain insert with no identity query, so Insert can only report the affected row count;
		/// MasterID and Order_No are written exactly as the entity holds them.
		/// </summary>
		private string SQL_INSERT
		   = "INSERT INTO "+ Tb_Prefix +"OrderChange_Items(MasterID,Order_No,Change_Desc,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity,Amount,Remark,Waiter_Code,Waiter_Name,Zuofa,Donate_Flag,Is_BackProcess)"
                + "VALUES(@MasterID,@Order_No,@Change_Desc,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Quantity,@Amount,@Remark,@Waiter_Code,@Waiter_Name,@Zuofa,@Donate_Flag,@Is_BackProcess)";
		private string SQL_DELETE
		   = "DELETE FROM "+ Tb_Prefix +"OrderChange_Items WHERE RID=@RID";
		/// <summary>
		/// Sets every column except RID and MasterID, so Update cannot move an item under another
		/// MasterID.
		/// </summary>
		private string SQL_UPDATE
		   = "UPDATE "+ Tb_Prefix +"OrderChange_Items SET Order_No=@Order_No,Change_Desc=@Change_Desc,Item_Type=@Item_Type,Item_Category=@Item_Category,Item_Code=@Item_Code,Item_Name=@Item_Name,Unit=@Unit,Price=@Price,Quantity=@Quantity,Amount=@Amount,Remark=@Remark,Waiter_Code=@Waiter_Code,Waiter_Name=@Waiter_Name,Zuofa=@Zuofa,Donate_Flag=@Donate_Flag,Is_BackProcess=@Is_BackProcess WHERE RID=@RID";
		  
		private string SQL_GETENTITY
			   = "SELECT * FROM "+ Tb_Prefix +"OrderChange_Items WHERE RID=@RID";
		private string SQL_EXISTS_BY_ID
			   = "SELECT * FROM "+ Tb_Prefix +"OrderChange_Items WHERE RID=@RID";
		/// <summary>
		/// Matches on Item_Name alone, so the same item name in any change record counts as a hit.
		/// </summary>
		private string SQL_EXISTS_BY_NAME
			   = "SELECT * FROM "+ Tb_Prefix +"OrderChange_Items WHERE Item_Name=@Item_Name";
		private string SQL_GETLIST 
				= "SELECT * FROM "+ Tb_Prefix +"OrderChange_Items";
		private string SQL_GETLIST_CNT
				= "SELECT COUNT(*) FROM "+ Tb_Prefix +"OrderChange_Items";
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
		/// <param name="entity">OrderChangeItem实体类</param>
		/// <param name="trans">SqlTransaction实例</param>
		/// <returns>成功:true,失败:false</returns>
		public bool Insert(LanlaRia.PrintService.Main.ClassLib.Model.MainBiz.OrderChangeItemInfo entity
			, SqlTransaction trans
			)
		{
			try
			{
				parms = GetParameters(entity);
				// Runs on the caller's transaction, so items can be written in the same
				// transaction as an OrderChange.Insert and are committed or rolled back with it.
				int rows = SQLHelper.ExecuteNonQuery(trans,
					CommandType.Text, this.SQL_INSERT, parms);
				// One inserted row gives true; a failing insert never reaches this line and
				// surfaces as an exception instead.
				return rows > 0 ? true : false;
			}
			catch (Exception ex)
			{
                // Only the message text is carried over; the original exception is not attached as
                // an inner exception.
                throw new Exception(CODE_PATH + "OrderChangeItem.Insert(...):" + ex.Message);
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
				// an exception; this call runs outside any transaction.
				return rows > 0 ? true : false;
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChangeItem.Delete(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		/// <param name="entity">OrderChangeItem实体类</param>
		/// <returns>成功:true,失败:false</returns>
		public bool Update(LanlaRia.PrintService.Main.ClassLib.Model.MainBiz.OrderChangeItemInfo entity
			)
		{
			try
			{
				// Rewrites every listed column from the entity, so properties left at their
				// defaults overwrite stored values; entity.RID selects the row, and an unmatched
				// RID returns false.
				parms = GetParameters(entity);
				int rows = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString
					, CommandType.Text, this.SQL_UPDATE, parms);
				return rows > 0 ? true : false;
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChangeItem.Update(...):" + ex.Message);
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
                throw new Exception(CODE_PATH + "OrderChangeItem.ExistsByID(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 判断是否存在某名称
		/// </summary>
		/// <param name="item_Name">名称</param>
		/// <returns>成功:true,失败:false</returns>
		public bool ExistsByName(String item_Name
			)
		{
			bool exists = false;
			try
			{
				SqlParameter[] parms = new SqlParameter[]{
						SQLHelper.MakeInParam(
                     "@Item_Name",SqlDbType.VarChar,item_Name)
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
                throw new Exception(CODE_PATH + "OrderChangeItem.ExistsByName(...):" + ex.Message);
			}
		}

		/// <summary>
		///获取实体类
		/// </summary>
		/// <param name="rID">编号</param>
		/// <returns>OrderChangeItem实体类</returns>
		public LanlaRia.PrintService.Main.ClassLib.Model.MainBiz.OrderChangeItemInfo GetEntity(Int32 rID
			)
		{
			// Created before the query, so when no row matches, the caller gets this default
			// entity rather than null.
			LanlaRia.PrintService.Main.ClassLib.Model.MainBiz.OrderChangeItemInfo entity = new LanlaRia.PrintService.Main.ClassLib.Model.MainBiz.OrderChangeItemInfo();
			try
			{
				SqlParameter[] parms = GetKeyParameter(rID);
				SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString
					, CommandType.Text, SQL_GETENTITY, parms);
				// Text columns, Donate_Flag and Is_BackProcess included, become strings with NULL
				// read as an empty string; RID, MasterID, Price, Quantity and Amount go through
				// Convert, which throws on NULL and surfaces as a GetEntity exception.
				if (rdr.Read())
				{
													
							
							entity.RID
							 = Convert.ToInt32(rdr["RID"]);
						 								
		
							
							entity.MasterID
							 = Convert.ToInt32(rdr["MasterID"]);
						 								
		
							
							entity.Order_No
							 = rdr["Order_No"].ToString();
						 								
		
							
							entity.Change_Desc
							 = rdr["Change_Desc"].ToString();
						 								
		
							
							entity.Item_Type
							 = rdr["Item_Type"].ToString();
						 								
		
							
							entity.Item_Category
							 = rdr["Item_Category"].ToString();
						 								
		
							
							entity.Item_Code
							 = rdr["Item_Code"].ToString();
						 								
		
							
							entity.Item_Name
							 = rdr["Item_Name"].ToString();
						 								
		
							
							entity.Unit
							 = rdr["Unit"].ToString();
						 								
		
							
							entity.Price
							 = Convert.ToDecimal(rdr["Price"]);
						 								
		
							
							entity.Quantity
							 = Convert.ToDecimal(rdr["Quantity"]);
						 								
		
							
							// Amount is read as stored; nothing here recomputes or checks it
							// against Price and Quantity.
							entity.Amount
							 = Convert.ToDecimal(rdr["Amount"]);
						 								
		
							
							entity.Remark
							 = rdr["Remark"].ToString();
						 								
		
							
							entity.Waiter_Code
							 = rdr["Waiter_Code"].ToString();
						 								
		
							
							entity.Waiter_Name
							 = rdr["Waiter_Name"].ToString();
						 								
		
							
							entity.Zuofa
							 = rdr["Zuofa"].ToString();
						 								
		
							
							entity.Donate_Flag
							 = rdr["Donate_Flag"].ToString();
						 								
		
							
							entity.Is_BackProcess
							 = rdr["Is_BackProcess"].ToString();
						 								
		
											}
				rdr.Close();
				return entity;
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChangeItem.GetEntity(...):" + ex.Message);
			}
		}
		
		/// <summary>
		/// 取得某实体类列表
		/// </summary>
		/// <param name="sqlFilter">完整标准的SQL语句where部分(不含where关键字)</param>
        /// <param name="orderBy">排序语句</param>
		/// <returns>OrderChangeItem实体类列表</returns>
		public DataTable GetDataList(String sqlFilter, String orderBy)
		{
			// A null filter is treated as empty, which selects the whole table.
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
			// Only an uppercased, trimmed copy is tested, so " and x=1" is rejected too, while
			// sqlFilter itself is spliced in unchanged.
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
				// Example: filter "MasterID=12" with orderBy "RID" gives "SELECT * FROM
				// <prefix>OrderChange_Items WHERE 1=1 AND MasterID=12 ORDER BY RID".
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
                throw new Exception(CODE_PATH + "OrderChangeItem.GetDataList(...):" + ex.Message);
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
			// clause and the page values; an empty filter is passed as an empty string.
			SqlParameter[] parms = { 
                    SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"OrderChange_Items"), 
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
                throw new Exception(CODE_PATH + "OrderChangeItem.GetDataList(...):" + ex.Message);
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
					// Joined with a bare WHERE and no 1=1: "Item_Code='A1'" yields "SELECT
					// COUNT(*) FROM <prefix>OrderChange_Items WHERE Item_Code='A1'", and an empty
					// filter leaves the plain count.
					sqlFilter = "WHERE " + sqlFilter;
				}
				string sqlText = this.SQL_GETLIST_CNT + " " + sqlFilter;
				// COUNT(*) comes back as an int, which matches the direct unboxing cast.
				return (int)SQLHelper.ExecuteScalar(ConnectionString,
					CommandType.Text, sqlText);
			}
			catch (Exception ex)
			{
                throw new Exception(CODE_PATH + "OrderChangeItem.GetDataListCnt(...):" + ex.Message);
			}
		}

						 
		private SqlParameter[] GetParameters(LanlaRia.PrintService.Main.ClassLib.Model.MainBiz.OrderChangeItemInfo entity)
		{
			  SqlParameter[] parms = {
						SQLHelper.MakeInParam("@RID",SqlDbType.Int, entity.RID), 
														SQLHelper.MakeInParam("@MasterID",SqlDbType.Int, entity.MasterID), 
														SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar, entity.Order_No), 
														SQLHelper.MakeInParam("@Change_Desc",SqlDbType.VarChar, entity.Change_Desc), 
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
														SQLHelper.MakeInParam("@Is_BackProcess",SqlDbType.VarChar, entity.Is_BackProcess)
											};
			  return parms;
		}

					 
		/// <summary>
		/// One-parameter array that Delete, ExistsByID and GetEntity use to address a row by RID.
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
