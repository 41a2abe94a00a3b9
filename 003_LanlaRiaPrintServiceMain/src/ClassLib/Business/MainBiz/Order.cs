/*
 * Business-layer access to orders and their item rows, each through its own data-access object.
 * Single-order lookups read the order header first. When loadOrderItems is true, they run a second
 * query for that order number's items and attach the result as OrderItems. List methods forward
 * filters to the data layer and either return the table or map it through
 * ConvertDataTableToEntityList. Public methods wrap any failure in a new Exception prefixed with
 * CODE_PATH. The private helpers have no catch, so their errors surface through the wrapper of the
 * public method that called them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;

using LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz;
using LanlaRia.PrintService.Main.ClassLib.Model.MainBiz;


namespace LanlaRia.PrintService.Main.ClassLib.Business.MainBiz
{
    /// <summary>
    /// Holds only the two data-access objects set in the constructor; every call queries again.
    /// </summary>
    public class Order
    {
        /// <summary>
        /// 代码路径
        /// </summary>
        private const string CODE_PATH = "Core.Order.";

        /// <summary>
        /// Access to order headers, keyed by the order number string.
        /// </summary>
        private ClassLib.DataAccess.MainBiz.Order orderObj;
        /// <summary>
        /// Access to order item rows, which are linked to their order through the Order_No column.
        /// </summary>
        private ClassLib.DataAccess.MainBiz.OrderItem orderItemObj;


        // 构造方法
        public Order()
        {
            this.orderObj = new ClassLib.DataAccess.MainBiz.Order();
            this.orderItemObj = new ClassLib.DataAccess.MainBiz.OrderItem();
        }


        /// <summary>
        /// 描述: 修改打印次数
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public bool UpdatePrintCount(string orderNo)
        {
            try
            {
                // Keyed by order number. The bool from the data layer is passed back unchanged.
                return orderObj.UpdatePrintCount(orderNo);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.UpdatePrintCount(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 根据编码判断是否已存在
        /// </summary>
        /// <param name="order_No"></param>
        /// <returns></returns>
        public bool ExistsByID(string order_No)
        {
            try
            {
                // Checks by order number string, forwarded without quoting or trimming.
                return orderObj.ExistsByID(order_No);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.ExistsByID(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 根据名称判断是否已存在
        /// </summary>
        /// <param name="shop_Name"></param>
        /// <returns></returns>
        public bool ExistsByName(string shop_Name)
        {
            try
            {
                // The argument is forwarded as is; the column it is matched against is decided by
                // the data layer.
                return orderObj.ExistsByName(shop_Name);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.ExistsByName(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取类实体
        /// </summary>
        /// <param name="order_No"></param>
        /// <returns></returns>
        public OrderInfo GetEntity(string order_No, bool loadOrderItems)
        {
            try
            {
                // The header is read first and the items in a separate query. This method opens no
                // transaction around the two reads.
                OrderInfo entity = orderObj.GetEntity(order_No);

                // When loadOrderItems is false, OrderItems is left as the data layer set it and a
                // null header is returned as is. When it is true, a null header makes the
                // assignment below throw, and the caller sees the wrapped exception.
                if (loadOrderItems)
                {
                    entity.OrderItems = this.GetOrderItems(order_No);
                }

                return entity;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取类实体(已买单订单)
        /// </summary>
        /// <param name="order_No"></param>
        /// <returns></returns>
        public OrderInfo GetEntity_CheckedOut(string order_No, bool loadOrderItems)
        {
            try
            {
                // The header comes from the checked-out lookup, but the items still come from
                // GetOrderItems, which filters only on order number.
                OrderInfo entity = orderObj.GetEntity_CheckedOut(order_No);

                if (loadOrderItems)
                {
                    entity.OrderItems = this.GetOrderItems(order_No);
                }

                return entity;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取类实体(已撤销订单)
        /// </summary>
        /// <param name="order_No"></param>
        /// <returns></returns>
        public OrderInfo GetEntity_Canceled(string order_No, bool loadOrderItems)
        {
            try
            {
                // Reads the header through the same orderObj.GetEntity call that GetEntity uses,
                // then attaches items in the same way.
                OrderInfo entity = orderObj.GetEntity(order_No);

                if (loadOrderItems)
                {
                    entity.OrderItems = this.GetOrderItems(order_No);
                }

                return entity;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity_Canceled(...):" + err.Message);
            }
        }


        /// <summary>
        /// 描述: 获取订单菜品列表
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        private List<OrderItemInfo> GetOrderItems(string orderNo)
        {
            // The order number is placed inside single quotes with each ' doubled, and null
            // becomes empty. For example, O'12 gives Order_No='O''12', and null gives Order_No=''.
            // Rows are sorted by RID.
            DataTable dtb = orderItemObj.GetDataList("Order_No='" + (orderNo ?? string.Empty).Replace("'", "''") + "'", "RID ASC");
            List<OrderItemInfo> lst = new List<OrderItemInfo>();
            OrderItemInfo info = null;
            // An empty table gives an empty list; one new OrderItemInfo is made for each row.
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                info = new OrderItemInfo();

                DataRow dr = dtb.Rows[i];

                // DBNull columns are skipped and leave the property at its default. A missing
                // column throws, and the calling GetEntity method wraps that error.
                if (dr["RID"] != System.DBNull.Value) info.RID = Convert.ToInt32(dr["RID"]);
                if (dr["Order_No"] != System.DBNull.Value) info.Order_No = dr["Order_No"].ToString();
                if (dr["Item_Type"] != System.DBNull.Value) info.Item_Type = dr["Item_Type"].ToString();
                if (dr["Item_Category"] != System.DBNull.Value) info.Item_Category = dr["Item_Category"].ToString();
                if (dr["Item_Code"] != System.DBNull.Value) info.Item_Code = dr["Item_Code"].ToString();
                if (dr["Item_Name"] != System.DBNull.Value) info.Item_Name = dr["Item_Name"].ToString();
                if (dr["Unit"] != System.DBNull.Value) info.Unit = dr["Unit"].ToString();
                if (dr["Price"] != System.DBNull.Value) info.Price = Convert.ToDecimal(dr["Price"]);
                if (dr["Quantity"] != System.DBNull.Value) info.Quantity = Convert.ToDecimal(dr["Quantity"]);
                if (dr["Amount"] != System.DBNull.Value) info.Amount = Convert.ToDecimal(dr["Amount"]);
                if (dr["Remark"] != System.DBNull.Value) info.Remark = dr["Remark"].ToString();
                if (dr["Waiter_Code"] != System.DBNull.Value) info.Waiter_Code = dr["Waiter_Code"].ToString();
                if (dr["Waiter_Name"] != System.DBNull.Value) info.Waiter_Name = dr["Waiter_Name"].ToString();
                if (dr["Zuofa"] != System.DBNull.Value) info.Zuofa = dr["Zuofa"].ToString();
                if (dr["Donate_Flag"] != System.DBNull.Value) info.Donate_Flag = dr["Donate_Flag"].ToString();
                if (dr["Is_BackProcess"] != System.DBNull.Value) info.Is_BackProcess = dr["Is_BackProcess"].ToString();
                if (dr["Biz_Status"] != System.DBNull.Value) info.Biz_Status = dr["Biz_Status"].ToString();
                // Post_Date goes through Convert.ToDateTime, which throws on text it cannot parse.
                // The caller's catch wraps that error.
                if (dr["Post_Date"] != System.DBNull.Value) info.Post_Date = Convert.ToDateTime(dr["Post_Date"]);

                lst.Add(info);
            }

            return lst;
        }

        /// <summary>
        /// 描述: 获取订单列表
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // The filter and order are forwarded unchanged; they must be valid SQL with
                // literals quoted by the caller.
                return orderObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.GetDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 分页获取数据列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize,
            string sqlFilter, string orderBy)
        {
            try
            {
                // Paging is done entirely in the data layer; currPage and pageSize are not checked
                // here.
                return orderObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.GetDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取数据列表条数
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Counts with the same free-form filter as GetDataList.
                return orderObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.GetDataListCnt(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取列表
        /// </summary>
        /// <param name="sqlCondition"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<OrderInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Runs the same query as GetDataList, then maps each row; the list order follows
                // orderBy.
                DataTable dtb = orderObj.GetDataList(sqlCondition, orderBy);
                List<OrderInfo> lst = ConvertDataTableToEntityList(dtb);
                return lst;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.GetList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 分页获取数据列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<OrderInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Only the requested page is fetched and converted.
                DataTable dtb = orderObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<OrderInfo> lst = ConvertDataTableToEntityList(dtb);
                return lst;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.GetList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 将 DataTable 对象转化为 List<OrderInfo>
        /// </summary>
        /// <param name="dtb"></param>
        /// <returns></returns>
        private List<OrderInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<OrderInfo> lst = new List<OrderInfo>();
            OrderInfo info = null;
            // One new OrderInfo is made per row, in table order; an empty table gives an empty
            // list.
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                info = new OrderInfo();

                DataRow dr = dtb.Rows[i];

                // DBNull columns are skipped. OrderItems is never filled here, so list entries
                // carry header fields only, unlike GetEntity with loadOrderItems set.
                if (dr["Order_No"] != System.DBNull.Value) info.Order_No = Convert.ToString(dr["Order_No"]);
                if (dr["Shop_Code"] != System.DBNull.Value) info.Shop_Code = Convert.ToString(dr["Shop_Code"]);
                if (dr["Shop_Name"] != System.DBNull.Value) info.Shop_Name = Convert.ToString(dr["Shop_Name"]);
                if (dr["Order_Type"] != System.DBNull.Value) info.Order_Type = Convert.ToString(dr["Order_Type"]);
                if (dr["Table_No"] != System.DBNull.Value) info.Table_No = Convert.ToString(dr["Table_No"]);
                if (dr["Sub_Table_Nos"] != System.DBNull.Value) info.Sub_Table_Nos = Convert.ToString(dr["Sub_Table_Nos"]);
                if (dr["CardNo"] != System.DBNull.Value) info.CardNo = Convert.ToString(dr["CardNo"]);
                if (dr["MemberID"] != System.DBNull.Value) info.MemberID = Convert.ToString(dr["MemberID"]);
                if (dr["Customer_Name"] != System.DBNull.Value) info.Customer_Name = Convert.ToString(dr["Customer_Name"]);
                if (dr["Customer_Sex"] != System.DBNull.Value) info.Customer_Sex = Convert.ToString(dr["Customer_Sex"]);
                if (dr["MobileNo"] != System.DBNull.Value) info.MobileNo = Convert.ToString(dr["MobileNo"]);
                if (dr["Address"] != System.DBNull.Value) info.Address = Convert.ToString(dr["Address"]);
                if (dr["Customer_Type"] != System.DBNull.Value) info.Customer_Type = Convert.ToString(dr["Customer_Type"]);
                // The quantity, amount and date columns go through Convert, so a non-numeric or
                // unparseable value throws and ends up in the GetList catch.
                if (dr["Customer_Quantity"] != System.DBNull.Value) info.Customer_Quantity = Convert.ToInt32(dr["Customer_Quantity"]);
                if (dr["Order_Costs"] != System.DBNull.Value) info.Order_Costs = Convert.ToDecimal(dr["Order_Costs"]);
                if (dr["Appointment_DateTime"] != System.DBNull.Value) info.Appointment_DateTime = Convert.ToDateTime(dr["Appointment_DateTime"]);
                if (dr["Order_Date"] != System.DBNull.Value) info.Order_Date = Convert.ToDateTime(dr["Order_Date"]);
                if (dr["OrderMan_Code"] != System.DBNull.Value) info.OrderMan_Code = Convert.ToString(dr["OrderMan_Code"]);
                if (dr["OrderMan_Name"] != System.DBNull.Value) info.OrderMan_Name = Convert.ToString(dr["OrderMan_Name"]);
                if (dr["OrderMan_Type"] != System.DBNull.Value) info.OrderMan_Type = Convert.ToString(dr["OrderMan_Type"]);
                if (dr["Zuofa"] != System.DBNull.Value) info.Zuofa = Convert.ToString(dr["Zuofa"]);
                if (dr["Waiter_Code"] != System.DBNull.Value) info.Waiter_Code = Convert.ToString(dr["Waiter_Code"]);
                if (dr["Waiter_Name"] != System.DBNull.Value) info.Waiter_Name = Convert.ToString(dr["Waiter_Name"]);
                if (dr["Remark"] != System.DBNull.Value) info.Remark = Convert.ToString(dr["Remark"]);
                if (dr["Order_Status"] != System.DBNull.Value) info.Order_Status = Convert.ToString(dr["Order_Status"]);
                if (dr["Order_Biz_Status"] != System.DBNull.Value) info.Order_Biz_Status = Convert.ToString(dr["Order_Biz_Status"]);

                lst.Add(info);

            }

            return lst;
        }


        /// <summary>
        /// 描述: 获取订单菜品列表
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetOrderItemDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // Returns the raw item table for any filter. This differs from the private
                // GetOrderItems, which always filters on one order number and returns model
                // objects.
                return orderItemObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Order.GetOrderItemDataList(...):" + err.Message);
            }
        }


    }
}
