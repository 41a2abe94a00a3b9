/*
 * Keeps order records in three tables that share most columns: Orders for open orders, and
 * Orders_CheckedOut and Orders_Canceled as archives. It also updates rows in Tables and reads
 * Order_Items through joins. Most SQL texts are built once per instance from the static Tb_Prefix,
 * and the list, count and total methods that take a type string map "1", "2" and "3" to Orders,
 * Orders_CheckedOut and Orders_Canceled. Most writes run on a SqlTransaction the caller owns, so
 * an archive insert, a delete and a table release can commit or roll back together. Reads open
 * their own connection and return OrderInfo objects or DataTables, and any failure is rethrown as
 * a plain Exception whose message starts with CODE_PATH and the method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz
{
    /// <summary>
    /// Data access object for orders. Apart from GetEntityByTableNo, each public method issues at
    /// most one statement or stored-procedure call, so an operation that spans several tables is
    /// built by a caller passing one transaction to several of these methods.
    /// </summary>
    public class Order : DAOBase
    {
        /// <summary>
        /// Prefix put in front of every rethrown error message so a failure can be traced from the
        /// message alone; for example, a failed delete yields a message beginning
        /// "DAL.Order.Order.Delete(...):".
        /// </summary>
        private const string CODE_PATH = "DAL.Order.";

        /// <summary>
        /// Read once from DBConfig when the type initializes. Because it is static, it is assigned
        /// before any instance field initializer below concatenates it into SQL, and a later change
        /// to DBConfig.Tb_Prefix does not alter this copy or texts already built.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL定义

        /// <summary>
        /// Inserts a new open order. The column list and the @ names must stay in step with
        /// GetParameters, which supplies exactly these names. Columns left out here, such as the
        /// check, cancel, print-count and version columns, get whatever the table itself gives
        /// them.
        /// </summary>
        private string SQL_INSERT = @"INSERT INTO " + Tb_Prefix + @"Orders(Order_No,Order_SequenceNo,Shop_Code,Shop_Name,Order_Type,Table_No,Sub_Table_Nos,CardNo,MemberID,Customer_Name,Customer_Sex,MobileNo,Address,Customer_Type,Customer_Quantity,Order_Costs,Appointment_DateTime,Order_Date,OrderMan_Code,OrderMan_Name,OrderMan_Type,Zuofa,Waiter_Code,Waiter_Name,Remark,Order_Status,Order_Biz_Status,Device_Type)VALUES(@Order_No,@Order_SequenceNo,@Shop_Code,@Shop_Name,@Order_Type,@Table_No,@Sub_Table_Nos,@CardNo,@MemberID,@Customer_Name,@Customer_Sex,@MobileNo,@Address,@Customer_Type,@Customer_Quantity,@Order_Costs,@Appointment_DateTime,@Order_Date,@OrderMan_Code,@OrderMan_Name,@OrderMan_Type,@Zuofa,@Waiter_Code,@Waiter_Name,@Remark,@Order_Status,@Order_Biz_Status,@Device_Type)";

        /// <summary>
        /// Archive insert for checked-out orders. It uses the SQL_INSERT columns plus the check,
        /// cancel, print, version and charge columns, and GetParameters_CheckedOut fills every @
        /// name it uses.
        /// </summary>
        private string SQL_INSERT_CHECKEDOUT = @"INSERT INTO " + Tb_Prefix + @"Orders_CheckedOut(Order_No,Order_SequenceNo,Shop_Code,Shop_Name,Order_Type,Table_No,Sub_Table_Nos,CardNo,MemberID,Customer_Name,Customer_Sex,MobileNo,Address,Customer_Type,Customer_Quantity,Order_Costs,Appointment_DateTime,Order_Date,OrderMan_Code,OrderMan_Name,OrderMan_Type,Zuofa,Waiter_Code,Waiter_Name,Remark,Order_Status,Order_Biz_Status,Check_Date,Check_Operator_Code,Check_Operator_Name,Cx_Date,Cx_Operator_Code,Cx_Operator_Name,Cx_Operator_Type,Cx_Reason,Print_Count,Data_Version_Num,Device_Type,Charge_ID,Charge_Date)VALUES(@Order_No,@Order_SequenceNo,@Shop_Code,@Shop_Name,@Order_Type,@Table_No,@Sub_Table_Nos,@CardNo,@MemberID,@Customer_Name,@Customer_Sex,@MobileNo,@Address,@Customer_Type,@Customer_Quantity,@Order_Costs,@Appointment_DateTime,@Order_Date,@OrderMan_Code,@OrderMan_Name,@OrderMan_Type,@Zuofa,@Waiter_Code,@Waiter_Name,@Remark,@Order_Status,@Order_Biz_Status,@Check_Date,@Check_Operator_Code,@Check_Operator_Name,@Cx_Date,@Cx_Operator_Code,@Cx_Operator_Name,@Cx_Operator_Type,@Cx_Reason,@Print_Count,@Data_Version_Num,@Device_Type,@Charge_ID,@Charge_Date)";

        /// <summary>
        /// Archive insert for canceled orders. It matches SQL_INSERT_CHECKEDOUT without Charge_ID
        /// and Charge_Date, and GetParameters_Canceled fills it.
        /// </summary>
        private string SQL_INSERT_CANCELED = @"INSERT INTO " + Tb_Prefix + @"Orders_Canceled(Order_No,Order_SequenceNo,Shop_Code,Shop_Name,Order_Type,Table_No,Sub_Table_Nos,CardNo,MemberID,Customer_Name,Customer_Sex,MobileNo,Address,Customer_Type,Customer_Quantity,Order_Costs,Appointment_DateTime,Order_Date,OrderMan_Code,OrderMan_Name,OrderMan_Type,Zuofa,Waiter_Code,Waiter_Name,Remark,Order_Status,Order_Biz_Status,Check_Date,Check_Operator_Code,Check_Operator_Name,Cx_Date,Cx_Operator_Code,Cx_Operator_Name,Cx_Operator_Type,Cx_Reason,Print_Count,Data_Version_Num,Device_Type)VALUES(@Order_No,@Order_SequenceNo,@Shop_Code,@Shop_Name,@Order_Type,@Table_No,@Sub_Table_Nos,@CardNo,@MemberID,@Customer_Name,@Customer_Sex,@MobileNo,@Address,@Customer_Type,@Customer_Quantity,@Order_Costs,@Appointment_DateTime,@Order_Date,@OrderMan_Code,@OrderMan_Name,@OrderMan_Type,@Zuofa,@Waiter_Code,@Waiter_Name,@Remark,@Order_Status,@Order_Biz_Status,@Check_Date,@Check_Operator_Code,@Check_Operator_Name,@Cx_Date,@Cx_Operator_Code,@Cx_Operator_Name,@Cx_Operator_Type,@Cx_Reason,@Print_Count,@Data_Version_Num,@Device_Type)";

        /// <summary>
        /// This delete and the next two remove a row by Order_No from the open, checked-out and
        /// canceled tables respectively, each taking its single value from GetKeyParameter.
        /// </summary>
        private string SQL_DELETE = @"DELETE FROM " + Tb_Prefix + @"Orders WHERE Order_No=@Order_No";

        private string SQL_DELETE_CHECKEDOUT = @"DELETE FROM " + Tb_Prefix + @"Orders_CheckedOut WHERE Order_No=@Order_No";

        private string SQL_DELETE_CANCELED = @"DELETE FROM " + Tb_Prefix + @"Orders_Canceled WHERE Order_No=@Order_No";

        /// <summary>
        /// Edits only the customer, cost, waiter and remark fields, leaving table, shop, status and
        /// dates alone. It raises Data_Version_Num by one in the same statement, so a row at
        /// version 4 reads 5 after a successful update.
        /// </summary>
        private string SQL_UPDATE = @"UPDATE " + Tb_Prefix + @"Orders SET Customer_Name=@Customer_Name,MobileNo=@MobileNo,Address=@Address,Customer_Quantity=@Customer_Quantity,Order_Costs=@Order_Costs,Zuofa=@Zuofa,Waiter_Code=@Waiter_Code,Waiter_Name=@Waiter_Name,Remark=@Remark,Data_Version_Num=Data_Version_Num+1 WHERE Order_No=@Order_No";

        /// <summary>
        /// Sets only the business-status column; UpdateBizStatus passes whatever code the caller
        /// chose.
        /// </summary>
        private string SQL_UPDATE_BIZ_STATUS = @"UPDATE " + Tb_Prefix + @"Orders SET Order_Biz_Status=@Order_Biz_Status WHERE Order_No=@Order_No";

        /// <summary>
        /// Check-out update. It sets Order_Biz_Status to the literal '2' and stamps the check date
        /// and operator. It also overwrites Waiter_Code and Waiter_Name with the checking operator,
        /// reusing the same two parameters for both pairs of columns.
        /// </summary>
        private string SQL_CHECK_ORDER = @"UPDATE " + Tb_Prefix + @"Orders SET Order_Biz_Status='2',Check_Date=@Check_Date,Check_Operator_Code=@Check_Operator_Code,Check_Operator_Name=@Check_Operator_Name,Waiter_Code=@Check_Operator_Code,Waiter_Name=@Check_Operator_Name WHERE Order_No=@Order_No";

        /// <summary>
        /// Fetch by key from each of the three order tables. Because these use SELECT *, the
        /// readers rely on column names rather than positions.
        /// </summary>
        private string SQL_GETENTITY = @"SELECT * FROM " + Tb_Prefix + @"Orders WHERE Order_No=@Order_No";

        private string SQL_GETENTITY_CHECKEDOUT = @"SELECT * FROM " + Tb_Prefix + @"Orders_CheckedOut WHERE Order_No=@Order_No";

        private string SQL_GETENTITY_CANCELED = @"SELECT * FROM " + Tb_Prefix + @"Orders_Canceled WHERE Order_No=@Order_No";

        /// <summary>
        /// Same text as SQL_GETENTITY; ExistsByID only tests whether any row comes back.
        /// </summary>
        private string SQL_EXISTS_BY_ID = @"SELECT * FROM " + Tb_Prefix + @"Orders WHERE Order_No=@Order_No";

        /// <summary>
        /// Matches open orders by shop name, so ExistsByName answers whether any open order carries
        /// that name, not whether a shop exists.
        /// </summary>
        private string SQL_EXISTS_BY_NAME = @"SELECT * FROM " + Tb_Prefix + @"Orders WHERE Shop_Name=@Shop_Name";

        /// <summary>
        /// Base texts for the unpaged lists. Callers append WHERE and ORDER BY clauses to them.
        /// </summary>
        private string SQL_GETLIST = @"SELECT * FROM " + Tb_Prefix + @"Orders";

        /// <summary>
        /// COUNT(*) texts for the same three tables; the count methods append a WHERE clause built
        /// from the caller's filter.
        /// </summary>
        private string SQL_GETLIST_CNT = @"SELECT COUNT(*) FROM " + Tb_Prefix + @"Orders";

        private string SQL_GET_CHECKEDOUT_LIST = @"SELECT * FROM " + Tb_Prefix + @"Orders_CheckedOut";

        private string SQL_GET_CHECKEDOUT_LIST_CNT = @"SELECT COUNT(*) FROM " + Tb_Prefix + @"Orders_CheckedOut";

        private string SQL_GET_CANCELED_LIST = @"SELECT * FROM " + Tb_Prefix + @"Orders_Canceled";

        private string SQL_GET_CANCELED_LIST_CNT = @"SELECT COUNT(*) FROM " + Tb_Prefix + @"Orders_Canceled";
        
        /// <summary>
        /// Produces one row per order item: open orders joined to Order_Items on Order_No, wrapped
        /// as derived table T so filters and sorts can name the listed columns without aliases.
        /// Because the join is INNER, an order with no item rows does not appear. Check columns are
        /// not in the select list, so a filter on Check_Date cannot be used against this text.
        /// </summary>
        private string SQL_GETWMLIST = @"SELECT * FROM (" +
            @"SELECT o.Order_No,o.Order_SequenceNo,o.Shop_Code,o.Shop_Name,o.Order_Type,o.Table_No,o.Sub_Table_Nos,o.CardNo,o.MemberID,o.Customer_Name,o.Customer_Sex,o.MobileNo,o.Address,o.Customer_Type,o.Customer_Quantity,o.Order_Costs,o.Appointment_DateTime,o.Order_Date,o.OrderMan_Code,o.OrderMan_Name,o.OrderMan_Type,o.Waiter_Code,o.Waiter_Name,o.Remark,o.Order_Status,o.Order_Biz_Status,o.Cx_Date,o.Cx_Operator_Code,o.Cx_Operator_Name,o.Cx_Reason,i.RID,i.Item_Type,i.Item_Code,i.Item_Name,i.Unit,i.Price,i.Quantity,i.Amount,i.Zuofa " +
            @"FROM " + Tb_Prefix + @"Orders o INNER JOIN " + Tb_Prefix + @"Order_Items i ON o.Order_No=i.Order_No) AS T";

        /// <summary>
        /// Count template whose {0} receives a parenthesised, aliased copy of the matching join
        /// text; the checked-out and canceled count templates below are identical.
        /// </summary>
        private string SQL_GETWMLIST_CNT = @"SELECT COUNT(*) FROM {0}";

        /// <summary>
        /// The same item-level join as SQL_GETWMLIST, but over the checked-out archive.
        /// </summary>
        private string SQL_GET_CHECKEDOUT_WMLIST = @"SELECT * FROM (" +
            @"SELECT o.Order_No,o.Order_SequenceNo,o.Shop_Code,o.Shop_Name,o.Order_Type,o.Table_No,o.Sub_Table_Nos,o.CardNo,o.MemberID,o.Customer_Name,o.Customer_Sex,o.MobileNo,o.Address,o.Customer_Type,o.Customer_Quantity,o.Order_Costs,o.Appointment_DateTime,o.Order_Date,o.OrderMan_Code,o.OrderMan_Name,o.OrderMan_Type,o.Waiter_Code,o.Waiter_Name,o.Remark,o.Order_Status,o.Order_Biz_Status,o.Cx_Date,o.Cx_Operator_Code,o.Cx_Operator_Name,o.Cx_Reason,i.RID,i.Item_Type,i.Item_Code,i.Item_Name,i.Unit,i.Price,i.Quantity,i.Amount,i.Zuofa " +
            @"FROM " + Tb_Prefix + @"Orders_CheckedOut o INNER JOIN " + Tb_Prefix + @"Order_Items i ON o.Order_No=i.Order_No) AS T";

        private string SQL_GET_CHECKEDOUT_WMLIST_CNT = @"SELECT COUNT(*) FROM {0}";

        /// <summary>
        /// The same item-level join as SQL_GETWMLIST, but over the canceled archive.
        /// </summary>
        private string SQL_GET_CANCELED_WMLIST = @"SELECT * FROM (" +
            @"SELECT o.Order_No,o.Order_SequenceNo,o.Shop_Code,o.Shop_Name,o.Order_Type,o.Table_No,o.Sub_Table_Nos,o.CardNo,o.MemberID,o.Customer_Name,o.Customer_Sex,o.MobileNo,o.Address,o.Customer_Type,o.Customer_Quantity,o.Order_Costs,o.Appointment_DateTime,o.Order_Date,o.OrderMan_Code,o.OrderMan_Name,o.OrderMan_Type,o.Waiter_Code,o.Waiter_Name,o.Remark,o.Order_Status,o.Order_Biz_Status,o.Cx_Date,o.Cx_Operator_Code,o.Cx_Operator_Name,o.Cx_Reason,i.RID,i.Item_Type,i.Item_Code,i.Item_Name,i.Unit,i.Price,i.Quantity,i.Amount,i.Zuofa " +
            @"FROM " + Tb_Prefix + @"Orders_Canceled o INNER JOIN " + Tb_Prefix + @"Order_Items i ON o.Order_No=i.Order_No) AS T";

        private string SQL_GET_CANCELED_WMLIST_CNT = @"SELECT COUNT(*) FROM {0}";

        /// <summary>
        /// Counts distinct order numbers in whatever query fills {0}, so the item rows of one order
        /// count once. Three items from order A and two from order B give 2, where the item-row
        /// count would give 5.
        /// </summary>
        private string SQL_GETWMORDER_CNT = @"SELECT COUNT(*) AS OrderCount FROM 
        (
	        SELECT DISTINCT(ORDER_NO) FROM ({0}) AS T
        ) as t";

        /// <summary>
        /// Totals Quantity per Item_Name across the rows of the query in {0}. Items that share a
        /// name but differ in code or unit are merged into one line.
        /// </summary>
        private string SQL_GETWMITEMSTAT = @"SELECT Item_Name,SUM(Quantity) AS Quantity FROM({0}) as t GROUP BY Item_Name";

        /// <summary>
        /// Name of the stored procedure used for paging. Every paged method passes it the same six
        /// parameters, varying only the table or subquery, filter, key field, sort and page.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + @"Pager201301";

        /// <summary>
        /// Moves an order to another main table and replaces its Sub_Table_Nos string as given; it
        /// changes nothing in the Tables rows.
        /// </summary>
        private string SQL_UPDATE_ORDERTABLEINFO = @"UPDATE " + Tb_Prefix + @"Orders SET Table_No=@Table_NO,Sub_Table_Nos=@Sub_Table_Nos WHERE Order_No=@Order_No";

        /// <summary>
        /// Occupies a table by recording the order number and setting Table_Biz_Status to '2'.
        /// Tables are keyed by shop code plus table number, so the same table number in two shops
        /// is two separate rows.
        /// </summary>
        private string SQL_LOCK_TABLE = @"UPDATE " + Tb_Prefix + @"Tables Set Order_No=@Order_No,Table_Biz_Status='2' WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";

        /// <summary>
        /// Reverse of SQL_LOCK_TABLE: in one statement it clears Order_No and Master_Table_No and
        /// sets Table_Biz_Status back to '1'.
        /// </summary>
        private string SQL_RELEASE_TABLE = @"UPDATE " + Tb_Prefix + @"Tables Set Order_No='',Table_Biz_Status='1',Master_Table_No='' WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";

        /// <summary>
        /// Points one table row at a master table number; SQL_DROP_TABLERELATIONSHIP clears that
        /// link without freeing the table.
        /// </summary>
        private string SQL_BUILD_TABLERELATIONSHIP = @"UPDATE " + Tb_Prefix + @"Tables Set Master_Table_No=@Master_Table_No WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";

        private string SQL_DROP_TABLERELATIONSHIP = @"UPDATE " + Tb_Prefix + @"Tables Set Master_Table_No='' WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No";

        /// <summary>
        /// Cancel update. It stamps the cancel date, operator, type and reason and sets
        /// Order_Biz_Status to '9', changing only Orders; Orders_Canceled is written only by
        /// Insert_Canceled.
        /// </summary>
        private string SQL_CXORDER = @"UPDATE " + Tb_Prefix + @"Orders SET Cx_Date=@Cx_Date,Cx_Operator_Code=@Cx_Operator_Code,Cx_Operator_Name=@Cx_Operator_Name,Cx_Operator_Type=@Cx_Operator_Type,Cx_Reason=@Cx_Reason,Order_Biz_Status='9' WHERE Order_No=@Order_No";

        /// <summary>
        /// Recomputes Order_Costs as the sum of Amount over the order's item rows, so items of
        /// 12.50 and 30.00 give 42.50. With no item rows the subquery yields NULL, and that NULL is
        /// what gets written.
        /// </summary>
        private string SQL_UPDATE_ORDERCOSTS = @"UPDATE " + Tb_Prefix + @"Orders SET Order_Costs=(Select SUM(Amount) From " + Tb_Prefix + @"Order_Items WHERE Order_No=@Order_No) WHERE Order_No=@Order_No";

        /// <summary>
        /// Increments inside the database instead of reading, adding and writing back, so two
        /// prints at the same moment are both counted.
        /// </summary>
        private string SQL_UPDATE_PRINTCOUNT = @"UPDATE " + Tb_Prefix + @"Orders SET Print_Count=Print_Count+1 WHERE Order_No=@Order_No";

        /// <summary>
        /// Raises the version counter without touching any other column; SQL_UPDATE makes the same
        /// increment as part of its edit.
        /// </summary>
        private string SQL_UPDATE_DATAVERSIONNUM = @"UPDATE " + Tb_Prefix + @"Orders SET Data_Version_Num=Data_Version_Num+1 WHERE Order_No=@Order_No";

        /// <summary>
        /// Sums Order_Costs over the matching rows of each table. SUM returns NULL when no rows
        /// match, and GetTotalOrderCosts turns that into 0.
        /// </summary>
        private string SQL_GET_TOTALORDERCOSTS = @"SELECT SUM(Order_COsts) as TotalCosts FROM " + Tb_Prefix + @"Orders";

        private string SQL_GET_CHECKEDOUT_TOTALORDERCOSTS = @"SELECT SUM(Order_COsts) as TotalCosts FROM " + Tb_Prefix + @"Orders_CheckedOut";

        private string SQL_GET_CANCELED_TOTALORDERCOSTS = @"SELECT SUM(Order_COsts) as TotalCosts FROM " + Tb_Prefix + @"Orders_Canceled";

        /// <summary>
        /// Item-level list of order changes from va_Order_Changes joined to va_OrderChange_Items on
        /// RID = MasterID, wrapped as T. These names are used as written, without Tb_Prefix, and
        /// i.* brings every item column.
        /// </summary>
        private string SQL_GET_ORDERCHARNGE_LIST = @"SELECT * FROM (SELECT o.Order_SequenceNo,o.Table_No,o.Shop_Code,o.Shop_Name,o.Change_Date,o.Print_Count,o.Biz_Status,o.Check_Date,o.Check_Operator_Code,o.Check_Operator_Name,i.* FROM va_Order_Changes o INNER JOIN va_OrderChange_Items i ON o.RID=i.MasterID) AS T";

        #endregion

        /// <summary>
        /// Parameter array shared across calls on this instance. Most methods assign a fresh array
        /// here just before executing, so its contents reflect the last such call.
        /// </summary>
        private SqlParameter[] parms;

        /// <summary>
        /// Adds one open order on the caller's transaction and reports whether a row was written.
        /// Nothing is committed here; the transaction's owner decides that.
        /// </summary>
        public bool Insert(OrderInfo entity, SqlTransaction trans)
        {
            try
            {
                // GetParameters supplies one named parameter for each column of SQL_INSERT.
                this.parms = GetParameters(entity);
                // An affected-row count of 0 becomes false. Errors raised by the server do not
                // return false; they reach the catch below as exceptions.
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that keeps only the original message behind the
                // location prefix. The original exception type and stack trace are not attached,
                // so a caller cannot catch SqlException from these methods.
                throw new Exception(CODE_PATH + "Order.Insert(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Copies an order into Orders_CheckedOut with the given charge id and date. Every other
        /// archived value, including the check, cancel, print-count and version fields, comes from
        /// the entity exactly as the caller holds it.
        /// </summary>
        public bool Insert_CheckedOut(OrderInfo entity, int chargeID, DateTime chargeDate, SqlTransaction trans)
        {
            try
            {
                this.parms = GetParameters_CheckedOut(entity, chargeID, chargeDate);
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_CHECKEDOUT, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Insert_CheckedOut(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Copies an order into Orders_Canceled on the caller's transaction. Every archived value
        /// comes from the entity, including the cancel fields that CxOrder writes to Orders.
        /// </summary>
        public bool Insert_Canceled(OrderInfo entity, SqlTransaction trans)
        {
            try
            {
                this.parms = GetParameters_Canceled(entity);
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_CANCELED, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Insert_Canceled(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Removes an open order by number. When no row matches, for example because it was already
        /// removed, the result is false and no exception is thrown.
        /// </summary>
        public bool Delete(string order_No, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parameters = GetKeyParameter(order_No);
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE, parameters);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Delete(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Delete_CheckedOut and Delete_Canceled repeat Delete against the two archive tables, with
        /// the same false-on-no-match result.
        /// </summary>
        public bool Delete_CheckedOut(string order_No, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parameters = GetKeyParameter(order_No);
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_CHECKEDOUT, parameters);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Delete_CheckedOut(...):" + ex.Message);
            }
        }

        public bool Delete_Canceled(string order_No, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parameters = GetKeyParameter(order_No);
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_CANCELED, parameters);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Delete_Canceled(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Saves the editable fields of an open order. Order_No selects the row and all other
        /// OrderInfo fields are ignored. Data_Version_Num rises by one in the same statement, so a
        /// caller that rereads the row sees the new version.
        /// </summary>
        public bool Update(OrderInfo entity, SqlTransaction trans)
        {
            try
            {
                // SqlClient binds these by @ name, so the order of the array does not have to
                // follow the order of the names in SQL_UPDATE.
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, entity.Order_No),
                    SQLHelper.MakeInParam("@Customer_Name", SqlDbType.VarChar, entity.Customer_Name),
                    SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
                    SQLHelper.MakeInParam("@Address", SqlDbType.VarChar, entity.Address),
                    SQLHelper.MakeInParam("@Customer_Quantity", SqlDbType.Int, entity.Customer_Quantity),
                    SQLHelper.MakeInParam("@Order_Costs", SqlDbType.Decimal, entity.Order_Costs),
                    SQLHelper.MakeInParam("@Zuofa", SqlDbType.VarChar, entity.Zuofa),
                    SQLHelper.MakeInParam("@Waiter_Code", SqlDbType.VarChar, entity.Waiter_Code),
                    SQLHelper.MakeInParam("@Waiter_Name", SqlDbType.VarChar, entity.Waiter_Name),
                    SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark)
                };
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Update(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Writes whatever status string the caller passes, without checking the value or the
        /// order's current status.
        /// </summary>
        public bool UpdateBizStatus(string orderNo, string bizStatus, SqlTransaction trans)
        {
            try
            {
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_Biz_Status", SqlDbType.VarChar, bizStatus),
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo)
                };
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_BIZ_STATUS, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdateBizStatus(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Adds one to Print_Count. It takes no transaction and runs on DBConfig.ConnectionString
        /// by itself, so it is not part of any transaction a caller may have open.
        /// </summary>
        public bool UpdatePrintCount(string orderNo)
        {
            try
            {
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo)
                };
                int ret = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_PRINTCOUNT, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdatePrintCount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Reports true whenever the statement runs, whether or not a row matched, unlike the other
        /// updates, which test the affected-row count. The array is kept in a local variable, so
        /// the parms field is left unchanged.
        /// </summary>
        public bool UpdateDataVersionNum(string orderNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo)
                };
                SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_DATAVERSIONNUM, parms);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdateDataVersionNum(...):" + ex.Message);
            }
        }

        /// <summary>
        /// True when Orders holds a row with this number. The archive tables are not consulted, so
        /// an order that exists only in Orders_CheckedOut reports false.
        /// </summary>
        public bool ExistsByID(string order_No)
        {
            bool result = false;
            try
            {
                SqlParameter[] parameters = GetKeyParameter(order_No);
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, parameters);
                // One row is enough to answer, and the reader is closed right after without
                // fetching any more.
                if (dr.Read())
                {
                    result = true;
                }
                dr.Close();
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.ExistsByID(...):" + ex.Message);
            }
        }

        /// <summary>
        /// True when any open order's Shop_Name equals the argument exactly as the database
        /// compares it.
        /// </summary>
        public bool ExistsByName(string shop_Name)
        {
            bool result = false;
            try
            {
                SqlParameter[] parameters = new SqlParameter[]{
                                              SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, shop_Name)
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
                throw new Exception(CODE_PATH + "Order.ExistsByName(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Loads an open order. When no row matches, it returns the freshly constructed OrderInfo
        /// instead of null, so a caller can only detect a miss from the object's fields.
        /// </summary>
        public OrderInfo GetEntity(string order_No)
        {
            OrderInfo entity = new OrderInfo();
            try
            {
                SqlParameter[] parameters = GetKeyParameter(order_No);
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parameters);
                // Only the first row is read; Order_No is the lookup key.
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
            OrderInfo entity = new OrderInfo();
            return null;
        }

        /// <summary>
        /// Maps an Orders row onto entity by column name. String columns use ToString, which turns
        /// a database NULL into an empty string. The numeric and date columns before Check_Date use
        /// Convert with no NULL check, so a NULL in any of them throws. The check and cancel dates
        /// fall back to DateHelper.NULL_DATE.
        /// </summary>
        private void FillEntity(OrderInfo entity, SqlDataReader dr)
        {
            // Each column is looked up by name, so the column order of SELECT * does not matter,
            // but every name used here must be in the result or the reader's indexer throws.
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
            // Here and for Cx_Date below, NULL maps to DateHelper.NULL_DATE, so the entity always
            // holds a DateTime that GetParameters_CheckedOut or GetParameters_Canceled can send
            // back unchanged.
            if (dr["Check_Date"] != DBNull.Value)
            {
                entity.Check_Date = Convert.ToDateTime(dr["Check_Date"]);
            }
            else
            {
                entity.Check_Date = DateHelper.NULL_DATE;
            }
            // When the column is NULL, the property keeps whatever value OrderInfo's constructor
            // gave it, unlike the ToString mappings above, which would produce an empty string.
            if (dr["Check_Operator_Code"] != DBNull.Value)
            {
                entity.Check_Operator_Code = dr["Check_Operator_Code"].ToString();
            }
            if (dr["Check_Operator_Name"] != DBNull.Value)
            {
                entity.Check_Operator_Name = dr["Check_Operator_Name"].ToString();
            }
            if (dr["Cx_Date"] != DBNull.Value)
            {
                entity.Cx_Date = Convert.ToDateTime(dr["Cx_Date"]);
            }
            else
            {
                entity.Cx_Date = DateHelper.NULL_DATE;
            }
            if (dr["Cx_Operator_Code"] != DBNull.Value)
            {
                entity.Cx_Operator_Code = dr["Cx_Operator_Code"].ToString();
            }
            if (dr["Cx_Operator_Name"] != DBNull.Value)
            {
                entity.Cx_Operator_Name = dr["Cx_Operator_Name"].ToString();
            }
            if (dr["Cx_Operator_Type"] != DBNull.Value)
            {
                entity.Cx_Operator_Type = dr["Cx_Operator_Type"].ToString();
            }
            if (dr["Cx_Reason"] != DBNull.Value)
            {
                entity.Cx_Reason = dr["Cx_Reason"].ToString();
            }
            // Print_Count and Data_Version_Num come only from the archive-style columns; they are
            // converted without a NULL check.
            entity.Print_Count = Convert.ToInt32(dr["Print_Count"]);
            entity.Data_Version_Num = Convert.ToInt32(dr["Data_Version_Num"]);
            entity.Device_Type = dr["Device_Type"].ToString();
        }

        /// <summary>
        /// Loads a checked-out order as a CheckedOutOrderInfo that wraps an OrderInfo plus
        /// Charge_ID and Charge_Date. The mapping repeats FillEntity's column list inline. When no
        /// row matches, the wrapper comes back with its OrderInfo left as CheckedOutOrderInfo's
        /// constructor set it.
        /// </summary>
        public CheckedOutOrderInfo GetEntity_CheckedOut(string order_No)
        {
            CheckedOutOrderInfo entity = new CheckedOutOrderInfo();
            OrderInfo orderEntity = new OrderInfo();
            try
            {
                SqlParameter[] parameters = GetKeyParameter(order_No);
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_CHECKEDOUT, parameters);
                if (dr.Read())
                {
                    orderEntity.Order_No = dr["Order_No"].ToString();
                    orderEntity.Order_SequenceNo = dr["Order_SequenceNo"].ToString();
                    orderEntity.Shop_Code = dr["Shop_Code"].ToString();
                    orderEntity.Shop_Name = dr["Shop_Name"].ToString();
                    orderEntity.Order_Type = dr["Order_Type"].ToString();
                    orderEntity.Table_No = dr["Table_No"].ToString();
                    orderEntity.Sub_Table_Nos = dr["Sub_Table_Nos"].ToString();
                    orderEntity.CardNo = dr["CardNo"].ToString();
                    orderEntity.MemberID = dr["MemberID"].ToString();
                    orderEntity.Customer_Name = dr["Customer_Name"].ToString();
                    orderEntity.Customer_Sex = dr["Customer_Sex"].ToString();
                    orderEntity.MobileNo = dr["MobileNo"].ToString();
                    orderEntity.Address = dr["Address"].ToString();
                    orderEntity.Customer_Type = dr["Customer_Type"].ToString();
                    orderEntity.Customer_Quantity = Convert.ToInt32(dr["Customer_Quantity"]);
                    orderEntity.Order_Costs = Convert.ToDecimal(dr["Order_Costs"]);
                    orderEntity.Appointment_DateTime = Convert.ToDateTime(dr["Appointment_DateTime"]);
                    orderEntity.Order_Date = Convert.ToDateTime(dr["Order_Date"]);
                    orderEntity.OrderMan_Code = dr["OrderMan_Code"].ToString();
                    orderEntity.OrderMan_Name = dr["OrderMan_Name"].ToString();
                    orderEntity.OrderMan_Type = dr["OrderMan_Type"].ToString();
                    orderEntity.Zuofa = dr["Zuofa"].ToString();
                    orderEntity.Waiter_Code = dr["Waiter_Code"].ToString();
                    orderEntity.Waiter_Name = dr["Waiter_Name"].ToString();
                    orderEntity.Remark = dr["Remark"].ToString();
                    orderEntity.Order_Status = dr["Order_Status"].ToString();
                    orderEntity.Order_Biz_Status = dr["Order_Biz_Status"].ToString();
                    // Check_Date and Cx_Date are converted directly here, without FillEntity's
                    // NULL_DATE fallback, so a NULL in either archive column makes Convert throw,
                    // and the catch below rewraps it.
                    orderEntity.Check_Date = Convert.ToDateTime(dr["Check_Date"]);
                    orderEntity.Check_Operator_Code = dr["Check_Operator_Code"].ToString();
                    orderEntity.Check_Operator_Name = dr["Check_Operator_Name"].ToString();
                    orderEntity.Cx_Date = Convert.ToDateTime(dr["Cx_Date"]);
                    orderEntity.Cx_Operator_Code = dr["Cx_Operator_Code"].ToString();
                    orderEntity.Cx_Operator_Name = dr["Cx_Operator_Name"].ToString();
                    orderEntity.Cx_Operator_Type = dr["Cx_Operator_Type"].ToString();
                    orderEntity.Cx_Reason = dr["Cx_Reason"].ToString();
                    orderEntity.Print_Count = Convert.ToInt32(dr["Print_Count"]);
                    orderEntity.Data_Version_Num = Convert.ToInt32(dr["Data_Version_Num"]);
                    orderEntity.Device_Type = dr["Device_Type"].ToString();

                    // The inner entity is attached only when a row was read.
                    entity.OrderInfo = orderEntity;
                    // Charge_ID and Charge_Date are the two columns SQL_INSERT_CHECKEDOUT adds
                    // beyond the canceled layout, and both are converted without a NULL check.
                    entity.Charge_ID = Convert.ToInt32(dr["Charge_ID"]);
                    entity.Charge_Date = Convert.ToDateTime(dr["Charge_Date"]);
                }
                dr.Close();
                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity_CheckedOut(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Loads a canceled order into a plain OrderInfo using the same direct, NULL-unchecked date
        /// conversions as GetEntity_CheckedOut. A miss returns an empty OrderInfo, not null.
        /// </summary>
        public OrderInfo GetEntity_Canceled(string order_No)
        {
            OrderInfo entity = new OrderInfo();
            try
            {
                SqlParameter[] parameters = GetKeyParameter(order_No);
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_CANCELED, parameters);
                if (dr.Read())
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
                    entity.Check_Date = Convert.ToDateTime(dr["Check_Date"]);
                    entity.Check_Operator_Code = dr["Check_Operator_Code"].ToString();
                    entity.Check_Operator_Name = dr["Check_Operator_Name"].ToString();
                    entity.Cx_Date = Convert.ToDateTime(dr["Cx_Date"]);
                    entity.Cx_Operator_Code = dr["Cx_Operator_Code"].ToString();
                    entity.Cx_Operator_Name = dr["Cx_Operator_Name"].ToString();
                    entity.Cx_Operator_Type = dr["Cx_Operator_Type"].ToString();
                    entity.Cx_Reason = dr["Cx_Reason"].ToString();
                    entity.Print_Count = Convert.ToInt32(dr["Print_Count"]);
                    entity.Data_Version_Num = Convert.ToInt32(dr["Data_Version_Num"]);
                    entity.Device_Type = dr["Device_Type"].ToString();
                }
                dr.Close();
                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity_Canceled(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Runs an unpaged query over the table chosen by type and returns the first result table.
        /// sqlFilter is a bare condition without WHERE or AND, orderBy is a bare sort list, and
        /// both go into the SQL text exactly as given.
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy,string type)
        {
            // A null filter becomes empty so the checks below can call ToUpper and Trim on it.
            sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
            // Upper-casing and trimming make the prefix test ignore case and leading spaces, so "
            // where x=1" and "And x=1" are both rejected. Only the start is tested, so "a=1 AND
            // b=2" passes.
            string strSqlFilter = sqlFilter.ToUpper().Trim();

            // A leading WHERE or AND is refused because the method adds its own "WHERE 1=1 AND ",
            // and a second keyword would break the statement. These checks sit outside the try, so
            // the message reaches the caller without the CODE_PATH prefix.
            if (strSqlFilter.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (strSqlFilter.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            string sql = string.Empty;
            // Type "1", "2" and "3" pick Orders, Orders_CheckedOut and Orders_Canceled. Any other
            // value leaves the base text empty.
            if (type == "1")
            {
                sql = SQL_GETLIST;
            }
            else if (type == "2")
            {
                sql = SQL_GET_CHECKEDOUT_LIST;
            }
            else if (type == "3")
            {
                sql = SQL_GET_CANCELED_LIST;
            }
            
            // The 1=1 lets the caller's condition always follow AND. For type "1" and filter
            // "Shop_Code='01'", the text becomes SELECT * FROM <prefix>Orders WHERE 1=1 AND
            // Shop_Code='01'.
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql = sql + " WHERE 1=1 AND " + sqlFilter;
            }
            // orderBy is appended after the filter, so "Order_Date DESC" ends the statement with
            // ORDER BY Order_Date DESC.
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql = sql + " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, this.parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Paged form. It passes the table name, filter, key field Order_No, sort, page index and
        /// page size to PRO_GETLIST and returns the first result table. This method does no paging
        /// arithmetic itself; currPage and pageSize go to the procedure unchanged.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy,string type)
        {
            sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
            string strSqlFilter = sqlFilter.ToUpper().Trim();

            if (strSqlFilter.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (strSqlFilter.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            string tbName = string.Empty;
            // Only the table name varies with type here. Unlike the unpaged overload, the filter
            // is handed to the procedure as is, without a WHERE prefix.
            if (type == "1")
            {
                tbName = Tb_Prefix + "Orders";
            }
            else if (type == "2")
            {
                tbName = Tb_Prefix + "Orders_CheckedOut";
            }
            else if (type == "3")
            {
                tbName = Tb_Prefix + "Orders_Canceled";
            }

            SqlParameter[] parameters = {
					  SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,tbName),
					  SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
					  SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"Order_No"),
					  SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
					  SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
					  SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
				  };
            try
            {
                // Uses the inherited ConnectionString, whereas the text-query methods use
                // DBConfig.ConnectionString directly.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parameters);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Counts the rows of the table chosen by type under the same filter rules, but prefixes a
        /// bare "WHERE ", so "Shop_Code='01'" gives SELECT COUNT(*) FROM &lt;prefix&gt;Orders WHERE
        /// Shop_Code='01'. The checks sit inside the try, so a rejected filter comes back wrapped
        /// with the CODE_PATH prefix.
        /// </summary>
        public int GetDataListCnt(string sqlFilter, string type)
        {
            try
            {
                sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
                string strSqlFilter = sqlFilter.ToUpper().Trim();

                if (strSqlFilter.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (strSqlFilter.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                // An empty filter adds no clause, and the count covers the whole table.
                if (!String.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }

                string sql = string.Empty;
                if (type == "1")
                {
                    sql = SQL_GETLIST_CNT;
                }
                else if (type == "2")
                {
                    sql = SQL_GET_CHECKEDOUT_LIST_CNT;
                }
                else if (type == "3")
                {
                    sql = SQL_GET_CANCELED_LIST_CNT;
                }
                // A single space separates the base text from the WHERE clause; with an empty
                // filter only a trailing space is added.
                sql = sql + " " + sqlFilter;
                // SQL Server returns COUNT(*) as an int, so the boxed scalar unboxes with a direct
                // cast.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sql);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Paged list fixed to Orders_CheckedOut, with the same parameters GetDataList sends for
        /// type "2".
        /// </summary>
        public DataTable GetCheckedOutDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
            string strSqlFilter = sqlFilter.ToUpper().Trim();

            if (strSqlFilter.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (strSqlFilter.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            SqlParameter[] parameters = {
					  SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix + "Orders_CheckedOut"),
					  SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
					  SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"Order_No"),
					  SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
					  SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
					  SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
				  };
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parameters);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetCheckedOutDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Count fixed to Orders_CheckedOut, building the same text GetDataListCnt builds for type
        /// "2".
        /// </summary>
        public int GetCheckedOutDataListCnt(string sqlFilter)
        {
            try
            {
                sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
                string strSqlFilter = sqlFilter.ToUpper().Trim();

                if (strSqlFilter.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (strSqlFilter.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!String.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }

                string sql = SQL_GET_CHECKEDOUT_LIST_CNT;
                sql = sql + " " + sqlFilter;
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sql);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetCheckedOutDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Paged list fixed to Orders_Canceled, with the same parameters GetDataList sends for type
        /// "3".
        /// </summary>
        public DataTable GetCanceledDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
            string strSqlFilter = sqlFilter.ToUpper().Trim();

            if (strSqlFilter.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (strSqlFilter.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            SqlParameter[] parameters = {
					  SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix + "Orders_Canceled"),
					  SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
					  SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"Order_No"),
					  SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
					  SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
					  SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
				  };
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parameters);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetCanceledDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Count fixed to Orders_Canceled, building the same text GetDataListCnt builds for type
        /// "3".
        /// </summary>
        public int GetCanceledDataListCnt(string sqlFilter)
        {
            try
            {
                sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
                string strSqlFilter = sqlFilter.ToUpper().Trim();

                if (strSqlFilter.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (strSqlFilter.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!String.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }

                string sql = SQL_GET_CANCELED_LIST_CNT;
                sql = sql + " " + sqlFilter;
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sql);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetCanceledDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the 28 parameters named in SQL_INSERT from an OrderInfo. A new column has to be
        /// added to both the SQL text and this array under the same @ name.
        /// </summary>
        private SqlParameter[] GetParameters(OrderInfo entity)
        {
            SqlParameter[] parameters = {
					  SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, entity.Order_No),
					  SQLHelper.MakeInParam("@Order_SequenceNo", SqlDbType.VarChar, entity.Order_SequenceNo),
					  SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
					  SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
					  SQLHelper.MakeInParam("@Order_Type", SqlDbType.VarChar, entity.Order_Type),
					  SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, entity.Table_No),
					  SQLHelper.MakeInParam("@Sub_Table_Nos", SqlDbType.VarChar, entity.Sub_Table_Nos),
					  SQLHelper.MakeInParam("@CardNo", SqlDbType.VarChar, entity.CardNo),
					  SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
					  SQLHelper.MakeInParam("@Customer_Name", SqlDbType.VarChar, entity.Customer_Name),
					  SQLHelper.MakeInParam("@Customer_Sex", SqlDbType.VarChar, entity.Customer_Sex),
					  SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
					  SQLHelper.MakeInParam("@Address", SqlDbType.VarChar, entity.Address),
					  SQLHelper.MakeInParam("@Customer_Type", SqlDbType.VarChar, entity.Customer_Type),
					  SQLHelper.MakeInParam("@Customer_Quantity", SqlDbType.Int, entity.Customer_Quantity),
					  SQLHelper.MakeInParam("@Order_Costs", SqlDbType.Decimal, entity.Order_Costs),
					  SQLHelper.MakeInParam("@Appointment_DateTime", SqlDbType.DateTime, entity.Appointment_DateTime),
					  SQLHelper.MakeInParam("@Order_Date", SqlDbType.DateTime, entity.Order_Date),
					  SQLHelper.MakeInParam("@OrderMan_Code", SqlDbType.VarChar, entity.OrderMan_Code),
					  SQLHelper.MakeInParam("@OrderMan_Name", SqlDbType.VarChar, entity.OrderMan_Name),
					  SQLHelper.MakeInParam("@OrderMan_Type", SqlDbType.VarChar, entity.OrderMan_Type),
					  SQLHelper.MakeInParam("@Zuofa", SqlDbType.VarChar, entity.Zuofa),
					  SQLHelper.MakeInParam("@Waiter_Code", SqlDbType.VarChar, entity.Waiter_Code),
					  SQLHelper.MakeInParam("@Waiter_Name", SqlDbType.VarChar, entity.Waiter_Name),
					  SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
					  SQLHelper.MakeInParam("@Order_Status", SqlDbType.VarChar, entity.Order_Status),
					  SQLHelper.MakeInParam("@Order_Biz_Status", SqlDbType.VarChar, entity.Order_Biz_Status),
					  SQLHelper.MakeInParam("@Device_Type", SqlDbType.VarChar, entity.Device_Type)					  					  
				  };
            return parameters;
        }

        /// <summary>
        /// Parameters for SQL_INSERT_CHECKEDOUT: the open-order set, plus the check, cancel, print
        /// and version fields from entity and the charge id and date from the arguments. Check_Date
        /// and Cx_Date are sent as whatever DateTime the entity holds, including
        /// DateHelper.NULL_DATE when FillEntity found a NULL.
        /// </summary>
        private SqlParameter[] GetParameters_CheckedOut(OrderInfo entity, int chargeID, DateTime chargeDate)
        {
            SqlParameter[] parameters = {
					  SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, entity.Order_No),
					  SQLHelper.MakeInParam("@Order_SequenceNo", SqlDbType.VarChar, entity.Order_SequenceNo),
					  SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
					  SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
					  SQLHelper.MakeInParam("@Order_Type", SqlDbType.VarChar, entity.Order_Type),
					  SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, entity.Table_No),
					  SQLHelper.MakeInParam("@Sub_Table_Nos", SqlDbType.VarChar, entity.Sub_Table_Nos),
					  SQLHelper.MakeInParam("@CardNo", SqlDbType.VarChar, entity.CardNo),
					  SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
					  SQLHelper.MakeInParam("@Customer_Name", SqlDbType.VarChar, entity.Customer_Name),
					  SQLHelper.MakeInParam("@Customer_Sex", SqlDbType.VarChar, entity.Customer_Sex),
					  SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
					  SQLHelper.MakeInParam("@Address", SqlDbType.VarChar, entity.Address),
					  SQLHelper.MakeInParam("@Customer_Type", SqlDbType.VarChar, entity.Customer_Type),
					  SQLHelper.MakeInParam("@Customer_Quantity", SqlDbType.Int, entity.Customer_Quantity),
					  SQLHelper.MakeInParam("@Order_Costs", SqlDbType.Decimal, entity.Order_Costs),
					  SQLHelper.MakeInParam("@Appointment_DateTime", SqlDbType.DateTime, entity.Appointment_DateTime),
					  SQLHelper.MakeInParam("@Order_Date", SqlDbType.DateTime, entity.Order_Date),
					  SQLHelper.MakeInParam("@OrderMan_Code", SqlDbType.VarChar, entity.OrderMan_Code),
					  SQLHelper.MakeInParam("@OrderMan_Name", SqlDbType.VarChar, entity.OrderMan_Name),
					  SQLHelper.MakeInParam("@OrderMan_Type", SqlDbType.VarChar, entity.OrderMan_Type),
					  SQLHelper.MakeInParam("@Zuofa", SqlDbType.VarChar, entity.Zuofa),
					  SQLHelper.MakeInParam("@Waiter_Code", SqlDbType.VarChar, entity.Waiter_Code),
					  SQLHelper.MakeInParam("@Waiter_Name", SqlDbType.VarChar, entity.Waiter_Name),
					  SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
					  SQLHelper.MakeInParam("@Order_Status", SqlDbType.VarChar, entity.Order_Status),
					  SQLHelper.MakeInParam("@Order_Biz_Status", SqlDbType.VarChar, entity.Order_Biz_Status),
					  SQLHelper.MakeInParam("@Check_Date", SqlDbType.DateTime, entity.Check_Date),
					  SQLHelper.MakeInParam("@Check_Operator_Code", SqlDbType.VarChar, entity.Check_Operator_Code),
					  SQLHelper.MakeInParam("@Check_Operator_Name", SqlDbType.VarChar, entity.Check_Operator_Name),
					  SQLHelper.MakeInParam("@Cx_Date", SqlDbType.DateTime, entity.Cx_Date),
					  SQLHelper.MakeInParam("@Cx_Operator_Code", SqlDbType.VarChar, entity.Cx_Operator_Code),
					  SQLHelper.MakeInParam("@Cx_Operator_Name", SqlDbType.VarChar, entity.Cx_Operator_Name),
					  SQLHelper.MakeInParam("@Cx_Operator_Type", SqlDbType.VarChar, entity.Cx_Operator_Type),
					  SQLHelper.MakeInParam("@Cx_Reason", SqlDbType.VarChar, entity.Cx_Reason),
					  SQLHelper.MakeInParam("@Print_Count", SqlDbType.Int, entity.Print_Count),
					  SQLHelper.MakeInParam("@Data_Version_Num", SqlDbType.Int, entity.Data_Version_Num),				  
					  SQLHelper.MakeInParam("@Device_Type", SqlDbType.VarChar, entity.Device_Type),	
					  SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, chargeID),	
					  SQLHelper.MakeInParam("@Charge_Date", SqlDbType.DateTime, chargeDate)										  
				  };
            return parameters;
        }

        /// <summary>
        /// Parameters for SQL_INSERT_CANCELED: the same set as GetParameters_CheckedOut without the
        /// two charge values.
        /// </summary>
        private SqlParameter[] GetParameters_Canceled(OrderInfo entity)
        {
            SqlParameter[] parameters = {
					  SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, entity.Order_No),
					  SQLHelper.MakeInParam("@Order_SequenceNo", SqlDbType.VarChar, entity.Order_SequenceNo),
					  SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
					  SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
					  SQLHelper.MakeInParam("@Order_Type", SqlDbType.VarChar, entity.Order_Type),
					  SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, entity.Table_No),
					  SQLHelper.MakeInParam("@Sub_Table_Nos", SqlDbType.VarChar, entity.Sub_Table_Nos),
					  SQLHelper.MakeInParam("@CardNo", SqlDbType.VarChar, entity.CardNo),
					  SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
					  SQLHelper.MakeInParam("@Customer_Name", SqlDbType.VarChar, entity.Customer_Name),
					  SQLHelper.MakeInParam("@Customer_Sex", SqlDbType.VarChar, entity.Customer_Sex),
					  SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
					  SQLHelper.MakeInParam("@Address", SqlDbType.VarChar, entity.Address),
					  SQLHelper.MakeInParam("@Customer_Type", SqlDbType.VarChar, entity.Customer_Type),
					  SQLHelper.MakeInParam("@Customer_Quantity", SqlDbType.Int, entity.Customer_Quantity),
					  SQLHelper.MakeInParam("@Order_Costs", SqlDbType.Decimal, entity.Order_Costs),
					  SQLHelper.MakeInParam("@Appointment_DateTime", SqlDbType.DateTime, entity.Appointment_DateTime),
					  SQLHelper.MakeInParam("@Order_Date", SqlDbType.DateTime, entity.Order_Date),
					  SQLHelper.MakeInParam("@OrderMan_Code", SqlDbType.VarChar, entity.OrderMan_Code),
					  SQLHelper.MakeInParam("@OrderMan_Name", SqlDbType.VarChar, entity.OrderMan_Name),
					  SQLHelper.MakeInParam("@OrderMan_Type", SqlDbType.VarChar, entity.OrderMan_Type),
					  SQLHelper.MakeInParam("@Zuofa", SqlDbType.VarChar, entity.Zuofa),
					  SQLHelper.MakeInParam("@Waiter_Code", SqlDbType.VarChar, entity.Waiter_Code),
					  SQLHelper.MakeInParam("@Waiter_Name", SqlDbType.VarChar, entity.Waiter_Name),
					  SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
					  SQLHelper.MakeInParam("@Order_Status", SqlDbType.VarChar, entity.Order_Status),
					  SQLHelper.MakeInParam("@Order_Biz_Status", SqlDbType.VarChar, entity.Order_Biz_Status),
					  SQLHelper.MakeInParam("@Check_Date", SqlDbType.DateTime, entity.Check_Date),
					  SQLHelper.MakeInParam("@Check_Operator_Code", SqlDbType.VarChar, entity.Check_Operator_Code),
					  SQLHelper.MakeInParam("@Check_Operator_Name", SqlDbType.VarChar, entity.Check_Operator_Name),
					  SQLHelper.MakeInParam("@Cx_Date", SqlDbType.DateTime, entity.Cx_Date),
					  SQLHelper.MakeInParam("@Cx_Operator_Code", SqlDbType.VarChar, entity.Cx_Operator_Code),
					  SQLHelper.MakeInParam("@Cx_Operator_Name", SqlDbType.VarChar, entity.Cx_Operator_Name),
					  SQLHelper.MakeInParam("@Cx_Operator_Type", SqlDbType.VarChar, entity.Cx_Operator_Type),
					  SQLHelper.MakeInParam("@Cx_Reason", SqlDbType.VarChar, entity.Cx_Reason),
					  SQLHelper.MakeInParam("@Print_Count", SqlDbType.Int, entity.Print_Count),
					  SQLHelper.MakeInParam("@Data_Version_Num", SqlDbType.Int, entity.Data_Version_Num),					  
					  SQLHelper.MakeInParam("@Device_Type", SqlDbType.VarChar, entity.Device_Type)					  
				  };
            return parameters;
        }

        private SqlParameter[] GetKeyParameter(string order_No)
        {
            SqlParameter[] parameters = {
						SQLHelper.MakeInParam("@Order_No",SqlDbType.VarChar,order_No)
					};

            return parameters;
        }

        /// <summary>
        /// Occupies a table for an order on the caller's transaction. False means no Tables row
        /// matched the shop and table number, so nothing was locked. There is no check of the
        /// current status, so locking a table that is already occupied overwrites its Order_No.
        /// </summary>
        public bool LockTable(string shopCode, string tableNo, string orderNo, SqlTransaction trans)
        {
            try
            {
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo),
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, tableNo)
                };
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_LOCK_TABLE, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.LockTable(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Frees a table and clears its master link in one statement on the caller's transaction,
        /// returning false when no row matched the shop and table number.
        /// </summary>
        public bool ReleaseTable(string shopCode, string tableNo, SqlTransaction trans)
        {
            try
            {
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, tableNo)
                };
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_RELEASE_TABLE, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.ReleaseTable(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Sets a table's Master_Table_No on the caller's transaction without changing its status
        /// or Order_No.
        /// </summary>
        public bool BuildTableRelationShip(string shopCode,string tableNo,string masterTableNo, SqlTransaction trans)
        {
            try
            {
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Master_Table_No", SqlDbType.VarChar, masterTableNo),
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, tableNo)
                };
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_BUILD_TABLERELATIONSHIP, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.BuildTableRelationShip(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Clears only the master link, leaving Table_Biz_Status and Order_No as they were.
        /// </summary>
        public bool DropTableRelationShip(string shopCode, string tableNo, SqlTransaction trans)
        {
            try
            {
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, tableNo)
                };
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DROP_TABLERELATIONSHIP, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.BuildTableRelationShip(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Rewrites an order's Table_No and Sub_Table_Nos on the caller's transaction, changing
        /// only the Orders row. Within this class, Tables rows change only through LockTable,
        /// ReleaseTable and the two relationship methods.
        /// </summary>
        public bool UpdateOrderTableInfo(string orderNo, string tableNo, string subTableNos, SqlTransaction trans)
        {
            try
            {
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo),
                    SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, tableNo),
                    SQLHelper.MakeInParam("@Sub_Table_Nos", SqlDbType.VarChar, subTableNos)
                };
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_ORDERTABLEINFO, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Update(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Marks an open order canceled with date, operator, type and reason on the caller's
        /// transaction. The row is updated in place in Orders and returns false when no open order
        /// has that number.
        /// </summary>
        public bool CxOrder(string orderNo, DateTime cxDate, string cxOperatorCode, string cxOperatorName, string cxOperatorType, string cxReason, SqlTransaction trans)
        {
            try
            {
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Cx_Date", SqlDbType.DateTime, cxDate),
                    SQLHelper.MakeInParam("@Cx_Operator_Code", SqlDbType.VarChar, cxOperatorCode),
                    SQLHelper.MakeInParam("@Cx_Operator_Name", SqlDbType.VarChar, cxOperatorName),
                    SQLHelper.MakeInParam("@Cx_Operator_Type", SqlDbType.Int, cxOperatorType),
                    SQLHelper.MakeInParam("@Cx_Reason", SqlDbType.VarChar, cxReason),
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo)
                };
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_CXORDER, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CxOrder(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Marks an order checked out. Like UpdatePrintCount, it takes no transaction and runs by
        /// itself on DBConfig.ConnectionString. It returns false when no open order has that
        /// number.
        /// </summary>
        public bool CheckOrder(string orderNo, DateTime checkDate, string checkOperatorCode, string checkOperatorName)
        {
            try
            {
                this.parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Check_Date", SqlDbType.DateTime, checkDate),
                    SQLHelper.MakeInParam("@Check_Operator_Code", SqlDbType.VarChar, checkOperatorCode),
                    SQLHelper.MakeInParam("@Check_Operator_Name", SqlDbType.VarChar, checkOperatorName),
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo)
                };
                int ret = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_CHECK_ORDER, this.parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CheckOrder(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Recomputes the stored total from the items inside the caller's transaction, so item rows
        /// inserted or changed earlier in that same transaction are included in the sum.
        /// </summary>
        public bool UpdateOrderCosts(string orderNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]{
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo)
                };
                int ret = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_ORDERCOSTS, parms);
                return ret > 0 ? true : false;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdateOrderCosts(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Sums Order_Costs in the table chosen by type under an optional filter and returns the
        /// total through totalCosts. Filter checks match GetDataListCnt and are rewrapped by the
        /// catch.
        /// </summary>
        public void GetTotalOrderCosts(string sqlFilter, out decimal totalCosts, string type)
        {
            // totalCosts is set before anything can throw, as an out parameter requires, and it
            // stays 0 when no rows match.
            totalCosts = 0.0M;
            try
            {
                sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
                string strSqlFilter = sqlFilter.ToUpper().Trim();

                if (strSqlFilter.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (strSqlFilter.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                // Prefixing WHERE once here lets whichever table text the switch picks take the
                // same clause.
                if (!String.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }

                string sql = string.Empty;
                if (type == "1")
                {
                    sql = this.SQL_GET_TOTALORDERCOSTS;
                }
                else if (type == "2")
                {
                    sql = this.SQL_GET_CHECKEDOUT_TOTALORDERCOSTS;
                }
                else if (type == "3")
                {
                    sql = this.SQL_GET_CANCELED_TOTALORDERCOSTS;
                }
                sql = sql + " " + sqlFilter;
                // No parameters are sent, because the filter is already part of the text.
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, sql);
                // The null and DBNull tests catch the NULL that SUM yields for an empty set; a
                // filter such as "Shop_Code='99'" that matches nothing leaves totalCosts at 0.
                if (dr.Read() && dr["TotalCosts"] != null && dr["TotalCosts"] != DBNull.Value)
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

        public DataTable GetWMDataList(int currPage, int pageSize, string sqlFilter, string orderBy,string type)
        {
            sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
            string strSqlFilter = sqlFilter.ToUpper().Trim();

            if (strSqlFilter.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (strSqlFilter.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            string tbName = string.Empty;
            if (type == "1")
            {
                // The parentheses make the join text a subquery that can stand where the procedure
                // expects a table name.
                tbName = "(" + SQL_GETWMLIST + ")";
            }
            else if (type == "2")
            {
                tbName = "(" + SQL_GET_CHECKEDOUT_WMLIST + ")";
            }
            else if (type == "3")
            {
                tbName = "(" + SQL_GET_CANCELED_WMLIST + ")";
            }
            
            // The filter reaches the procedure unchanged, so it must name columns of T, such as
            // Shop_Code or Item_Name.
            SqlParameter[] parameters = {
					  SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,tbName),
					  SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
					  SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"RID"),
					  SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
					  SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
					  SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
				  };
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parameters);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetWMDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Counts item-level rows under a filter. The join text is placed in the count template as
        /// "(...) as t" and "WHERE &lt;filter&gt;" follows, giving SELECT COUNT(*) FROM (SELECT *
        /// FROM (...) AS T) as t WHERE Shop_Code='01'.
        /// </summary>
        public int GetWMDataListCnt(string sqlFilter, string type)
        {
            try
            {
                sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
                string strSqlFilter = sqlFilter.ToUpper().Trim();

                if (strSqlFilter.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (strSqlFilter.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!String.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }

                string sql = string.Empty;
                if (type == "1")
                {
                    // The outer alias t wraps the inner T, and the WHERE clause applies to t's
                    // columns, which are the same as T's.
                    sql = string.Format(SQL_GETWMLIST_CNT, "(" + SQL_GETWMLIST + ") as t") + " " + sqlFilter;
                }
                else if (type == "2")
                {
                    sql = string.Format(SQL_GET_CHECKEDOUT_WMLIST_CNT, "(" + SQL_GET_CHECKEDOUT_WMLIST + ") as t") + " " + sqlFilter;
                }
                else if (type == "3")
                {
                    sql = string.Format(SQL_GET_CANCELED_WMLIST_CNT, "(" + SQL_GET_CANCELED_WMLIST + ") as t") + " " + sqlFilter;
                }
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sql);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetWMDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Counts distinct orders, not item rows, among the filtered join rows and returns the
        /// number through orderCount, which starts at 0 and stays 0 when the reader yields nothing.
        /// </summary>
        public void GetWMOrderCount(string sqlFilter, string type, out int orderCount)
        {
            orderCount = 0;
            try
            {
                sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
                string strSqlFilter = sqlFilter.ToUpper().Trim();

                if (strSqlFilter.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (strSqlFilter.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!String.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }

                string s = string.Empty;
                string sql = string.Empty;

                if (type == "1")
                {
                    // Here the WHERE clause is appended inside the subquery, right after the inner
                    // alias T, before the text is placed in SQL_GETWMORDER_CNT, so the filter
                    // works on item rows before duplicates are collapsed.
                    s = SQL_GETWMLIST + " " + sqlFilter;
                    sql = string.Format(SQL_GETWMORDER_CNT, s);
                }
                else if (type == "2")
                {
                    s = SQL_GET_CHECKEDOUT_WMLIST + " " + sqlFilter;
                    sql = string.Format(SQL_GETWMORDER_CNT, s);
                }
                else if (type == "3")
                {
                    s = SQL_GET_CANCELED_WMLIST + " " + sqlFilter;
                    sql = string.Format(SQL_GETWMORDER_CNT, s);
                }
                
                SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, sql);
                // COUNT always returns one row, so the NULL tests only matter if the statement's
                // shape changes.
                if (dr.Read() && dr["OrderCount"] != null && dr["OrderCount"] != DBNull.Value)
                {
                    orderCount = Convert.ToInt32(dr["OrderCount"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetWMOrderCount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Returns per-item quantity totals for the join chosen by type. The optional filter is
        /// applied to the item rows first, SQL_GETWMITEMSTAT then groups them by Item_Name, and
        /// orderBy sorts the grouped result.
        /// </summary>
        public DataTable GetWMItemStat(string sqlFilter, string orderBy,string type)
        {
            sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
            string strSqlFilter = sqlFilter.ToUpper().Trim();

            if (strSqlFilter.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (strSqlFilter.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            string sqlSrc = string.Empty;
            if (type == "1")
            {
                sqlSrc = SQL_GETWMLIST;
            }
            else if (type == "2")
            {
                sqlSrc = SQL_GET_CHECKEDOUT_WMLIST;
            }
            else if (type == "3")
            {
                sqlSrc = SQL_GET_CANCELED_WMLIST;
            }

            // The filter follows "WHERE 1=1 AND" directly after the inner alias T, as in the
            // unpaged GetDataList, before the text is nested.
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sqlSrc = sqlSrc + " WHERE 1=1 AND " + sqlFilter;
            }

            // Nesting the filtered query as {0} makes the filter act on individual item rows
            // before grouping. Because orderBy works on the grouped output, a column outside it,
            // such as Order_Date, cannot be used there.
            string sql = string.Format(SQL_GETWMITEMSTAT, sqlSrc);
            // ORDER BY is added outside the GROUP BY, so it sorts the totals; "Quantity DESC"
            // lists the item with the largest total quantity first.
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql = sql + " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, this.parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetWMItemStat(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Unpaged list of item-level order changes with the same filter and sort rules as the
        /// unpaged GetDataList. The filter follows "WHERE 1=1 AND" and can name any column of T.
        /// </summary>
        public DataTable GetOrderChangeDataList(string sqlFilter, string orderBy)
        {
            sqlFilter = (sqlFilter == null ? string.Empty : sqlFilter);
            string strSqlFilter = sqlFilter.ToUpper().Trim();

            if (strSqlFilter.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (strSqlFilter.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // No type switch is needed here because there is a single source text; the filter and
            // sort are appended to it directly.
            string sql = SQL_GET_ORDERCHARNGE_LIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql = sql + " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql = sql + " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, this.parms);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetOrderChangeDataList(...):" + ex.Message);
            }
        }
    }
}
