/*
 * Reads and writes rows of the prefixed ChargeItem_Dict table for ChargeItemDictInfo entities.
 * Insert and Update turn an entity into named parameters through GetParameters, and the single-row
 * lookups turn a reader row back into an entity through FillEntity. The list, count and top-n
 * queries build SQL by appending the caller's filter and sort text to fixed SELECT text. Because
 * those methods add "WHERE 1=1 AND" themselves, they reject a filter that already begins with
 * WHERE or AND. Insert, Update, UpdateOrderCount and GetDataListForOrderPost run inside a
 * transaction the caller supplies, while the rest open their own connection. Each public method
 * rethrows a failure as a plain Exception whose message begins with CODE_PATH.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using VA.Utils;
namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Goods
{
    /// <summary>
    /// The DAOBase base class supplies the ConnectionString member used by the paged list and count
    /// methods; the other methods read DBConfig.ConnectionString directly.
    /// </summary>
    public class ChargeItemDict : DAOBase
    {
		/// <summary>
		/// Start of every rethrown message, with the method label added after it. A failed Insert
		/// reports "DAL.ChargeItemDict.ChargeItemDict.Insert(...):" followed by the original
		/// message.
		/// </summary>
		private const string CODE_PATH="DAL.ChargeItemDict.";
        /// <summary>
        /// 数据表前缀，从DBConfig静态类里取
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;
        /// <summary>
        /// 参数对象
        /// </summary>
        private SqlParameter[] parms;
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="entity">子项字典</param>
        /// <param name="trans">数据库事务</param>
        /// <returns>返回是否成功</returns>
        public bool Insert(ChargeItemDictInfo entity, SqlTransaction trans)
        {
            // The catch keeps only the message text, so callers receive a plain Exception rather
            // than a SqlException. The statement joins the caller's transaction, and the caller
            // decides whether to commit or roll back.
            try
            {
                // GetParameters also adds @RID, but the INSERT column list has no RID, so the
                // entity's RID value is not stored by this statement.
                parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                // Gives true when at least one row was written; a failing statement throws instead
                // of returning false.
                return result > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH+"ChargeItemDict.Insert(...):" + ex.Message);
            }
        }
        /// <summary>
        /// SQL插入语句
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "ChargeItem_Dict(Item_Type,Item_Code,Item_Name,Input_Code,Unit,Price,Purchase_Price,Image,Create_Date,Operator_Code,Operator_Name,Category_Code,Commision_Type,Commision_XS,Is_Support_SaleStrategy,Is_SysDefine,Is_BackProcess,Is_StockManage,Min_Level_Number,Max_Level_Number,Remark,Member_Discount,Member_Price,Status,Item_Desc,Stars,Order_Count,Comment_Count,Haoping_Count,Chaping_Count,Share_Count,Is_Support_Comment,Shop_Code"
															+")VALUES("
															+"@Item_Type,@Item_Code,@Item_Name,@Input_Code,@Unit,@Price,@Purchase_Price,@Image,@Create_Date,@Operator_Code,@Operator_Name,@Category_Code,@Commision_Type,@Commision_XS,@Is_Support_SaleStrategy,@Is_SysDefine,@Is_BackProcess,@Is_StockManage,@Min_Level_Number,@Max_Level_Number,@Remark,@Member_Discount,@Member_Price,@Status,@Item_Desc,@Stars,@Order_Count,@Comment_Count,@Haoping_Count,@Chaping_Count,@Share_Count,@Is_Support_Comment,@Shop_Code"
															+")";

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="rID">资料记录编号</param>
		/// <returns>返回是否成功</returns>
        public bool Delete(int rID)
        {
            try
            {
                // Deletes by primary record number only, on its own connection and outside any
                // transaction; it returns false when no row has that RID.
                SqlParameter[] parms = this.GetKeyParameter(rID);
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, parms);
                return result > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH+"ChargeItemDict.Delete(...):" + ex.Message);
            }
        }
		/// <summary>
        /// SQL删除语句
        /// </summary>
        private string SQL_DELETE = @"DELETE FROM " + Tb_Prefix + "ChargeItem_Dict WHERE RID=@RID";

		/// <summary>
		/// 修改
		/// </summary>
		/// <param name="entity">子项字典</param>
		/// <param name="trans">数据库事务</param>
		/// <returns>返回是否成功</returns>
        public bool Update(ChargeItemDictInfo entity, SqlTransaction trans)
        {
            try
            {
                // The UPDATE text sets every column except Order_Count, Comment_Count,
                // Haoping_Count, Chaping_Count and Share_Count, so those stored counters are kept
                // even though parameters for them are sent. Create_Date is overwritten with the
                // entity's value, so an entity built from scratch rather than loaded with
                // GetEntity replaces the stored date.
                parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE, parms);
                // Gives false when no row matches entity.RID.
                return result > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH+"ChargeItemDict.Update(...):" + ex.Message);
            }
        }
        /// <summary>
        /// SQL修改语句
        /// </summary>
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "ChargeItem_Dict SET"
                                                        +" Item_Type=@Item_Type,"
                                                        +"Item_Code=@Item_Code,"
                                                        +"Item_Name=@Item_Name,"
                                                        +"Input_Code=@Input_Code,"
                                                        +"Unit=@Unit,"
                                                        +"Price=@Price,"
                                                        +"Purchase_Price=@Purchase_Price,"
                                                        +"Image=@Image,"
                                                        +"Create_Date=@Create_Date,"
                                                        +"Operator_Code=@Operator_Code,"
                                                        +"Operator_Name=@Operator_Name,"
                                                        +"Category_Code=@Category_Code,"
                                                        +"Commision_Type=@Commision_Type,"
                                                        +"Commision_XS=@Commision_XS,"
                                                        +"Is_Support_SaleStrategy=@Is_Support_SaleStrategy,"
                                                        +"Is_SysDefine=@Is_SysDefine,"
                                                        +"Is_BackProcess=@Is_BackProcess,"
                                                        +"Is_StockManage=@Is_StockManage,"
                                                        +"Min_Level_Number=@Min_Level_Number,"
                                                        +"Max_Level_Number=@Max_Level_Number,"
                                                        +"Remark=@Remark,"
                                                        +"Member_Discount=@Member_Discount,"
                                                        +"Member_Price=@Member_Price,"
                                                        +"Status=@Status,"
                                                        +"Item_Desc=@Item_Desc,"
                                                        +"Stars=@Stars,"
                                                        +"Is_Support_Comment=@Is_Support_Comment,"
                                                        +"Shop_Code=@Shop_Code"
														+" WHERE RID=@RID";
		/// <summary>
		/// 修改状态
		/// </summary>
		/// <param name="key">记录编号</param>
		/// <param name="value">状态</param>
		/// <returns>返回是否成功</returns>
        public bool UpdateStatus(string key, string value)
        {
            try
            {
                // The key is parsed with int.Parse, so "12" targets RID 12. A null or non-numeric
                // key throws inside the try and surfaces wrapped with the UpdateStatus prefix.
                parms = new SqlParameter[]
                {
                  SQLHelper.MakeInParam("@Status",SqlDbType.VarChar,value),
                  SQLHelper.MakeInParam("@RID",SqlDbType.Int,int.Parse(key))
                };
                // Runs on its own connection, so the change commits immediately and is not tied to
                // any caller transaction.
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_STATUS, parms);
                return result > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH+"ChargeItemDict.UpdateStatus(...):" + ex.Message);
            }
        }
        /// <summary>
        /// SQL修改状态语句
        /// </summary>
        private string SQL_UPDATE_STATUS = "UPDATE " + Tb_Prefix + "ChargeItem_Dict SET Status=@Status WHERE RID=@RID";

		/// <summary>
		/// 修改预定量
		/// </summary>
		/// <param name="itemCode"></param>
		/// <param name="count"></param>
		/// <param name="trans"></param>
		/// <returns></returns>
		public bool UpdateOrderCount(string itemCode, int count, SqlTransaction trans)
		{
			try
			{
				// The statement adds count to the stored value: with Order_Count at 5 and count 3,
				// the row ends at 8, and a negative count subtracts. It matches on Item_Code, so
				// every row sharing that code is changed.
				parms = new SqlParameter[]
				{
					SQLHelper.MakeInParam("@Order_Count",SqlDbType.Int,count),
					SQLHelper.MakeInParam("@Item_Code",SqlDbType.VarChar,itemCode)
				};
				// Uses the caller's transaction so that the increment commits or rolls back
				// together with the rest of the caller's work.
				int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_ORDERCOUNT, parms);
				// Gives false when no row carries that item code.
				return result > 0 ? true : false;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH+"ChargeItemDict.UpdateOrderCount(...):" + ex.Message);
			}
		}
		/// <summary>
		/// SQL修改预定量语句
		/// </summary>
		private string SQL_UPDATE_ORDERCOUNT = "UPDATE " + Tb_Prefix + "ChargeItem_Dict SET Order_Count=Order_Count+@Order_Count WHERE Item_Code=@Item_Code";


		/// <summary>
		/// 判断是否存在关键字一致的数据
		/// </summary>
		/// <param name="itemCode"></param>
		/// <returns></returns>
		public bool ExistsByCode(string itemCode)
		{
			bool result = false;
			try
			{
				SqlParameter[] parms = new SqlParameter[]
			    {
			      SQLHelper.MakeInParam("@Item_Code",SqlDbType.VarChar,itemCode)
			    };
				// Reading one row is enough to decide existence; the reader is closed before
				// returning, and no matching row leaves result false.
				SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_CODE, parms);
				if (dr.Read())
				{
					result = true;
				}
				dr.Close();
				return result;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH+"ChargeItemDict.ExistsByCode(...):" + ex.Message);
			}
		}
		/// <summary>
		/// 判断是否存在名称一致的数据
		/// </summary>
		/// <param name="item_Name"></param>
		/// <returns></returns>
		public bool ExistsByName(string item_Name)
		{
			bool result = false;
			try
			{
				SqlParameter[] parms = new SqlParameter[]
			    {
			      SQLHelper.MakeInParam("@Item_Name",SqlDbType.VarChar,item_Name)
			    };
				// Same test as ExistsByCode, but against Item_Name, with the comparison done by
				// SQL Server equality.
				SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms);
				if (dr.Read())
				{
					result = true;
				}
				dr.Close();
				return result;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH+"ChargeItemDict.ExistsByName(...):" + ex.Message);
			}
		}

		/// <summary>
        /// SQL判断是否存在一致的记录语句
        /// </summary>
        private string SQL_EXISTS_BY_CODE = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Dict WHERE Item_Code=@Item_Code";
		/// <summary>
		/// SQL判断是否存在一致的记录语句
		/// </summary>
		private string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Dict WHERE Item_Name=@Item_Name";
		/// <summary>
		/// The derived table T adds Category_Name from the category dictionary. The LEFT JOIN keeps
		/// items with no matching category, giving them a NULL Category_Name. Filters appended
		/// after "AS T" may name Category_Name as well as item columns.
		/// </summary>
		private string SQL_GETLIST = "SELECT * FROM (SELECT dict.*,cat.Category_Name FROM "+Tb_Prefix+"ChargeItem_Dict dict LEFT JOIN "+Tb_Prefix+"ChargeItem_Category_Dict cat on dict.Category_Code=cat.Category_Code) AS T";
		/// <summary>
		/// {0} receives the row count, so 10 gives "SELECT TOP 10 * FROM ...ChargeItem_Dict".
		/// </summary>
		private string SQL_GET_TOPX_LIST = "SELECT TOP {0} * FROM " + Tb_Prefix + "ChargeItem_Dict";
		/// <summary>
		/// {0} receives a parenthesised, aliased table expression; GetDataListCnt supplies the
		/// SQL_GETLIST query there.
		/// </summary>
		private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM {0}";
		/// <summary>
		/// A plain item select with no category join, so filters here can use only ChargeItem_Dict
		/// columns.
		/// </summary>
		private string SQL_GETLIST_FOR_ORDERPOST = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Dict";//点菜模块获取项目列表
		/// <summary>
		/// {0}=取几条，{1}=sql过滤条件，@Local_Shop_Code=shopCode
		/// </summary>
		private string SQL_GETLIST_WITH_STOCK = 
@"SELECT TOP {0} * FROM (SELECT d.* from va_ChargeItem_Dict d WHERE {1}) AS dict
LEFT JOIN 
(SELECT s.Item_Code as Stock_Item_Code,s.Shop_Code as Stock_Shop_Code,ISNULL(s.Stock_Count,0) as Stock_Count FROM va_ChargeItem_Stock s WHERE s.Shop_Code=@Local_Shop_Code) as stock
ON dict.Item_Code=stock.Stock_Item_Code";
		/// <summary>
        /// SQL修改Shop_Code为"global"的记录语句
        /// </summary>
        private string SQL_CONVERT_TO_GLOBAL = "UPDATE " + Tb_Prefix + "ChargeItem_Dict SET Shop_Code=@Shop_Code WHERE RID=@RID";
		/// <summary>
		/// SQL获取指定ID的记录信息实体对象
		/// </summary>
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Dict WHERE RID=@RID";
        /// <summary>
		/// SQL获取指定ID的记录信息实体对象
		/// </summary>
        private string SQL_GETENTITY_BY_ITEMCODE = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Dict WHERE Item_Code=@Item_Code";
		/// <summary>
		/// 存储过程分页
		/// </summary>
		private string PRO_GETLIST = Tb_Prefix+"Pager201301";

		/// <summary>
		/// 获取指定编号的记录实体对象
		/// </summary>
		/// <param name="rID">记录编号</param>
		/// <returns></returns>
		public ChargeItemDictInfo GetEntity(int rID)
		{
			// The entity is created before the query, so a missing RID returns an entity with
			// nothing loaded from the database rather than null. Callers must check its fields to
			// tell whether a row was found.
			ChargeItemDictInfo entity =new ChargeItemDictInfo();
			try
			{
				SqlParameter[] parms = GetKeyParameter(rID);
				SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);
				if (dr.Read())
				{
					FillEntity(entity, dr);
				}
				dr.Close();
				return entity;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH+"ChargeItemDict.GetEntity(...):" + ex.Message);
			}
		}
		/// <summary>
		/// 获取指定编号的记录实体对象
		/// </summary>
		/// <param name="itemCode">记录编号</param>
		/// <returns></returns>
		public ChargeItemDictInfo GetEntityByItemCode(string itemCode)
		{
			ChargeItemDictInfo entity = new ChargeItemDictInfo();
			try
			{
				SqlParameter[] parms = new SqlParameter[]
			    {
			      SQLHelper.MakeInParam("@Item_Code",SqlDbType.VarChar,itemCode)
			    };
				// When several rows share the item code, only the first row the reader returns is
				// used, and the query sets no order among them.
				SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_BY_ITEMCODE, parms);
				if (dr.Read())
				{
					FillEntity(entity, dr);
				}
				dr.Close();
				return entity;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH+"ChargeItemDict.GetEntityByItemCode(...):" + ex.Message);
			}
		}
		/// <summary>
		/// 填充实体对象属性
		/// </summary>
		/// <param name="entity">实体对象</param>
		/// <param name="dr">SQLDataReader对象</param>
		private void FillEntity(ChargeItemDictInfo entity, SqlDataReader dr)
		{
		    // Columns are read by name, so the query must return every one of them, which the
		    // SELECT * statements do. Columns passed through Convert.ToInt32, ToDecimal,
		    // ToDateTime or ToByte throw InvalidCastException on DBNull and must hold values.
		    // Columns read with ToString turn DBNull into an empty string.
		    entity.RID=Convert.ToInt32(dr["RID"]);
			entity.Item_Type=dr["Item_Type"].ToString();
			entity.Item_Code=dr["Item_Code"].ToString();
			entity.Item_Name=dr["Item_Name"].ToString();
			entity.Input_Code=dr["Input_Code"].ToString();
			entity.Unit=dr["Unit"].ToString();
			entity.Price=Convert.ToDecimal(dr["Price"]);
			entity.Purchase_Price=Convert.ToDecimal(dr["Purchase_Price"]);
			entity.Image=dr["Image"].ToString();
			entity.Create_Date=Convert.ToDateTime(dr["Create_Date"]);
			entity.Operator_Code=dr["Operator_Code"].ToString();
			entity.Operator_Name=dr["Operator_Name"].ToString();
			entity.Category_Code=dr["Category_Code"].ToString();
			entity.Commision_Type=dr["Commision_Type"].ToString();
			entity.Commision_XS=Convert.ToDecimal(dr["Commision_XS"]);
			entity.Is_Support_SaleStrategy=dr["Is_Support_SaleStrategy"].ToString();
			entity.Is_SysDefine=dr["Is_SysDefine"].ToString();
			entity.Is_BackProcess = dr["Is_BackProcess"].ToString();
			entity.Is_StockManage = dr["Is_StockManage"].ToString();
			entity.Min_Level_Number=Convert.ToDecimal(dr["Min_Level_Number"]);
			entity.Max_Level_Number=Convert.ToDecimal(dr["Max_Level_Number"]);
			entity.Remark=dr["Remark"].ToString();
			entity.Member_Discount=Convert.ToDecimal(dr["Member_Discount"]);
			entity.Member_Price=Convert.ToDecimal(dr["Member_Price"]);
			entity.Status=dr["Status"].ToString();
			entity.Item_Desc=dr["Item_Desc"].ToString();
			// Convert.ToByte throws OverflowException for values outside 0 to 255.
			entity.Stars=Convert.ToByte(dr["Stars"]);
			entity.Order_Count = Convert.ToInt32(dr["Order_Count"]);
			entity.Comment_Count = Convert.ToInt32(dr["Comment_Count"]);
			entity.Haoping_Count = Convert.ToInt32(dr["Haoping_Count"]);
			entity.Chaping_Count = Convert.ToInt32(dr["Chaping_Count"]);
			entity.Share_Count = Convert.ToInt32(dr["Share_Count"]);
            entity.Is_Support_Comment = dr["Is_Support_Comment"].ToString();
            entity.Shop_Code=dr["Shop_Code"].ToString();
		}
		/// <summary>
		/// 获取资料列表
		/// </summary>
		/// <param name="sqlFilter">过滤条件</param>
		/// <param name="orderBy">排序</param>
		/// <returns>返回DataTable</returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // A null filter is treated as no filter.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            // The upper-cased, trimmed copy is used only for the prefix checks; the original text
            // is what gets appended. For example, "  where Status='1'" becomes "WHERE STATUS='1'"
            // and is rejected.
            string sqlFilterToUpper = sqlFilter.ToUpper().Trim();
            // Rejected because the method itself adds "WHERE 1=1 AND" in front of the filter.
            if (sqlFilterToUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterToUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            string sqlStr = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // With filter "Status='1'" the query ends "...) AS T WHERE 1=1 AND Status='1'".
                sqlStr += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                // orderBy is inserted as written, for example "Item_Code DESC", after any filter.
                sqlStr += " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sqlStr, parms);
                // The query yields a single result set, which is returned as the first table.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH+"ChargeItemDict.GetDataList(...):" + ex.Message);
            }
        }
		/// <summary>
		/// 获取分页资料列表
		/// </summary>
		/// <param name="currPage">当前页数</param>
		/// <param name="pageSize">页面大小</param>
		/// <param name="sqlFilter">过滤条件</param>
		/// <param name="orderBy">排序</param>
		/// <returns>返回DataTable</returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string sqlFilterToUpper = sqlFilter.ToUpper().Trim();
            if (sqlFilterToUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterToUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            // The list query is wrapped in parentheses so the stored procedure receives it as a
            // table source, with RID named as the key field.
            string TableName = "(" + SQL_GETLIST + ")";
            // A local array is used here, so the instance parms field is left unchanged.
            SqlParameter[] parms = {
                                      SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, TableName),
                                      SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                                      SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "RID"),
                                      SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                                      SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
									  SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
                                   };
            try
            {
                // The procedure name carries the table prefix, and the call runs on the
                // ConnectionString inherited from DAOBase.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH+"ChargeItemDict.GetDataList(...):" + ex.Message);
            }
        }
		/// <summary>
		/// 获取资料总数
		/// </summary>
		/// <param name="sqlFilter">过滤条件</param>
		/// <returns>返回总记录条数</returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Here the filter checks sit inside the try, so a rejected filter surfaces with
                // the GetDataListCnt prefix. In the other list methods, the same rejection is
                // thrown with the bare message.
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string sqlFilterToUpper = sqlFilter.ToUpper().Trim();
                if (sqlFilterToUpper.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterToUpper.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }
                // With filter "Status='1'" this builds "SELECT COUNT(*) FROM (SELECT * FROM (...)
                // AS T) as t WHERE Status='1'", so the count sees the same rows as GetDataList.
                string sqlStr = string.Format(SQL_GETLIST_CNT, "(" + SQL_GETLIST + ") as t") + " " + sqlFilter;
                // COUNT(*) returns an int in SQL Server, so the direct cast matches the scalar
                // type.
                return (int)SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sqlStr);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH+"ChargeItemDict.GetDataListCnt(...):" + ex.Message);
            }
        }
		/// <summary>
		/// 获取参数列表
		/// </summary>
		/// <param name="entity">资料实体对象</param>
		/// <returns>返回SqlParameter[]</returns>
        private SqlParameter[] GetParameters(ChargeItemDictInfo entity)
        {
            // Parameter names match the @ placeholders in SQL_INSERT and SQL_UPDATE, and SqlClient
            // binds them by name, so their order here does not matter. Strings go as VarChar,
            // money-like values as Decimal, and Stars as TinyInt.
            return new SqlParameter[]{
                                        SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
										SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar, entity.Item_Type),
										SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, entity.Item_Code),
										SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, entity.Item_Name),
										SQLHelper.MakeInParam("@Input_Code", SqlDbType.VarChar, entity.Input_Code),
										SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar, entity.Unit),
										SQLHelper.MakeInParam("@Price", SqlDbType.Decimal, entity.Price),
										SQLHelper.MakeInParam("@Purchase_Price", SqlDbType.Decimal, entity.Purchase_Price),
										SQLHelper.MakeInParam("@Image", SqlDbType.VarChar, entity.Image),
										SQLHelper.MakeInParam("@Create_Date", SqlDbType.DateTime, entity.Create_Date),
										SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar, entity.Operator_Code),
										SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar, entity.Operator_Name),
										SQLHelper.MakeInParam("@Category_Code", SqlDbType.VarChar, entity.Category_Code),
										SQLHelper.MakeInParam("@Commision_Type", SqlDbType.VarChar, entity.Commision_Type),
										SQLHelper.MakeInParam("@Commision_XS", SqlDbType.Decimal, entity.Commision_XS),
										SQLHelper.MakeInParam("@Is_Support_SaleStrategy", SqlDbType.VarChar, entity.Is_Support_SaleStrategy),
										SQLHelper.MakeInParam("@Is_SysDefine", SqlDbType.VarChar, entity.Is_SysDefine),
										SQLHelper.MakeInParam("@Is_BackProcess", SqlDbType.VarChar, entity.Is_BackProcess),
										SQLHelper.MakeInParam("@Is_StockManage", SqlDbType.VarChar, entity.Is_StockManage),
										SQLHelper.MakeInParam("@Min_Level_Number", SqlDbType.Decimal, entity.Min_Level_Number),
										SQLHelper.MakeInParam("@Max_Level_Number", SqlDbType.Decimal, entity.Max_Level_Number),
										SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
										SQLHelper.MakeInParam("@Member_Discount", SqlDbType.Decimal, entity.Member_Discount),
										SQLHelper.MakeInParam("@Member_Price", SqlDbType.Decimal, entity.Member_Price),
										SQLHelper.MakeInParam("@Status", SqlDbType.VarChar, entity.Status),
										SQLHelper.MakeInParam("@Item_Desc", SqlDbType.VarChar, entity.Item_Desc),
										SQLHelper.MakeInParam("@Stars", SqlDbType.TinyInt, entity.Stars),
										SQLHelper.MakeInParam("@Order_Count", SqlDbType.Int, entity.Order_Count),
										SQLHelper.MakeInParam("@Comment_Count", SqlDbType.Int, entity.Comment_Count),
										SQLHelper.MakeInParam("@Haoping_Count", SqlDbType.Int, entity.Haoping_Count),
										SQLHelper.MakeInParam("@Chaping_Count", SqlDbType.Int, entity.Chaping_Count),
										SQLHelper.MakeInParam("@Share_Count", SqlDbType.Int, entity.Share_Count),
								        SQLHelper.MakeInParam("@Is_Support_Comment", SqlDbType.VarChar, entity.Is_Support_Comment),
                                        SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code)
									 };
        }
		/// <summary>
		/// 获取主关键字参数列表
		/// </summary>
		/// <param name="rID">记录编号</param>
		/// <returns>返回SqlParameter[]</returns>
        private SqlParameter[] GetKeyParameter(int rID)
        {
            // The single RID parameter shared by Delete and GetEntity.
            return new SqlParameter[]{
                                        SQLHelper.MakeInParam("@RID", SqlDbType.Int, rID)
									 };
        }


		/// <summary>
		/// 获取前topNumber数的数据
		/// </summary>
		/// <param name="topNumber">前topNumber</param>
		/// <param name="sqlFilter">过滤条件</param>
		/// <param name="orderBy">排序</param>
		/// <returns>返回DataTable</returns>
		public DataTable GetTopXDataList(int topNumber, string sqlFilter, string orderBy)
		{
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
			string sqlFilterToUpper = sqlFilter.ToUpper().Trim();
			if (sqlFilterToUpper.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			if (sqlFilterToUpper.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}
            // string.Format fills {0} with topNumber, giving "SELECT TOP n * FROM
            // ...ChargeItem_Dict" with no category join.
            string sqlStr = string.Format(SQL_GET_TOPX_LIST, topNumber.ToString(),SQL_GETLIST);
			if (!string.IsNullOrEmpty(sqlFilter))
			{
				// The filter applies directly to ChargeItem_Dict columns, so Category_Name is not
				// available here.
				sqlStr += " WHERE 1=1 AND " + sqlFilter;
			}
			if (!string.IsNullOrEmpty(orderBy))
			{
				// With an ORDER BY, TOP returns the first n rows in that order; without one, SQL
				// Server picks which n rows come back.
				sqlStr += " ORDER BY " + orderBy;
			}
			try
			{
				DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sqlStr, parms);
				return ds.Tables[0];
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH+"ChargeItemDict.GetTopXDataList(...):" + ex.Message);
			}
		}
		/// <summary>
		/// 获取联合库存的项目列表
		/// </summary>
		/// <param name="topNumber"></param>
		/// <param name="sqlFilter"></param>
		/// <param name="orderBy"></param>
		/// <returns></returns>
		public DataTable GetDataList_With_Stock(int topNumber, string rangeLimitSQL, string localShopCode, string sqlFilter, string orderBy)
		{
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
			string sqlFilterToUpper = sqlFilter.ToUpper().Trim();
			if (sqlFilterToUpper.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			if (sqlFilterToUpper.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}
			// {0} receives topNumber and {1} receives rangeLimitSQL as the inner WHERE condition,
			// so rangeLimitSQL must be a non-empty condition on alias d, for example
			// "d.Status='1'".
			string sqlStr = string.Format(SQL_GETLIST_WITH_STOCK, topNumber.ToString(), rangeLimitSQL);
			if (!string.IsNullOrEmpty(sqlFilter))
			{
				// This filter comes after the join, so it can use stock columns such as
				// Stock_Count alongside item columns.
				sqlStr += " WHERE 1=1 AND " + sqlFilter;
			}
			if (!string.IsNullOrEmpty(orderBy))
			{
				sqlStr += " ORDER BY " + orderBy;
			}
			// A null shop code is sent as an empty string, and only stock rows for that shop are
			// joined. Items with no stock row for the shop still get a NULL Stock_Count from the
			// LEFT JOIN, because ISNULL applies only to rows inside the subquery.
			SqlParameter[] stockParms = new SqlParameter[]
			{
				SQLHelper.MakeInParam("@Local_Shop_Code", SqlDbType.VarChar, localShopCode ?? string.Empty)
			};
			try
			{
				DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sqlStr, stockParms);
				return ds.Tables[0];
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH+"ChargeItemDict.GetDataList_With_Stock(...):" + ex.Message);
			}
		}

        /// <summary>
        /// 将Shop_Code转换为"global"
        /// </summary>
        /// <param name="key"></param>
        /// <param name="shopCode"></param>
        /// <returns></returns>
        public bool ConvertToGlobal(string key, string shopCode)
        {
            try
            {
                // Sets Shop_Code to whatever shopCode is passed, parsing key with int.Parse just
                // as UpdateStatus does.
                parms = new SqlParameter[]
                {
                  SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
                  SQLHelper.MakeInParam("@RID",SqlDbType.Int,int.Parse(key))
                };
                // Runs on its own connection; it gives false when no row has that RID.
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_CONVERT_TO_GLOBAL, parms);
                return result > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemDict.ConvertToGlobal(...):" + ex.Message);
            }
        }

		/// <summary>
		/// 获取资料列表(点菜)
		/// </summary>
		/// <param name="sqlFilter">过滤条件</param>
		/// <param name="orderBy">排序</param>
		/// <returns>返回DataTable</returns>
		public DataTable GetDataListForOrderPost(string sqlFilter, string orderBy, SqlTransaction trans)
		{
			sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
			string sqlFilterToUpper = sqlFilter.ToUpper().Trim();
			if (sqlFilterToUpper.StartsWith("WHERE"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
			}
			if (sqlFilterToUpper.StartsWith("AND"))
			{
				throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
			}
			// Uses the plain item select, so no category columns are present in the result.
			string sqlStr = SQL_GETLIST_FOR_ORDERPOST;
			if (!string.IsNullOrEmpty(sqlFilter))
			{
				sqlStr += " WHERE 1=1 AND " + sqlFilter;
			}
			if (!string.IsNullOrEmpty(orderBy))
			{
				sqlStr += " ORDER BY " + orderBy;
			}
			try
			{
				// Runs on the transaction's connection, so the read sees changes the same
				// transaction has made but not yet committed.
				DataSet ds = SQLHelper.ExecuteDataset(trans, CommandType.Text, sqlStr, parms);
				return ds.Tables[0];
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetDataListForOrderPost(...):" + ex.Message);
			}
		}
    }
}
