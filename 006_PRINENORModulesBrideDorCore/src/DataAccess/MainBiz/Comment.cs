/*
 * Reads and writes rows of the prefixed Comment_Master table as CommentInfo objects. Insert runs
 * inside the caller's transaction and hands back the new identity. Update, Delete, the two
 * existence checks, the two single-row reads, the two list queries and the count each open their
 * own connection. GetParameters builds the parameter set shared by Insert and Update, and
 * GetKeyParameter builds the lone @RID parameter. Every public method catches any exception and
 * rethrows a plain Exception whose message is CODE_PATH, the method name and the inner message.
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
	/// 数据访问类Comment。
	/// </summary>
	public class Comment : DAOBase
	{
		/// <summary>
		/// Read once from DBConfig during type initialization; every SQL string below is built from
		/// it when an instance is created.
		/// </summary>
		private static string Tb_Prefix = DBConfig.Tb_Prefix;
		private const string CODE_PATH = "DAL.Comment.";

		#region SQL语句
		/// <summary>
		/// The batch ends with SELECT SCOPE_IDENTITY(), so the scalar result is the RID generated
		/// by this insert. RID itself is not in the column list.
		/// </summary>
		private string SQL_INSERT = "INSERT INTO "+Tb_Prefix+"Comment_Master(Shop_Code,Order_No,Order_SequenceNo,Table_No,Post_Date,Customer_Name,MobileNo,Comment_Score,Comment_Service,Comment_Waittime,Comment_Content,Comment_IP)VALUES(@Shop_Code,@Order_No,@Order_SequenceNo,@Table_No,@Post_Date,@Customer_Name,@MobileNo,@Comment_Score,@Comment_Service,@Comment_Waittime,@Comment_Content,@Comment_IP);SELECT SCOPE_IDENTITY() AS ID";
		private string SQL_DELETE = "DELETE FROM "+Tb_Prefix+"Comment_Master WHERE RID=@RID";
		/// <summary>
		/// Order_No, Order_SequenceNo and Table_No are absent from the SET list, so Update leaves
		/// those columns as stored even though GetParameters supplies them.
		/// </summary>
		private string SQL_UPDATE = "UPDATE "+Tb_Prefix+"Comment_Master SET Shop_Code=@Shop_Code,Post_Date=@Post_Date,Customer_Name=@Customer_Name,MobileNo=@MobileNo,Comment_Score=@Comment_Score,Comment_Service=@Comment_Service,Comment_Waittime=@Comment_Waittime,Comment_Content=@Comment_Content,Comment_IP=@Comment_IP WHERE RID=@RID";
		private string SQL_GETENTITY = "SELECT * FROM "+Tb_Prefix+"Comment_Master WHERE RID=@RID";
        private string SQL_GETENTITY_BY_ORDERNO = "SELECT * FROM " + Tb_Prefix + "Comment_Master WHERE Order_No=@Order_No";
		/// <summary>
		/// Existence checks select whole rows but only test whether a first row comes back.
		/// </summary>
		private string SQL_EXISTS_BY_ID = "SELECT * FROM "+Tb_Prefix+"Comment_Master WHERE RID=@RID";
		private string SQL_EXISTS_BY_NAME = "SELECT * FROM "+Tb_Prefix+"Comment_Master WHERE Customer_Name=@Customer_Name";
		private string SQL_GETLIST = "SELECT * FROM "+Tb_Prefix+"Comment_Master";
		private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM "+Tb_Prefix+"Comment_Master";
		/// <summary>
		/// Name of the paging stored procedure, with the same table prefix.
		/// </summary>
		private string PRO_GETLIST = Tb_Prefix+"Pager201301";

		#endregion

		#region  传入参数

		/// <summary>
		/// Instance state written by Insert and Update. The unpaged GetDataList passes whatever
		/// this field holds at that moment.
		/// </summary>
		SqlParameter[] parms;

		#endregion

		#region 新增
		/// <summary>
		/// 新增数据,返回自动产生的ID值
		/// </summary>
		/// <param name="entity">A实体类</param>
		/// <param name="trans">事务</param>
		/// <param name="masterID">返回自动产生的ID值</param>
		public bool Insert(CommentInfo entity,SqlTransaction trans,out int masterID )
		{
			// Stays 0 when the scalar is null or not positive; the method still returns true in
			// that case.
			masterID = 0;
			try
			{
				parms = GetParameters(entity);

                // Runs on the caller's transaction, so commit or rollback is the caller's job.
                object result = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, parms);

				// SCOPE_IDENTITY comes back as a numeric value; Convert.ToInt32 accepts it, so a
				// new row 42 gives masterID 42.
				if ( result != null && Convert.ToInt32(result) > 0 )
				{
                    masterID = int.Parse(result.ToString());
				}

				return true;//成功,返回true
			}
			catch ( Exception ex )
			{
				// Only the inner message survives; the original exception is not attached.
				throw new Exception( CODE_PATH + "Comment.Insert(...):" + ex.Message);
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
				// Uses its own connection, not any open transaction.
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString,CommandType.Text,SQL_DELETE,parameters );

				// A RID that matches nothing gives false rather than an exception.
				return result > 0 ? true:false;
			}
			catch(Exception ex)
			{
				throw new Exception( CODE_PATH + "Comment.Delete(...):" + ex.Message);
			}
		}
		#endregion

		#region 修改
		/// <summary>
		/// 修改数据,返回bool
		/// </summary>
		/// <param name="entity">A实体类</param>
		public bool Update(CommentInfo entity)
		{
			try
			{
				parms = GetParameters(entity);
				
				// All thirteen parameters are sent; the statement uses only those it names,
				// including @RID for the WHERE clause.
				int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);

				return result > 0 ? true : false;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "Comment.Update(...):" + ex.Message);
			}
		}

		#endregion

		#region 详细(GetEntity)

		/// <summary>
		/// 数据是否存在
		/// </summary>
		/// <param name="rID">int 数据标识</param>
		public bool ExistsByID(int rID)
		{
			bool result = false;
			try
			{
				SqlParameter[] parameters = this.GetKeyParameter(rID);

				SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parameters);

				// One successful Read is enough to prove at least one matching row.
				if (dr.Read())
				{
					result = true;
				}

				dr.Close();	

				return result;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "Comment.ExistsByID(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 数据是否存在
		/// </summary>
		/// <param name="customer_Name">顾客姓名</param>
		public bool ExistsByName(string customer_Name)
		{
			bool result = false;
			try
			{
				SqlParameter[] parameters = new SqlParameter[]
						{
							SQLHelper.MakeInParam("@Customer_Name", SqlDbType.VarChar, customer_Name)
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
				throw new Exception(CODE_PATH + "Comment.ExistsByName(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 明细对象
		/// </summary>
		/// <param name="rID">int 数据标识</param>
		/// <returns>CommentInfo 实体对象</returns>
		public CommentInfo GetEntity(int rID)
		{
			// Created before the query, so a RID with no row returns this unfilled object instead
			// of null.
			CommentInfo entity = new CommentInfo();

			try
			{
				SqlParameter[] parameters = GetKeyParameter(rID);
				
				
				SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parameters );
				
				// Only the first row is copied; RID is the lookup key.
				if ( dr.Read() ) 
				{
					FillEntity(entity,dr);
				}
				dr.Close();
				
				return entity;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "Comment.GetEntity(...):" + ex.Message);
			}
		}

        /// <summary>
        /// 明细对象
        /// </summary>
        /// <param name="orderNo">订单号</param>
        /// <returns>CommentInfo 实体对象</returns>
        public CommentInfo GetEntityByOrderNo(string orderNo)
        {
            CommentInfo entity = new CommentInfo();

            try
            {
                SqlParameter[] parameters ={
                                      SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo)
                              };


                // Several comments may share an Order_No. With no ORDER BY, which row is read
                // first is up to the database.
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_BY_ORDERNO, parameters);

                if (dr.Read())
                {
                    FillEntity(entity, dr);
                }
                dr.Close();

                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Comment.GetEntityByOrderNo(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 填充Entity对象数据
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="dr"></param>
        private void FillEntity(CommentInfo entity, SqlDataReader dr)
        {
            // Convert.ToInt32 and Convert.ToDateTime throw on DBNull. The string columns go
            // through ToString, which turns DBNull into an empty string.
            entity.RID = Convert.ToInt32(dr["RID"]);
            entity.Shop_Code = dr["Shop_Code"].ToString();
            entity.Order_No = dr["Order_No"].ToString();
            entity.Order_SequenceNo = dr["Order_SequenceNo"].ToString();
            entity.Table_No = dr["Table_No"].ToString();
            entity.Post_Date = Convert.ToDateTime(dr["Post_Date"]);
            entity.Customer_Name = dr["Customer_Name"].ToString();
            entity.MobileNo = dr["MobileNo"].ToString();
            entity.Comment_Score = Convert.ToInt32(dr["Comment_Score"]);
            entity.Comment_Service = dr["Comment_Service"].ToString();
            entity.Comment_Waittime = dr["Comment_Waittime"].ToString();
            entity.Comment_Content = dr["Comment_Content"].ToString();
            entity.Comment_IP = dr["Comment_IP"].ToString();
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
			// A null filter is treated as "no filter".
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;

			// The upper-cased, trimmed copy is used only for the prefix checks. The filter is
			// appended exactly as passed.
			string tmp = sqlFilter.ToUpper().Trim();

			#region 参数有效性验证

			// The method adds "WHERE 1=1 AND" itself, so a leading WHERE or AND would double it.
			// For example, " where x=1" trims and upper-cases to "WHERE X=1" and is rejected. A
			// filter whose first column name starts with "And" is rejected too.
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
				// Filter "Shop_Code='S01'" and orderBy "Post_Date DESC" give "SELECT * FROM
				// <prefix>Comment_Master WHERE 1=1 AND Shop_Code='S01' ORDER BY Post_Date DESC".
				sqlMain += " WHERE 1=1 AND " + sqlFilter;
			}

			if (!string.IsNullOrEmpty(orderBy))
			{
				sqlMain += " ORDER BY " + orderBy;
			}

			try
			{
				DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString,CommandType.Text,sqlMain,parms);

				// Returns only the first result table.
				return ds.Tables[0];
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "Comment.GetDataList(...):" + ex.Message);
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

			// The filter goes to the procedure without any WHERE prefix. Table, key column,
			// ordering and page values are passed as given, and paging is left to the procedure.
			SqlParameter[] parameters = 
						{
							SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"Comment_Master"),
							SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar,sqlFilter),
							SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar,"RID"),
							SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar, orderBy),
							SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
							SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
						};

			try
			{
				// Uses the inherited ConnectionString member, unlike the DBConfig.ConnectionString
				// used by the other methods.
				DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parameters);

				return ds.Tables[0];
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "Comment.GetDataList(...):" + ex.Message);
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
				// Validation sits inside the try here, so its exceptions come out wrapped with the
				// CODE_PATH prefix, unlike in GetDataList.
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
					// This prefix is a bare "WHERE ". An empty filter leaves "SELECT COUNT(*) FROM
					// <prefix>Comment_Master " with a trailing space.
					sqlFilter = "WHERE " + sqlFilter;
				}

				#endregion

				string sql = SQL_GETLIST_CNT + " " + sqlFilter;

				// COUNT(*) yields an int, so the unboxing cast matches the scalar's type.
				return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sql);
			}
             catch(Exception ex)
            {
                throw new Exception(CODE_PATH + "Comment.GetDataListCnt(...):" + ex.Message);
            }
        }
		#endregion
		#endregion

		#region 私有方法
		private SqlParameter[] GetParameters(CommentInfo entity)
		{
			SqlParameter[] parameters = {
						SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
						SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, entity.Order_No),
SQLHelper.MakeInParam("@Order_SequenceNo", SqlDbType.VarChar, entity.Order_SequenceNo),
SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, entity.Table_No),
SQLHelper.MakeInParam("@Post_Date", SqlDbType.DateTime, entity.Post_Date),
SQLHelper.MakeInParam("@Customer_Name", SqlDbType.VarChar,entity.Customer_Name),
SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
SQLHelper.MakeInParam("@Comment_Score", SqlDbType.Int,entity.Comment_Score),
SQLHelper.MakeInParam("@Comment_Service", SqlDbType.VarChar,entity.Comment_Service),
SQLHelper.MakeInParam("@Comment_Waittime", SqlDbType.VarChar,entity.Comment_Waittime),
SQLHelper.MakeInParam("@Comment_Content", SqlDbType.VarChar,entity.Comment_Content),
SQLHelper.MakeInParam("@Comment_IP", SqlDbType.VarChar,entity.Comment_IP)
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
