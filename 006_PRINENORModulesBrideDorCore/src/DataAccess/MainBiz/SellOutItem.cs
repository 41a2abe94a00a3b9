/*
 * Reads and writes rows of the prefixed SellOut_Items table as SellOutItemInfo objects, following
 * the same pattern as the comment data class. Insert, Update, Delete, the existence checks,
 * GetEntity, the lists and the count each open their own connection; Insert returns only success,
 * not the new RID. Existence is checked either by the pair of shop code and item code or by item
 * name alone. GetParameters feeds Insert and Update, and GetKeyParameter builds @RID. Every public
 * method rethrows failures as a plain Exception prefixed with CODE_PATH and the method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz
{
	/// <summary>
	/// 数据访问类SellOutItem。
	/// </summary>
	public class SellOutItem : DAOBase
	{
		/// <summary>
		/// Table prefix taken once from DBConfig; the SQL strings below depend on it.
		/// </summary>
		private static string Tb_Prefix = DBConfig.Tb_Prefix;
		private const string CODE_PATH = "DAL.SellOutItem.";

		#region SQL语句
		/// <summary>
		/// RID is not inserted, and no identity is selected back.
		/// </summary>
		private string SQL_INSERT = "INSERT INTO "+Tb_Prefix+"SellOut_Items(Shop_Code,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Operate_Date,Operator_Code,Operator_Name)VALUES(@Shop_Code,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Operate_Date,@Operator_Code,@Operator_Name)";
		private string SQL_DELETE = "DELETE FROM "+Tb_Prefix+"SellOut_Items WHERE RID=@RID";
		/// <summary>
		/// Every column except RID is rewritten, keyed by RID.
		/// </summary>
		private string SQL_UPDATE = "UPDATE "+Tb_Prefix+"SellOut_Items SET Shop_Code=@Shop_Code,Item_Type=@Item_Type,Item_Category=@Item_Category,Item_Code=@Item_Code,Item_Name=@Item_Name,Unit=@Unit,Price=@Price,Operate_Date=@Operate_Date,Operator_Code=@Operator_Code,Operator_Name=@Operator_Name WHERE RID=@RID";
		private string SQL_GETENTITY = "SELECT * FROM "+Tb_Prefix+"SellOut_Items WHERE RID=@RID";
		/// <summary>
		/// A match needs both the shop code and the item code, so the same item code may exist in
		/// different shops.
		/// </summary>
		private string SQL_EXISTS_BY_ITEMCODE = "SELECT * FROM "+Tb_Prefix+"SellOut_Items WHERE Shop_Code=@Shop_Code AND Item_Code=@Item_Code";
		/// <summary>
		/// Matches the name across all shops, since Shop_Code is not part of this condition.
		/// </summary>
		private string SQL_EXISTS_BY_NAME = "SELECT * FROM "+Tb_Prefix+"SellOut_Items WHERE Item_Name=@Item_Name";
		private string SQL_GETLIST = "SELECT * FROM "+Tb_Prefix+"SellOut_Items";
		private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM "+Tb_Prefix+"SellOut_Items";
		private string PRO_GETLIST = Tb_Prefix+"Pager201301";

		#endregion

		#region  传入参数

		/// <summary>
		/// Shared instance state set by Insert and Update and passed by the unpaged GetDataList.
		/// </summary>
		SqlParameter[] parms;

		#endregion

		#region 新增
		/// <summary>
		/// 新增数据,返回bool
		/// </summary>
		/// <param name="entity">A实体类</param>
		public bool Insert(SellOutItemInfo entity)
		{
			try
			{
				parms = GetParameters(entity);

				// Runs on its own connection, outside any transaction.
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);

				// True when the row count is above zero.
				return result > 0 ? true : false;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "SellOutItem.Insert(...):" + ex.Message);
			}
		}

		#endregion

		#region 删除
		/// <summary>
		/// 删除数据,返回bool
		/// </summary>
		/// <param name="rID">int 数据标识</param>
		public bool Delete(int rID )
		{
			try
			{
				SqlParameter[] parameters = this.GetKeyParameter(rID);
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString,CommandType.Text,SQL_DELETE,parameters );

				// Returns false for a RID that matches no row.
				return result > 0 ? true:false;
			}
			catch(Exception ex)
			{
				throw new Exception( CODE_PATH + "SellOutItem.Delete(...):" + ex.Message);
			}
		}
		#endregion

		#region 修改
		/// <summary>
		/// 修改数据,返回bool
		/// </summary>
		/// <param name="entity">A实体类</param>
		public bool Update(SellOutItemInfo entity)
		{
			try
			{
				// All eleven parameters are used by SQL_UPDATE, @RID in its WHERE clause.
				parms = GetParameters(entity);
				
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);

				return result > 0 ? true : false;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "SellOutItem.Update(...):" + ex.Message);
			}
		}

		#endregion

		#region 详细(GetEntity)

		/// <summary>
		/// 数据是否存在
		/// </summary>
		/// <param name="shopCode">门店编码</param>
		/// <param name="itemCode">品项编码</param>
		public bool ExistsByItemCode(string shopCode, string itemCode)
		{
			bool result = false;
			try
			{
				SqlParameter[] parameters = new SqlParameter[]
						{
							SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode)
            ,SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, itemCode)
						};
				
				SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ITEMCODE, parameters);

				// Returns true as soon as one row exists for the shop and item pair.
				if (dr.Read())
				{
					result = true;
				}

				dr.Close();

				return result;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "SellOutItem.ExistsByItemCode(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 数据是否存在
		/// </summary>
		/// <param name="item_Name">品项名称</param>
		public bool ExistsByName(string item_Name)
		{
			bool result = false;
			try
			{
				SqlParameter[] parameters = new SqlParameter[]
						{
							SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, item_Name)
						};
				
				SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parameters);

				if (dr.Read())
				{
					result = true;
				}

				dr.Close();

				return result;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "SellOutItem.ExistsByName(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 明细对象
		/// </summary>
		/// <param name="rID">int 数据标识</param>
		/// <returns>SellOutItemInfo 实体对象</returns>
		public SellOutItemInfo GetEntity(int rID)
		{
			// Returned unfilled if the RID is not found.
			SellOutItemInfo entity = new SellOutItemInfo();

			try
			{
				SqlParameter[] parameters = GetKeyParameter(rID);
				
				
				SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parameters );
				
				if ( dr.Read() ) 
				{
					// Price and Operate_Date go through Convert, which throws on DBNull. The text
					// columns become empty strings when null.
					entity.RID = Convert.ToInt32(dr[ "RID" ]);
entity.Shop_Code = dr[ "Shop_Code" ].ToString();
entity.Item_Type = dr[ "Item_Type" ].ToString();
entity.Item_Category = dr[ "Item_Category" ].ToString();
entity.Item_Code = dr[ "Item_Code" ].ToString();
entity.Item_Name = dr[ "Item_Name" ].ToString();
entity.Unit = dr[ "Unit" ].ToString();
entity.Price = Convert.ToDecimal(dr[ "Price" ]);
entity.Operate_Date = Convert.ToDateTime(dr[ "Operate_Date" ]);
entity.Operator_Code = dr[ "Operator_Code" ].ToString();
entity.Operator_Name = dr[ "Operator_Name" ].ToString();
				}
				dr.Close();
				
				return entity;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "SellOutItem.GetEntity(...):" + ex.Message);
			}
		}
		#endregion
		
		#region 数据集(DataTable)
		#region 数据列表
		/// <summary>
		/// 获取数据列表
		/// </summary>
		/// <param name="sqlFilter">筛选条件</param>
		/// <param name="orderBy">排序字段</param>
		/// <returns>DataTable</returns>
		public DataTable GetDataList(string sqlFilter, string orderBy)
		{
			// A null filter means no WHERE clause at all.
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;

			string tmp = sqlFilter.ToUpper().Trim();

			#region 参数有效性验证

			// The method supplies "WHERE 1=1 AND" itself, so the filter must be a bare condition.
			if (tmp.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}

			if (tmp.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}

			#endregion

			string sqlMain = SQL_GETLIST;

			if (!string.IsNullOrEmpty(sqlFilter))
			{
				// Filter "Item_Type='A'" with orderBy "Item_Code" gives "SELECT * FROM
				// <prefix>SellOut_Items WHERE 1=1 AND Item_Type='A' ORDER BY Item_Code".
				sqlMain += " WHERE 1=1 AND " + sqlFilter;
			}

			if (!string.IsNullOrEmpty(orderBy))
			{
				sqlMain += " ORDER BY " + orderBy;
			}

			try
			{
				// Sends the shared parms field along with the built text.
				DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString,CommandType.Text,sqlMain,parms);

				return ds.Tables[0];
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "SellOutItem.GetDataList(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 分页数据列表
		/// </summary>
		/// <param name="currPage">页码</param>
		/// <param name="pageSize">页大小</param>
		/// <param name="sqlFilter">筛选条件</param>
		/// <param name="orderBy">排序</param>
		/// <returns>DataTable</returns>
		public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
		{
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;

			string tmp = sqlFilter.ToUpper().Trim();

			#region 参数有效性验证

			if (tmp.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}

			if (tmp.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}

			#endregion

			// The raw filter, the table name, key column RID, ordering and the page values go to
			// the procedure as given.
			SqlParameter[] parameters = 
						{
							SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"SellOut_Items"),
							SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar,sqlFilter),
							SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar,"RID"),
							SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar, orderBy),
							SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
							SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
						};

			try
			{
				// Uses the inherited ConnectionString member.
				DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parameters);

				return ds.Tables[0];
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "SellOutItem.GetDataList(...):" + ex.Message);
			}
		}
		#endregion

		#region 返回记录数
		/// <summary>
		/// 获得数据记录数
		/// </summary>
		public int GetDataListCnt(string sqlFilter)
        {
			try
			{
				// Checks run inside the try, so a rejected filter is rethrown wrapped with the
				// CODE_PATH prefix.
				sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;

				string tmp = sqlFilter.ToUpper().Trim();

				#region 参数有效性验证

				if (tmp.StartsWith("WHERE"))
				{
					throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
				}

				if (tmp.StartsWith("AND"))
				{
					throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
				}

				if (!string.IsNullOrEmpty(sqlFilter))
				{
					// A bare "WHERE " is used here, not "WHERE 1=1 AND".
					sqlFilter = "WHERE " + sqlFilter;
				}

				#endregion

				string sql = SQL_GETLIST_CNT + " " + sqlFilter;

				// COUNT(*) returns int, matching the unboxing cast.
				return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sql);
			}
             catch(Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.GetDataListCnt(...):" + ex.Message);
            }
        }
		#endregion
		#endregion

		#region 私有方法
		private SqlParameter[] GetParameters(SellOutItemInfo entity)
		{
			// @RID is included for the UPDATE's WHERE clause; the INSERT does not reference it.
			SqlParameter[] parameters = {
						SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
						SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar, entity.Item_Type),
SQLHelper.MakeInParam("@Item_Category", SqlDbType.VarChar, entity.Item_Category),
SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, entity.Item_Code),
SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar,entity.Item_Name),
SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar,entity.Unit),
SQLHelper.MakeInParam("@Price", SqlDbType.Decimal, entity.Price),
SQLHelper.MakeInParam("@Operate_Date", SqlDbType.DateTime,entity.Operate_Date),
SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar,entity.Operator_Code),
SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar,entity.Operator_Name)
			};
			return parameters;
		}

		private SqlParameter[] GetKeyParameter(int rID)
		{
			SqlParameter[] parameters ={
									SQLHelper.MakeInParam("@RID",SqlDbType.Int,rID)
			                      };
			return parameters;
		}
		#endregion
	}
}
