/*
 * Reads and writes order rows in the prefixed Orders table, along with the related Tables rows and
 * the Orders/Order_Items join used for the takeaway listings. Each operation hands one of the SQL
 * strings held as fields to SQLHelper. Methods that take a SqlTransaction run inside the caller's
 * transaction, so locking a table, inserting the order and recomputing its cost can commit or roll
 * back together. Delete, UpdatePrintCount, CheckOrder and every read run on a connection string
 * instead. List, count and total methods take a raw SQL filter fragment, reject one starting with
 * WHERE or AND, and either splice it into the query text or pass it to the paging procedure named
 * by PRO_GETLIST. Failures inside the try blocks are rethrown as plain Exceptions whose message
 * starts with the method path.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LanlaRia.PrintService.Main.ClassLib.Config;
using LanlaRia.PrintService.Main.ClassLib.Model.MainBiz;

namespace LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz
{
	/// <summary>
	/// 数据访问类：Order(订单表)
	/// </summary> 
	
	public class Order:DAOBase
	{
		/// <summary>
		/// Parameterless constructor; all state comes from the field initializers, which build each
		/// SQL string from Tb_Prefix once per instance.
		/// </summary>
		public Order()
		{}
		
        #region SQL语句
		
		// 表前缀
        private static string Tb_Prefix = DBConfig.Tb_Prefix;
		// 增
        private string SQL_INSERT = "INSERT INTO "+Tb_Prefix+"Orders(Order_No,Order_SequenceNo,Shop_Code,Shop_Name,Order_Type,Table_No,Sub_Table_Nos,CardNo,MemberID,Customer_Name,Customer_Sex,MobileNo,Address,Customer_Type,Customer_Quantity,Order_Costs,Appointment_DateTime,Order_Date,OrderMan_Code,OrderMan_Name,OrderMan_Type,Zuofa,Waiter_Code,Waiter_Name,Remark,Order_Status,Order_Biz_Status)VALUES(@Order_No,@Order_SequenceNo,@Shop_Code,@Shop_Name,@Order_Type,@Table_No,@Sub_Table_Nos,@CardNo,@MemberID,@Customer_Name,@Customer_Sex,@MobileNo,@Address,@Customer_Type,@Customer_Quantity,@Order_Costs,@Appointment_DateTime,@Order_Date,@OrderMan_Code,@OrderMan_Name,@OrderMan_Type,@Zuofa,@Waiter_Code,@Waiter_Name,@Remark,@Order_Status,@Order_Biz_Status)";
		// 删
        private string SQL_DELETE = "DELETE FROM "+Tb_Prefix+"Orders WHERE Order_No=@Order_No";
		// 改
        private string SQL_UPDATE = "UPDATE "+Tb_Prefix+"Orders SET Customer_Name=@Customer_Name,MobileNo=@MobileNo,Address=@Address,Customer_Quantity=@Customer_Quantity,Order_Costs=@Order_Costs,Zuofa=@Zuofa,Waiter_Code=@Waiter_Code,Waiter_Name=@Waiter_Name,Remark=@Remark WHERE Order_No=@Order_No";//商店类型不允许修改
        /// <summary>
        /// Sets only Order_Biz_Status, using whatever value the caller passes; SQL_CHECK_ORDER and
        /// SQL_CXORDER instead write the fixed codes '2' and '9'.
        /// </summary>
        private string SQL_UPDATE_BIZ_STATUS = "UPDATE " + Tb_Prefix + "Orders SET Order_Biz_Status=@Order_Biz_Status WHERE Order_No=@Order_No";
        /// <summary>
        /// The status '2' is fixed in the text rather than a parameter, so CheckOrder always writes
        /// it together with the check date and the operator code and name.
        /// </summary>
        private string SQL_CHECK_ORDER = "UPDATE " + Tb_Prefix + "Orders SET Order_Biz_Status='2',Check_Date=@Check_Date,Check_Operator_Code=@Check_Operator_Code,Check_Operator_Name=@Check_Operator_Name WHERE Order_No=@Order_No";
		// 获取实体
        private string SQL_GETENTITY = "SELECT * FROM "+Tb_Prefix+"Orders WHERE Order_No=@Order_No";
        /// <summary>
        /// Same key lookup as SQL_GETENTITY but against Orders_CheckedOut; GetEntity_CheckedOut
        /// reads every column FillEntity reads, so this table must expose all of them, Print_Count
        /// included.
        /// </summary>
        private string SQL_GETENTITY_CHECKEDOUT = "SELECT * FROM "+Tb_Prefix+"Orders_CheckedOut WHERE Order_No=@Order_No";
        /// <summary>
        /// Key lookup against Orders_Canceled; GetEntity_Canceled reads the same column set from it
        /// as FillEntity does.
        /// </summary>
        private string SQL_GETENTITY_CANCELED = "SELECT * FROM "+Tb_Prefix+"Orders_Canceled WHERE Order_No=@Order_No";
		// 自定义
		private string SQL_EXISTS_BY_ID="SELECT * FROM "+Tb_Prefix+"Orders WHERE Order_No=@Order_No";
        /// <summary>
        /// Filters on Shop_Name, not on any order field, so the match is any order row that carries
        /// the given shop name.
        /// </summary>
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "Orders WHERE Shop_Name=@Shop_Name";
        /// <summary>
        /// Base text for the unpaged list; GetDataList appends " WHERE 1=1 AND &lt;filter&gt;" and
        /// " ORDER BY &lt;orderBy&gt;" to it.
        /// </summary>
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Orders";
        /// <summary>
        /// Base text for GetDataListCnt, which appends " WHERE &lt;filter&gt;" when a filter is
        /// given.
        /// </summary>
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Orders";

        /// <summary>
        /// Joins each order to its items and wraps the result as derived table T, giving one row
        /// per item that carries its order's columns. Filters and sort keys laid over it must use
        /// T's unqualified column names, such as Item_Name or Order_Date, not o. or i. prefixes.
        /// The Zuofa column here comes from the item row, not the order.
        /// </summary>
        private string SQL_GETWMLIST = "SELECT * FROM (SELECT o.Order_No,o.Order_SequenceNo,o.Shop_Code,o.Shop_Name,o.Order_Type,o.Table_No,o.Sub_Table_Nos,o.CardNo,o.MemberID,o.Customer_Name,o.Customer_Sex,o.MobileNo,o.Address,o.Customer_Type,o.Customer_Quantity,o.Order_Costs,o.Appointment_DateTime,o.Order_Date,o.OrderMan_Code,o.OrderMan_Name,o.OrderMan_Type,o.Waiter_Code,o.Waiter_Name,o.Remark,o.Order_Status,o.Order_Biz_Status,o.Cx_Date,o.Cx_Operator_Code,o.Cx_Operator_Name,o.Cx_Reason,i.RID,i.Item_Type,i.Item_Code,i.Item_Name,i.Unit,i.Price,i.Quantity,i.Amount,i.Zuofa FROM " + Tb_Prefix + "Orders o INNER JOIN " + Tb_Prefix + "Order_Items i ON o.Order_No=i.Order_No) AS T";
        /// <summary>
        /// {0} receives "(SQL_GETWMLIST) as t", so the count is of joined item rows, not of orders.
        /// </summary>
        private string SQL_GETWMLIST_CNT = "SELECT COUNT(*) FROM {0}";
        /// <summary>
        /// {0} receives the filtered join, and DISTINCT on ORDER_NO collapses the item rows to one
        /// per order before counting. For two orders with three and two items, GetWMDataListCnt
        /// gives 5 while this gives 2.
        /// </summary>
        private string SQL_GETWMORDER_CNT = "SELECT COUNT(*) AS OrderCount FROM " +
        "(" +
	        "SELECT DISTINCT(ORDER_NO) FROM ({0}) AS T" +
        ") as t";
        /// <summary>
        /// Groups the filtered item rows by Item_Name and sums Quantity; for example, rows (Rice,
        /// 2) and (Rice, 3) become a single row (Rice, 5).
        /// </summary>
        private string SQL_GETWMITEMSTAT = "SELECT Item_Name,SUM(Quantity) AS Quantity FROM({0}) as t GROUP BY Item_Name";
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
		
        /// <summary>
        /// Changes only the table columns of the order row; the Tables rows themselves are changed
        /// separately by the lock, release and relationship statements below.
        /// </summary>
        private string SQL_UPDATE_ORDERTABLEINFO = "UPDATE " + Tb_Prefix + "Orders SET Table_No=@Table_NO,Sub_Table_Nos=@Sub_Table_Nos WHERE Order_No=@Order_No";
        /// <summary>
        /// Ties the table row, found by shop and table number, to an order and writes
        /// Table_Biz_Status '2'.
        /// </summary>
        private string SQL_LOCK_TABLE = "UPDATE " + Tb_Prefix + "Tables Set Order_No=@Order_No,Table_Biz_Status='2' WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        /// <summary>
        /// Reverses SQL_LOCK_TABLE by emptying Order_No and writing Table_Biz_Status '1'. It also
        /// clears Master_Table_No, so releasing a table drops its master link in the same
        /// statement.
        /// </summary>
        private string SQL_RELEASE_TABLE = "UPDATE " + Tb_Prefix + "Tables Set Order_No='',Table_Biz_Status='1',Master_Table_No='' WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        /// <summary>
        /// Points a table at a master table number without touching its order or status.
        /// </summary>
        private string SQL_BUILD_TABLERELATIONSHIP = "UPDATE " + Tb_Prefix + "Tables Set Master_Table_No=@Master_Table_No WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        /// <summary>
        /// Clears only Master_Table_No and leaves the table's order and status as they are.
        /// </summary>
        private string SQL_DROP_TABLERELATIONSHIP = "UPDATE " + Tb_Prefix + "Tables Set Master_Table_No='' WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";
        /// <summary>
        /// Records when, by whom and why the order was cancelled and writes the fixed status '9';
        /// the row stays in Orders.
        /// </summary>
        private string SQL_CXORDER = "UPDATE " + Tb_Prefix + "Orders SET Cx_Date=@Cx_Date,Cx_Operator_Code=@Cx_Operator_Code,Cx_Operator_Name=@Cx_Operator_Name,Cx_Operator_Type=@Cx_Operator_Type,Cx_Reason=@Cx_Reason,Order_Biz_Status='9' WHERE Order_No=@Order_No";

        private string SQL_UPDATE_ORDERCOSTS = "UPDATE " + Tb_Prefix + "Orders SET Order_Costs=(Select SUM(Amount) From " + Tb_Prefix + "Order_Items WHERE Order_No=@Order_No) WHERE Order_No=@Order_No";
        /// <summary>
        /// Increments inside the database, so two calls add two without reading the current value
        /// first.
        /// </summary>
        private string SQL_UPDATE_PRINTCOUNT = "UPDATE " + Tb_Prefix + "Orders SET Print_Count=Print_Count+1 WHERE Order_No=@Order_No";
        /// <summary>
        /// Sums Order_Costs over all orders; GetTotalOrderCosts appends a WHERE clause to narrow
        /// the sum.
        /// </summary>
        private string SQL_GET_TOTALORDERCOSTS = "SELECT SUM(Order_COsts) as TotalCosts FROM " + Tb_Prefix + "Orders";

		#endregion
		
		#region 私有方法
		
		/// <summary>
		/// Instance field that many write methods assign a fresh array to just before executing, so
		/// after a call it holds the parameters of the last such method run on this instance.
		/// </summary>
		private SqlParameter[] parms;
		/// <summary>
		/// Prefix for the wrapped exception messages, giving text such as
		/// "DAL.Order.Order.Insert(...):" followed by the original message; only that message text
		/// is carried over.
		/// </summary>
		private const string CODE_PATH = "DAL.Order.";
		
		#endregion
		
		#region 增删改方法
		
		#region Insert单对象插入
        /// <summary>
        /// Inserts one order row inside the caller's transaction, using the 27 values built by
        /// GetParameters. Columns not named in SQL_INSERT, such as Print_Count or the check and
        /// cancel fields, are not set by this statement. Returns true when the helper reports at
        /// least one row affected.
        /// </summary>
        public bool Insert(OrderInfo entity, SqlTransaction trans)
		{
			try
			{
				parms=GetParameters(entity);
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
				return val>0?true:false;
			}
			catch(Exception ex)
			{
				// Any failure, whether while building parameters or in the database, becomes a
				// plain Exception with the prefixed message; this method does not roll back trans
				// itself.
				throw new Exception(CODE_PATH+"Order.Insert(...):"+ex.Message);
			}
		}
		#endregion

        #region Delete删除
        /// <summary>
        /// Deletes by order number on a connection from DBConfig.ConnectionString, outside any
        /// transaction. Only the Orders row is targeted; Order_Items and Tables rows are not
        /// touched.
        /// </summary>
        public bool Delete(string order_No)
		{
			try
			{
				SqlParameter[] parms=GetKeyParameter(order_No);
				int val=SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString,CommandType.Text,SQL_DELETE,parms);
				// False when no row had that order number.
				return val>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH+"Order.Delete(...):"+ex.Message);
			}
		}
		#endregion
		
		#region Update单数据更新
        /// <summary>
        /// Overwrites only the customer, cost, Zuofa, waiter and remark columns of the row matching
        /// entity.Order_No. Shop, table, type and status columns keep their stored values whatever
        /// the entity holds. A cost written here can later be replaced by UpdateOrderCosts.
        /// </summary>
        public bool Update(OrderInfo entity, SqlTransaction trans)
		{
			try
			{
				parms=new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,entity.Order_No),
                    SQLHelper.MakeInParam("@Customer_Name",SqlDbType.VarChar,entity.Customer_Name),
                    SQLHelper.MakeInParam("@MobileNo",SqlDbType.VarChar,entity.MobileNo),
                    SQLHelper.MakeInParam("@Address",SqlDbType.VarChar,entity.Address),
				    SQLHelper.MakeInParam("@Customer_Quantity",SqlDbType.Int,entity.Customer_Quantity),
				    SQLHelper.MakeInParam("@Order_Costs",SqlDbType.Decimal,entity.Order_Costs),
				    SQLHelper.MakeInParam("@Zuofa",SqlDbType.VarChar,entity.Zuofa),
				    SQLHelper.MakeInParam("@Waiter_Code",SqlDbType.VarChar,entity.Waiter_Code),
				    SQLHelper.MakeInParam("@Waiter_Name",SqlDbType.VarChar,entity.Waiter_Name),
				    SQLHelper.MakeInParam("@Remark",SqlDbType.VarChar,entity.Remark)
				};
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE, parms);
				return val>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH+"Order.Update(...):"+ex.Message);
			}
		}
        /// <summary>
        /// Writes bizStatus as given, with no check against known codes, inside the caller's
        /// transaction; returns false when no row has orderNo.
        /// </summary>
        public bool UpdateBizStatus(string orderNo, string bizStatus, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[] {
                    SQLHelper.MakeInParam("@Order_Biz_Status",SqlDbType.VarChar,bizStatus),
				    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
				};
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_BIZ_STATUS, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdateBizStatus(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Runs on DBConfig.ConnectionString with no transaction argument, so the increment is not
        /// part of any caller's SqlTransaction.
        /// </summary>
        public bool UpdatePrintCount(string orderNo)
        {
            try
            {
                parms = new SqlParameter[] {
				    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
				};
                int val = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_PRINTCOUNT, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdatePrintCount(...):" + ex.Message);
            }
        }

        #endregion
		
		#endregion
		
		#region 查询数据库访问
		
		#region 数据查找
		
		#region ExistsByID判断是否存在
        /// <summary>
        /// Runs the key lookup and reports whether the reader produced at least one row; no column
        /// values are read.
        /// </summary>
        public bool ExistsByID(string order_No)
		{
			bool flag=false;
			try
			{
                SqlParameter[] parms = GetKeyParameter(order_No);
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parms);
                if (dr.Read())
                {
                    flag = true;
                }
                dr.Close();
                return flag;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH+"Order.ExistsByID(...):"+ex.Message);
			}
		}
		#endregion
		
		#region ExistsByName判断是否存在
		/// <summary>
		/// True when at least one order row carries exactly this Shop_Name; the row contents are
		/// not read.
		/// </summary>
		public bool ExistsByName(string shop_Name)
		{
			bool flag=false;
			try
			{
				SqlParameter[] parms=new SqlParameter[]{
				    SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,shop_Name)
				};
				SqlDataReader dr=SQLHelper.ExecuteReader(DBConfig.ConnectionString,CommandType.Text,SQL_EXISTS_BY_NAME,parms);
                if (dr.Read())
                {
                    flag = true;
                }
                dr.Close();
                return flag;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH+"Order.ExistsByName(...):"+ex.Message);
			}
		}
		#endregion

        #region GetEntity获取单表实体
        /// <summary>
        /// Returns a new OrderInfo filled from the first matching row. When nothing matches, the
        /// same new object comes back without any field set from the database, never null, so
        /// callers must inspect a field such as Order_No to tell the two cases apart.
        /// </summary>
        public OrderInfo GetEntity(string order_No)
        {
            OrderInfo entity = new OrderInfo();
            try
            {
                SqlParameter[] parms = GetKeyParameter(order_No);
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
                throw new Exception(CODE_PATH + "Order.GetEntity(...):" + ex.Message);
            }
        }

        public OrderInfo GetEntityByTableNo(string tableNo)
        {
            OrderInfo info = new OrderInfo();
            return null;
        }


        /// <summary>
        /// Copies the reader's current row into entity by column name. String columns go through
        /// ToString, so a database NULL becomes an empty string. Customer_Quantity, Order_Costs,
        /// the two dates and Print_Count go through Convert, which throws on DBNull, and the
        /// calling method then rethrows with its own prefix. Check and cancel columns are not
        /// mapped.
        /// </summary>
        private void FillEntity(OrderInfo entity, SqlDataReader dr)
        {
            entity.Order_No = dr["Order_No"].ToString();
            entity.Order_SequenceNo = dr["Order_SequenceNo"].ToString();
            entity.Shop_Code = dr["Shop_Code"].ToString();
            entity.Shop_Name = dr["Shop_Name"].ToString();
            entity.Order_Type = dr["Order_Type"].ToString();
            entity.Table_No = dr["Table_No"].ToString();
            entity.Sub_Table_Nos = dr["Sub_Table_Nos"].ToString();
            entity.CardNo = dr["CardNo"].ToString();
            entity.MemberID = dr["MemberID"].ToString();
            entity.Customer_Name = dr["Customer_Name"].ToString();
            entity.Customer_Sex = dr["Customer_Sex"].ToString();
            entity.MobileNo = dr["MobileNo"].ToString();
            entity.Address = dr["Address"].ToString();
            entity.Customer_Type = dr["Customer_Type"].ToString();
            entity.Customer_Quantity = Convert.ToInt32(dr["Customer_Quantity"]);
            entity.Order_Costs = Convert.ToDecimal(dr["Order_Costs"]);
            entity.Appointment_DateTime = Convert.ToDateTime(dr["Appointment_DateTime"]);
            entity.Order_Date = Convert.ToDateTime(dr["Order_Date"]);
            entity.OrderMan_Code = dr["OrderMan_Code"].ToString();
            entity.OrderMan_Name = dr["OrderMan_Name"].ToString();
            entity.OrderMan_Type = dr["OrderMan_Type"].ToString();
            entity.Zuofa = dr["Zuofa"].ToString();
            entity.Waiter_Code = dr["Waiter_Code"].ToString();
            entity.Waiter_Name = dr["Waiter_Name"].ToString();
            entity.Remark = dr["Remark"].ToString();
            entity.Order_Status = dr["Order_Status"].ToString();
            entity.Order_Biz_Status = dr["Order_Biz_Status"].ToString();

            entity.Print_Count = Convert.ToInt32(dr["Print_Count"]);  //打印次数
        }

        /// <summary>
        /// Reads from Orders_CheckedOut with the same field-by-field copy as FillEntity, written
        /// out inline, so any mapping change has to be made in FillEntity and in both of these
        /// methods. When nothing matches, returns a new OrderInfo with no fields filled.
        /// </summary>
        public OrderInfo GetEntity_CheckedOut(string order_No)
        {
            OrderInfo info = new OrderInfo();
            try
            {
                SqlParameter[] parms = GetKeyParameter(order_No);
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_CHECKEDOUT, parms);
                if (dr.Read())
                {
                    info.Order_No = dr["Order_No"].ToString();
                    info.Order_SequenceNo = dr["Order_SequenceNo"].ToString();
                    info.Shop_Code = dr["Shop_Code"].ToString();
                    info.Shop_Name = dr["Shop_Name"].ToString();
                    info.Order_Type = dr["Order_Type"].ToString();
                    info.Table_No = dr["Table_No"].ToString();
                    info.Sub_Table_Nos = dr["Sub_Table_Nos"].ToString();
                    info.CardNo = dr["CardNo"].ToString();
                    info.MemberID = dr["MemberID"].ToString();
                    info.Customer_Name = dr["Customer_Name"].ToString();
                    info.Customer_Sex = dr["Customer_Sex"].ToString();
                    info.MobileNo = dr["MobileNo"].ToString();
                    info.Address = dr["Address"].ToString();
                    info.Customer_Type = dr["Customer_Type"].ToString();
                    info.Customer_Quantity = Convert.ToInt32(dr["Customer_Quantity"]);
                    info.Order_Costs = Convert.ToDecimal(dr["Order_Costs"]);
                    info.Appointment_DateTime = Convert.ToDateTime(dr["Appointment_DateTime"]);
                    info.Order_Date = Convert.ToDateTime(dr["Order_Date"]);
                    info.OrderMan_Code = dr["OrderMan_Code"].ToString();
                    info.OrderMan_Name = dr["OrderMan_Name"].ToString();
                    info.OrderMan_Type = dr["OrderMan_Type"].ToString();
                    info.Zuofa = dr["Zuofa"].ToString();
                    info.Waiter_Code = dr["Waiter_Code"].ToString();
                    info.Waiter_Name = dr["Waiter_Name"].ToString();
                    info.Remark = dr["Remark"].ToString();
                    info.Order_Status = dr["Order_Status"].ToString();
                    info.Order_Biz_Status = dr["Order_Biz_Status"].ToString();

                    info.Print_Count = Convert.ToInt32(dr["Print_Count"]);  //打印次数
                }
                dr.Close();
                return info;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity_CheckedOut(...):" + ex.Message);
            }
        }


        /// <summary>
        /// Orders_Canceled counterpart of GetEntity_CheckedOut, with the identical inline mapping
        /// and the same unfilled result when no row matches.
        /// </summary>
        public OrderInfo GetEntity_Canceled(string order_No)
        {
            OrderInfo info = new OrderInfo();
            try
            {
                SqlParameter[] parms = GetKeyParameter(order_No);
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_CANCELED, parms);
                if (dr.Read())
                {
                    info.Order_No = dr["Order_No"].ToString();
                    info.Order_SequenceNo = dr["Order_SequenceNo"].ToString();
                    info.Shop_Code = dr["Shop_Code"].ToString();
                    info.Shop_Name = dr["Shop_Name"].ToString();
                    info.Order_Type = dr["Order_Type"].ToString();
                    info.Table_No = dr["Table_No"].ToString();
                    info.Sub_Table_Nos = dr["Sub_Table_Nos"].ToString();
                    info.CardNo = dr["CardNo"].ToString();
                    info.MemberID = dr["MemberID"].ToString();
                    info.Customer_Name = dr["Customer_Name"].ToString();
                    info.Customer_Sex = dr["Customer_Sex"].ToString();
                    info.MobileNo = dr["MobileNo"].ToString();
                    info.Address = dr["Address"].ToString();
                    info.Customer_Type = dr["Customer_Type"].ToString();
                    info.Customer_Quantity = Convert.ToInt32(dr["Customer_Quantity"]);
                    info.Order_Costs = Convert.ToDecimal(dr["Order_Costs"]);
                    info.Appointment_DateTime = Convert.ToDateTime(dr["Appointment_DateTime"]);
                    info.Order_Date = Convert.ToDateTime(dr["Order_Date"]);
                    info.OrderMan_Code = dr["OrderMan_Code"].ToString();
                    info.OrderMan_Name = dr["OrderMan_Name"].ToString();
                    info.OrderMan_Type = dr["OrderMan_Type"].ToString();
                    info.Zuofa = dr["Zuofa"].ToString();
                    info.Waiter_Code = dr["Waiter_Code"].ToString();
                    info.Waiter_Name = dr["Waiter_Name"].ToString();
                    info.Remark = dr["Remark"].ToString();
                    info.Order_Status = dr["Order_Status"].ToString();
                    info.Order_Biz_Status = dr["Order_Biz_Status"].ToString();

                    info.Print_Count = Convert.ToInt32(dr["Print_Count"]);//打印次数
                }
                dr.Close();
                return info;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity_Canceled(...):" + ex.Message);
            }
        }

        #endregion

        #region GetDataList获取数据列表

        #region 不分页

        /// <summary>
        /// 不分页 查询 ：
        /// </summary>
        /// <param name="sqlFilter">存储过程：过滤查询的条件 传入的参数值不能以"where"开头并且不能以"and"开头，否则会出错！</param>
        /// <param name="orderBy">存储过程：排序字段名称 不可以传入空串，否则会导致按照主键升序排序！</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // 参数验证
            sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
            // Validation ignores case and leading spaces: "  where Shop_Code='01'" becomes "WHERE
            // SHOP_CODE='01'" and is rejected. These checks sit before the try block, so their
            // exceptions reach the caller without the method prefix.
            string sqlFilterUpper = sqlFilter.ToUpper().Trim();
            if (sqlFilterUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            // A plain prefix test, so a filter whose first column name itself begins with AND is
            // rejected as well.
            if (sqlFilterUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // 拼接完整的查询语句
            string sql = SQL_GETLIST;
            // The filter is pasted in as raw SQL after "WHERE 1=1 AND ", so it must be a complete
            // predicate. For example, "Shop_Code='01'" gives "... Orders WHERE 1=1 AND
            // Shop_Code='01'"; a null or empty filter returns all rows.
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            // orderBy is appended verbatim; when it is null or empty no ORDER BY is added and the
            // row order is left to the server.
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }

            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, parms);
                // Only the first table of the returned DataSet is used.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception("DAL.Order.Order.GetDataList(...):" + ex.Message);
            }
        }

        #endregion

        #region 分页

        /// <summary>
        /// 分页 查询：下面无标签数据控件使用
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">页显示数目</param>
        /// <param name="sqlFilter">过滤查询的条件 传入的参数值不能以"where"开头并且不能以"and"开头，否则会出错！</param>
        /// <param name="orderBy">排序 不可以传入空串，否则会导致按照主键升序排序！</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // 参数验证
            sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
            // Same prefix validation as the unpaged overload, also outside the try block.
            string sqlFilterUpper = sqlFilter.ToUpper().Trim();
            if (sqlFilterUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // Unlike the unpaged overload, the filter is not spliced into text here but passed as
            // @SqlFilter to the stored procedure, with Order_No as the key column. This local
            // array hides the parms field.
            SqlParameter[] parms = new SqlParameter[] {
                    SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix + "Orders"),
				    SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
				    SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "Order_No"),
				    SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                    SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
				    SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
			    };

            try
            {
                // Uses the ConnectionString member available to this class rather than
                // DBConfig.ConnectionString, and returns the first table the procedure produces.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception("DAL.Order.Order.GetDataList(...):" + ex.Message);
            }
        }

        #endregion

        #region GetDataListCnt获取列表数

        /// <summary>
        /// 过滤条件：得到记录总数：使用场景：dll内部使用请注意：不以标签方式使用控件
        /// </summary>
        /// <param name="sqlFilter">过滤查询的条件 传入的参数值不能以"where"开头并且不能以"and"开头，否则会出错！</param>
        /// <returns>int</returns>
        public int GetDataListCnt(string sqlFilter)
        {
            // Here the validation sits inside try, so a rejected filter surfaces with
            // "DAL.Order.Order.GetDataListCnt(...):" in front of the validation message.
            try
            {
                // 参数验证
                sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
                string sqlFilterUpper = sqlFilter.ToUpper().Trim();
                if (sqlFilterUpper.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterUpper.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                // 拼接完整的查询语句
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // For example, "Shop_Code='01'" yields "SELECT COUNT(*) FROM <prefix>Orders
                    // WHERE Shop_Code='01'"; an empty filter leaves only a trailing space and
                    // counts every order.
                    sqlFilter = "WHERE " + sqlFilter;
                }
                string sql = SQL_GETLIST_CNT + " " + sqlFilter;

                // COUNT(*) returns exactly one row even when nothing matches, so the scalar
                // converts to 0 rather than failing.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sql));
            }
            catch (Exception ex)
            {
                throw new Exception("DAL.Order.Order.GetDataListCnt(...):" + ex.Message);
            }
        }

        #endregion
        #endregion
		
		#endregion
		
		#region 基础方法
        
		/// <summary>
		/// 设置参数值
		/// </summary>
		private SqlParameter[] GetParameters(OrderInfo entity)
		{
			// Each name here must match a placeholder in SQL_INSERT, so adding a column means
			// adding it both here and in that string; the order of entries follows the column list
			// but names, not positions, bind the values.
			SqlParameter[] prams={
                SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,entity.Order_No),
                SQLHelper.MakeInParam("@Order_SequenceNo",SqlDbType.VarChar,entity.Order_SequenceNo),
                SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,entity.Shop_Name),
                SQLHelper.MakeInParam("@Order_Type",SqlDbType.VarChar,entity.Order_Type),
                SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,entity.Table_No),
                SQLHelper.MakeInParam("@Sub_Table_Nos",SqlDbType.VarChar,entity.Sub_Table_Nos),
                SQLHelper.MakeInParam("@CardNo",SqlDbType.VarChar,entity.CardNo),
                SQLHelper.MakeInParam("@MemberID",SqlDbType.VarChar,entity.MemberID),
                SQLHelper.MakeInParam("@Customer_Name",SqlDbType.VarChar,entity.Customer_Name),
                SQLHelper.MakeInParam("@Customer_Sex",SqlDbType.VarChar,entity.Customer_Sex),
                SQLHelper.MakeInParam("@MobileNo",SqlDbType.VarChar,entity.MobileNo),
                SQLHelper.MakeInParam("@Address",SqlDbType.VarChar,entity.Address),
                SQLHelper.MakeInParam("@Customer_Type",SqlDbType.VarChar,entity.Customer_Type),
				SQLHelper.MakeInParam("@Customer_Quantity",SqlDbType.Int,entity.Customer_Quantity),
				SQLHelper.MakeInParam("@Order_Costs",SqlDbType.Decimal,entity.Order_Costs),
				SQLHelper.MakeInParam("@Appointment_DateTime",SqlDbType.DateTime,entity.Appointment_DateTime),
				SQLHelper.MakeInParam("@Order_Date",SqlDbType.DateTime,entity.Order_Date),
				SQLHelper.MakeInParam("@OrderMan_Code",SqlDbType.VarChar,entity.OrderMan_Code),
				SQLHelper.MakeInParam("@OrderMan_Name",SqlDbType.VarChar,entity.OrderMan_Name),
				SQLHelper.MakeInParam("@OrderMan_Type",SqlDbType.VarChar,entity.OrderMan_Type),
                SQLHelper.MakeInParam("@Zuofa",SqlDbType.VarChar,entity.Zuofa),
				SQLHelper.MakeInParam("@Waiter_Code",SqlDbType.VarChar,entity.Waiter_Code),
				SQLHelper.MakeInParam("@Waiter_Name",SqlDbType.VarChar,entity.Waiter_Name),
                SQLHelper.MakeInParam("@Remark",SqlDbType.VarChar,entity.Remark),
			    SQLHelper.MakeInParam("@Order_Status",SqlDbType.VarChar,entity.Order_Status),
			    SQLHelper.MakeInParam("@Order_Biz_Status",SqlDbType.VarChar,entity.Order_Biz_Status)};
			return prams;
		}
		/// <summary>
		/// 设置参数值
		/// </summary>
        private SqlParameter[] GetKeyParameter(string order_No)
        {
            // Builds the single @Order_No parameter used by Delete and the key-based reads, as a
            // new array on every call.
            SqlParameter[] prams = new SqlParameter[] {
				SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,order_No)};
            return prams;
        }
		#endregion

        #region 餐台相关

        /// <summary>
        /// Marks the shop's table as held by orderNo inside the caller's transaction; returns false
        /// when no Tables row matches shopCode and tableNo.
        /// </summary>
        public bool LockTable(string shopCode, string tableNo, string orderNo, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo),
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
				    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,tableNo)
				};
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_LOCK_TABLE, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.LockTable(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Frees the table and clears its master link in one statement. The order row is not
        /// touched, so its Table_No keeps the old value until UpdateOrderTableInfo changes it.
        /// </summary>
        public bool ReleaseTable(string shopCode, string tableNo, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
				    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,tableNo)
				};
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_RELEASE_TABLE, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.ReleaseTable(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Links a table to masterTableNo inside the caller's transaction. Only the dependent row
        /// is updated, so false means that table was not found; the master table is not checked.
        /// </summary>
        public bool BuildTableRelationShip(string shopCode, string tableNo, string masterTableNo, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Master_Table_No",SqlDbType.VarChar,masterTableNo),
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
				    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,tableNo)
				};
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_BUILD_TABLERELATIONSHIP, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.BuildTableRelationShip(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Removes only the master link; unlike ReleaseTable, it leaves the table's order number
        /// and status in place.
        /// </summary>
        public bool DropTableRelationShip(string shopCode, string tableNo, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
				    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,tableNo)
				};
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DROP_TABLERELATIONSHIP, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.BuildTableRelationShip(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Updates the order row's Table_No and Sub_Table_Nos only. Keeping the Tables rows
        /// consistent takes the lock, release or relationship calls as well, and these can share
        /// the same trans.
        /// </summary>
        public bool UpdateOrderTableInfo(string orderNo, string tableNo, string subTableNos, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[] {
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo),
                    SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,tableNo),
                    SQLHelper.MakeInParam("@Sub_Table_Nos",SqlDbType.VarChar,subTableNos)
				};
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_ORDERTABLEINFO, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Update(...):" + ex.Message);
            }
        }

        #endregion

        #region 撤单

        /// <summary>
        /// Writes the cancellation fields and status '9' inside the caller's transaction. The
        /// order's tables are not released here; that takes a separate ReleaseTable call.
        /// </summary>
        public bool CxOrder(string orderNo, DateTime cxDate, string cxOperatorCode, string cxOperatorName, string cxOperatorType, string cxReason, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[] {
                    SQLHelper.MakeInParam("@Cx_Date",SqlDbType.DateTime,cxDate),
                    SQLHelper.MakeInParam("@Cx_Operator_Code",SqlDbType.VarChar,cxOperatorCode),
                    SQLHelper.MakeInParam("@Cx_Operator_Name",SqlDbType.VarChar,cxOperatorName),
                    SQLHelper.MakeInParam("@Cx_Operator_Type",SqlDbType.Int,cxOperatorType),
                    SQLHelper.MakeInParam("@Cx_Reason",SqlDbType.VarChar,cxReason),
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
				};
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_CXORDER, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CxOrder(...):" + ex.Message);
            }
        }

        #endregion

        #region 埋单

        /// <summary>
        /// Checks out the order on a connection from DBConfig.ConnectionString, not in a
        /// transaction, writing status '2' with the date and operator; returns false when orderNo
        /// matches no row.
        /// </summary>
        public bool CheckOrder(string orderNo, DateTime checkDate, string checkOperatorCode,
            string checkOperatorName)
        {
            try
            {
                parms = new SqlParameter[] {
                    SQLHelper.MakeInParam("@Check_Date",SqlDbType.DateTime,checkDate),
                    SQLHelper.MakeInParam("@Check_Operator_Code",SqlDbType.VarChar,checkOperatorCode),
                    SQLHelper.MakeInParam("@Check_Operator_Name",SqlDbType.VarChar,checkOperatorName),
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
				};
                int val = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_CHECK_ORDER, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CheckOrder(...):" + ex.Message);
            }
        }

        #endregion

        #region 更新订单金额

        /// <summary>
        /// Recomputes the stored cost from Order_Items inside the caller's transaction, so item
        /// rows written earlier in that same transaction are included in the sum.
        /// </summary>
        public bool UpdateOrderCosts(string orderNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[] {
                    SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,orderNo)
				};
                int val = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_ORDERCOSTS, parms);
                return val > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdateOrderCosts(...):" + ex.Message);
            }
        }

        #endregion

        #region 获取订单总金额

        /// <summary>
        /// Returns the total through an out parameter that starts at 0. For example, the filter
        /// "Shop_Code='01'" with no such orders leaves totalCosts at 0.0.
        /// </summary>
        public void GetTotalOrderCosts(string sqlFilter, out decimal totalCosts)
        {
            totalCosts = 0.0M;
            try
            {
                // 参数验证
                sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
                string sqlFilterUpper = sqlFilter.ToUpper().Trim();
                if (sqlFilterUpper.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterUpper.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                // 拼接完整的查询语句
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }
                string sql = SQL_GET_TOTALORDERCOSTS + " " + sqlFilter;

                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, sql);
                // An aggregate without GROUP BY always yields one row, and SUM over no matching
                // rows is NULL, so the DBNull test is what separates an empty match from a real
                // total.
                if (dr.Read() && dr["TotalCosts"] != null && dr["TotalCosts"] != System.DBNull.Value)
                {
                    totalCosts = Convert.ToDecimal(dr["TotalCosts"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Oder.GetTotalOrderCosts(...):" + ex.Message);
            }
        }

        #endregion

        #region 外卖订单

        /// <summary>
        /// 分页 查询：下面无标签数据控件使用
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">页显示数目</param>
        /// <param name="sqlFilter">过滤查询的条件 传入的参数值不能以"where"开头并且不能以"and"开头，否则会出错！</param>
        /// <param name="orderBy">排序 不可以传入空串，否则会导致按照主键升序排序！</param>
        /// <returns>DataTable</returns>
        public DataTable GetWMDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // 参数验证
            sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
            // Same prefix validation as the other list methods, outside the try block.
            string sqlFilterUpper = sqlFilter.ToUpper().Trim();
            if (sqlFilterUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            // The whole join is passed as the table name in parentheses, so the procedure pages
            // over item rows keyed by RID. A page size of 10 therefore returns 10 items, which can
            // belong to fewer than 10 orders.
            string tableName = "(" + SQL_GETWMLIST + ")";
            SqlParameter[] parms = new SqlParameter[] {
                    SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, tableName),
				    SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
				    SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "RID"),
				    SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                    SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
				    SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
			    };

            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception("DAL.Order.Order.GetWMDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 过滤条件：得到记录总数：使用场景：dll内部使用请注意：不以标签方式使用控件
        /// </summary>
        /// <param name="sqlFilter">过滤查询的条件 传入的参数值不能以"where"开头并且不能以"and"开头，否则会出错！</param>
        /// <returns>int</returns>
        public int GetWMDataListCnt(string sqlFilter)
        {
            // Validation is inside try here, so rejections come back prefixed with the method
            // path.
            try
            {
                // 参数验证
                sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
                string sqlFilterUpper = sqlFilter.ToUpper().Trim();
                if (sqlFilterUpper.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterUpper.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                // 拼接完整的查询语句
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }
                // Produces "SELECT COUNT(*) FROM (SELECT * FROM (...join...) AS T) as t WHERE
                // <filter>"; the filter sees t's unqualified columns, and the result counts item
                // rows.
                string sql = string.Format(SQL_GETWMLIST_CNT, "(" + SQL_GETWMLIST + ") as t") + " " + sqlFilter;

                return Convert.ToInt32(SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sql));
            }
            catch (Exception ex)
            {
                throw new Exception("DAL.Order.Order.GetWMDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Counts the distinct orders among the filtered item rows and returns the count through
        /// orderCount, which starts at 0 and keeps that value if the count column comes back as
        /// DBNull.
        /// </summary>
        public void GetWMOrderCount(string sqlFilter, out int orderCount)
        {
            orderCount = 0;
            try
            {
                // 参数验证
                sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
                string sqlFilterUpper = sqlFilter.ToUpper().Trim();
                if (sqlFilterUpper.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (sqlFilterUpper.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                // 拼接完整的查询语句
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }
                // The filter is attached to the outer SELECT of SQL_GETWMLIST, as "... ) AS T
                // WHERE <filter>", before that text is nested inside the distinct count.
                string strInnerSql = SQL_GETWMLIST + " " + sqlFilter;
                string sql = string.Format(SQL_GETWMORDER_CNT, strInnerSql);
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, sql);
                if (dr.Read() && dr["OrderCount"] != null && dr["OrderCount"] != System.DBNull.Value)
                {
                    orderCount = Convert.ToInt32(dr["OrderCount"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("DAL.Order.Order.GetWMOrderCount(...):" + ex.Message);
            }
        }

        #endregion

        #region 外卖统计

        /// <summary>
        /// Totals quantities per item name over the filtered order-item rows and returns one row
        /// per Item_Name.
        /// </summary>
        public DataTable GetWMItemStat(string sqlFilter, string orderBy)
        {
            // 参数验证
            sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
            string sqlFilterUpper = sqlFilter.ToUpper().Trim();
            if (sqlFilterUpper.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilterUpper.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            
            // 拼接完整的查询语句
            string strInnerSql = SQL_GETWMLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // Uses " WHERE 1=1 AND " like GetDataList, whereas the count methods prepend
                // "WHERE "; both forms yield the same predicate over T's columns.
                strInnerSql += " WHERE 1=1 AND " + sqlFilter;
            }

            // The filtered join becomes the inner query of the GROUP BY, and orderBy is appended
            // after the grouping, so it may refer only to grouped or aggregated output such as
            // Item_Name.
            string sql = string.Format(SQL_GETWMITEMSTAT, strInnerSql);
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }

            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception("DAL.Order.Order.GetWMItemStat(...):" + ex.Message);
            }
        }

        #endregion 
		#endregion
	}
}
