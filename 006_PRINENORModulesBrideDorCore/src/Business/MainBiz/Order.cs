/*
 * Handles the business side of restaurant orders. Each operation first runs guards: the order's
 * state, whether its tables are free, whether any item is sold out, and the data version. Most
 * changes then run as one database transaction through TransactionWrapper, and all row-level reads
 * and writes go to two data-access objects held in fields. New orders go through public Add or
 * Add_Batchlly into the private Add, which writes the header, the items, the table locks and both
 * bill counters; later edits such as adding, removing or confirming items, cancelling and moving
 * or merging tables also write an OrderChange record or adjust table links. A failed guard returns
 * false with errorMsg set, while a data-layer failure throws, rolls the transaction back and comes
 * back out as a new Exception whose message starts with CODE_PATH and the method name. The
 * remaining members mostly pass straight through to the data layer with the same message wrapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz;

using PRINENOR.Modules.BrideDor.Core.Config;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.Core.Business.MainBiz
{
    /// <summary>
    /// 订单
    /// </summary>
    public class Order
    { 
        /// <summary>
        /// Prefix for the messages of the exceptions rethrown by the outer catch blocks. For
        /// example, a failure in Add reads "Core.Order." + "Order.Add(...):" + the inner message.
        /// </summary>
        const string CODE_PATH = "Core.Order.";

		/// <summary>
		/// Data-access object for order header rows, table locks and table links, counts and lists.
		/// It is created once in the constructor and reused by every method of this instance.
		/// </summary>
		private PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz.Order orderObj;
        /// <summary>
        /// Data-access object for the order item rows: inserting, deleting, releasing items and
        /// reading them back in GetOrderItems.
        /// </summary>
        private PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz.OrderItem orderItemObj;
                 
		#region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
		public Order()
		{
			// Both data-access objects are created here and never reassigned, so every call on one
			// Order instance goes through the same pair.
			orderObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz.Order();
            orderItemObj = new DataAccess.MainBiz.OrderItem();
		}

		#endregion

        #region Order

        /// <summary>
        /// Creates several orders in one transaction, so either all of them are written or none.
        /// orderNos returns their new numbers joined by commas, e.g. "A,B" for two orders. The
        /// guards run before the try, so exceptions from the table and sold-out lookups are not
        /// rewrapped with CODE_PATH here. An empty orderList passes the table loop and then throws
        /// ArgumentOutOfRangeException at orderList[0]. args is not read.
        /// </summary>
        public bool Add_Batchlly(List<OrderInfo> orderList,
            SystemConfig systemConfig,
            out string orderNos, out string errorMsg, 
            params object[] args)
        {
            #region 字段初始化

            // The out parameters are set first, so every early return leaves errorMsg as null or a
            // message and orderNos empty.
            errorMsg = null;
            orderNos = string.Empty;
            
            #endregion

            #region 1、实体合法性检查
            // Table guard, for dine-in orders only. The table must exist in the order's shop and
            // must not already be marked in use. The first order that fails stops the whole batch
            // before anything is written.
            foreach (OrderInfo entity in orderList)
            { 
                // Order_Type is held as text, so the enum is cast to int and formatted as decimal
                // text before comparing. The same pattern is used for the status checks throughout
                // the class.
                if (entity.Order_Type == ((int)Enums.Order.OrderType.Dianneixiaofei).ToString("d"))
                {
                    // The table is looked up by shop code plus table number, so the same number in
                    // another shop does not count.
                    TableInfo tableInfo = new Table().GetEntity(entity.Shop_Code, entity.Table_No);
                    // A null entity and one with an empty Table_No are both treated as a missing
                    // table.
                    if (tableInfo == null || string.IsNullOrEmpty(tableInfo.Table_No))
                    {
                        errorMsg = entity.Table_No + " 号台不存在！";
                        return false;
                    }

                    // A table already in use blocks the order, and the message names the table
                    // number the caller sent.
                    if (tableInfo.Table_Biz_Status == ((int)TableBizStatus.InUsing).ToString("d"))
                    {
                        errorMsg = entity.Table_No + " 号台已有顾客在使用！";
                        return false;
                    }
                }
            }

            #endregion

            #region 2、检查菜品是否估清
            // The sold-out check is built from orderList[0] alone: its Shop_Code and its
            // OrderItems. With no items on that order the query is skipped.
            if (orderList[0].OrderItems.Count > 0)
            {
                List<string> itemCodeList = new List<string>();
                foreach (OrderItemInfo orderItem in orderList[0].OrderItems)
                {
                    // Each code is escaped and wrapped in single quotes, so items C1 and C2
                    // produce 'C1','C2' for the IN clause.
                    itemCodeList.Add("'" + SqlEscape(orderItem.Item_Code) + "'");
                }
                string itemCodes = string.Join(",", itemCodeList.ToArray());
                // Example filter: Shop_Code='S1' AND Item_Code IN ('C1','C2'). Any returned row
                // means one of the requested items is on the shop's sold-out list.
                string sqlFilter = "Shop_Code='" + SqlEscape(orderList[0].Shop_Code) + "' AND Item_Code IN (" + itemCodes + ")";
                SellOutItem sellOutItemObj = new SellOutItem();
                DataTable dt = sellOutItemObj.GetDataList(sqlFilter, "RID ASC");
                if (dt != null && dt.Rows.Count > 0)
                {
                    string sellOutItemNames = "";
                    // Names are built up as ",Fish,Rice". The leading comma is stripped below, so
                    // the message shows "Fish,Rice".
                    foreach (DataRow dr in dt.Rows)
                    {
                        string itemName = dr["Item_Name"].ToString();
                        sellOutItemNames = sellOutItemNames + "," + itemName;
                    }
                    if (sellOutItemNames.StartsWith(","))
                    {
                        sellOutItemNames = sellOutItemNames.Remove(0, 1);
                    }

                    // One message lists every sold-out item at once, and nothing has been written
                    // yet.
                    errorMsg = "以下菜品已经估清：" + sellOutItemNames + "，暂停销售！";
                    return false;
                }
            }
            #endregion

            #region 3、添加该订单
            // This outer try only rewraps. The inner catch has already rolled back and rethrown,
            // and this block turns that into a new Exception carrying CODE_PATH and the original
            // message.
            try
            {
                // TransactionWrapper supplies the SqlTransaction passed to every data-layer call
                // below, so all orders of the batch share one transaction.
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        // BeginTrans must come before any use of transBiz.Transaction; the number
                        // creators below already read through it.
                        transBiz.BeginTrans();

                        // Computed once per batch from today's date. The same day key goes to the
                        // sequence number calls and to the private Add for every order in the
                        // batch.
                        string orderDateStr = OrderSequenceNoCreator.GetOrderDateStr(DateTime.Today);


                        // Numbers are taken inside the transaction, and the private Add advances
                        // both counters at its end. So each later order asks for its number after
                        // the previous order has moved the counters forward.
                        List<string> newOrderNoList = new List<string>();
                        foreach(OrderInfo entity in orderList)
                        {
                            //1、生成订单的新ID
                            entity.Order_No = BizTransactionBillNoCreator.GetNewBillNo(entity.Shop_Code, BizTransactionType.ORDER, systemConfig, transBiz.Transaction);

                            //2、生成本单的序习号
                            if (entity.Order_Type == ((int)Enums.Order.OrderType.Dianneixiaofei).ToString("d"))
                            {
                                // Only dine-in orders get a daily sequence number. Other types get
                                // an empty string.
                                entity.Order_SequenceNo = OrderSequenceNoCreator.GetNewBillNo(entity.Shop_Code, orderDateStr, systemConfig, transBiz.Transaction);
                            }
                            else
                            {
                                entity.Order_SequenceNo = "";
                            }

                            #region 汇总订单号
                            newOrderNoList.Add(entity.Order_No);//汇总订单号，以便返回给应用程序
                            #endregion

                            // The private Add either returns true or throws, so failures normally
                            // reach the catch below rather than this branch.
                            if (Add(entity, orderDateStr, transBiz.Transaction) == false)
                            {
                                transBiz.Rollback();
                                return false;
                            }
                        }

                        #region 汇总订单号+输出
                        // Joined only after every order succeeded. On any failure the out value
                        // stays empty.
                        orderNos = string.Join(",", newOrderNoList.ToArray());//汇总订单号，以便返回给应用程序
                        #endregion

                        // Complete commits the transaction. Reaching it means every order, with
                        // its items, table locks and counter updates, was written together.
                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        // Rollback undoes every order already written in this batch before the
                        // exception is rethrown.
                        transBiz.Rollback();

                        throw;
                    }
                }

            }
            catch (Exception ex)
            {
                // Only ex.Message is carried over. The original exception is not attached as an
                // inner exception, so its type and stack trace are lost.
                throw new Exception(CODE_PATH + "Order.Add_Batchlly(...):" + ex.Message);
            }
            #endregion
        }

       /// <summary>
        /// 添加订单
        /// </summary>
        /// <param name="entity">所要添加的实体</param>
        /// <returns>成功返回True，失败返回False</returns>
		public bool Add(OrderInfo entity,
            SystemConfig systemConfig,
            out string orderNo, out string errorMsg, 
            params object[] args)
        {            
            #region 字段初始化

            // Single-order form of Add_Batchlly, with an extra trial-licence limit. orderNo
            // returns the new Order_No, and systemConfig is passed through to both number
            // creators. args is not read. The guards run before the try, so exceptions they raise
            // are not rewrapped here.
            errorMsg = null;
            orderNo = string.Empty;
            
            #endregion

            #region 0、试用版检查
            // Trial-licence guard. When SoftLicenseType is "1", the shop's existing orders are
            // counted (with type "3" passed to the data layer), and creation is refused once the
            // count passes cntLimit.
            if (SystemInfo.SoftInfo.SoftLicenseType == "1")//试用版
            {
                int cntLimit = 1000;
                int haveOrderCount = this.GetDataListCnt("Shop_Code='" + SqlEscape(entity.Shop_Code) +
                    "'", "3");

                // Strictly greater. With exactly 1000 orders counted, one more is still accepted;
                // at 1001 the call returns false.
                if (haveOrderCount > cntLimit)
                {
                    errorMsg = "体验版系统最多只能创建" + cntLimit + "个订单，请购买正式版！QQ：100000001  网址：http://www.vendor.example/index.html";
                    return false;
                }
            }
            #endregion

            #region 1、实体合法性检查
            // Same table guard as in Add_Batchlly, applied to this one order. Non-dine-in orders
            // skip it.
            if (entity.Order_Type == ((int)Enums.Order.OrderType.Dianneixiaofei).ToString("d"))
            {
                TableInfo tableInfo = new Table().GetEntity(entity.Shop_Code,entity.Table_No);
                if (tableInfo == null || string.IsNullOrEmpty(tableInfo.Table_No))
                {
                    errorMsg = entity.Table_No + " 号台不存在！";
                    return false;
                }

                if (tableInfo.Table_Biz_Status == ((int)TableBizStatus.InUsing).ToString("d"))
                {
                    errorMsg = entity.Table_No + " 号台已有顾客在使用！";
                    return false;
                }
            }
            #endregion

            #region 2、检查菜品是否估清
            // Sold-out guard over this order's own items and shop. An order with no items skips
            // the query.
            if (entity.OrderItems.Count > 0)
            {
                List<string> itemCodeList = new List<string>();
                foreach (OrderItemInfo orderItem in entity.OrderItems)
                {
                    itemCodeList.Add("'" + SqlEscape(orderItem.Item_Code) + "'");
                }
                string itemCodes = string.Join(",", itemCodeList.ToArray());
                string sqlFilter =  "Shop_Code='" + SqlEscape(entity.Shop_Code) + "' AND Item_Code IN (" + itemCodes + ")";
                SellOutItem sellOutItemObj = new SellOutItem();
                // Rows are ordered by RID, so the names in the message keep the sold-out list's
                // own order.
                DataTable dt = sellOutItemObj.GetDataList(sqlFilter, "RID ASC");
                if (dt != null && dt.Rows.Count > 0)
                {
                    string sellOutItemNames = "";
                    foreach (DataRow dr in dt.Rows)
                    {
                        string itemName = dr["Item_Name"].ToString();
                        sellOutItemNames = sellOutItemNames + "," + itemName;
                    }
                    if (sellOutItemNames.StartsWith(","))
                    {
                        sellOutItemNames = sellOutItemNames.Remove(0, 1);
                    }

                    errorMsg = "以下菜品已经估清：" + sellOutItemNames + "，暂停销售！";
                    return false;
                }
            }
            #endregion

            #region 3、添加该订单
            try
            {
                // All writes below share one transaction. Any exception rolls back the header, the
                // items, the table locks and the counter updates together.
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        // Daily key for the order sequence counter, taken from DateTime.Today when
                        // the order is created.
                        string orderDateStr = OrderSequenceNoCreator.GetOrderDateStr(DateTime.Today);

                        //1、生成订单的新ID
                        entity.Order_No = BizTransactionBillNoCreator.GetNewBillNo(entity.Shop_Code, BizTransactionType.ORDER, systemConfig, transBiz.Transaction);

                        //2、生成本单的序习号
                        if (entity.Order_Type == ((int)Enums.Order.OrderType.Dianneixiaofei).ToString("d"))
                        {
                            // The daily number is taken here. The counter itself is advanced by
                            // step 4 of the private Add on the same transaction.
                            entity.Order_SequenceNo = OrderSequenceNoCreator.GetNewBillNo(entity.Shop_Code, orderDateStr, systemConfig, transBiz.Transaction);
                        }
                        else
                        {
                            // 非店内就餐单不取序号，但第4步仍要更新当天的序号行：没有时先建好
                            OrderSequenceNoCreator.GetNewBillNo(entity.Shop_Code, orderDateStr, systemConfig, transBiz.Transaction);
                            entity.Order_SequenceNo = "";
                        }

                        #region 汇总订单号
                        // orderNo is set before the insert. If the insert then throws, the caller
                        // gets an exception and never sees this value.
                        orderNo = entity.Order_No;//汇总订单号，以便返回给应用程序
                        #endregion

                        // Success commits the transaction. The private Add's failures throw and
                        // arrive in the catch below rather than in the else branch.
                        if (Add(entity, orderDateStr, transBiz.Transaction) == true)
                        {
                            transBiz.Complete();
                            return true;
                        }
                        else
                        {
                            transBiz.Rollback();
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        // Rolls back before the rethrow, so a half-written order never stays in
                        // the database.
                        transBiz.Rollback();

                        throw;
                    }
                }                
                
            }
            catch (Exception ex)
            {
                // Rewrapped with CODE_PATH. The guard failures above return false instead of
                // throwing.
                throw new Exception(CODE_PATH + "Order.Add(...):" + ex.Message);
            }
            #endregion
        }


        /// <summary>
        /// Writes one order inside the caller's transaction: the header, the item rows with their
        /// kitchen-print flags, table locks and links for dine-in orders, and finally both the bill
        /// counter and the daily counter for dateStr. Every failed step throws instead of returning
        /// false, so the method only ever returns true and the caller's catch rolls everything
        /// back. Callers must set Order_No, Order_SequenceNo and Shop_Code before calling.
        /// </summary>
        private bool Add(OrderInfo entity,
            string dateStr,
            SqlTransaction trans)
        {
            #region 1、添加菜单主记录
            // The header is inserted before the items, table locks and counters. A false result
            // throws and aborts the whole order.
            if (orderObj.Insert(entity, trans) == false)
            {
                throw new Exception("添加菜单主记录失败！");
            }
            #endregion

            #region 2、写入菜单明细记录

            #region 2.1、查询菜品的厨打标志

            // All item codes go into one IN filter, so the kitchen-print flags for every item come
            // back in a single query on the same transaction.
            List<string> itemCodeList = new List<string>();
            foreach (OrderItemInfo orderItem in entity.OrderItems)
            {
                itemCodeList.Add("'" + SqlEscape(orderItem.Item_Code) + "'");
            }
            string itemCodes = string.Join(",", itemCodeList.ToArray());
            string sqlFilter = "Item_Code IN (" + itemCodes + ")";
            // This filter has no Shop_Code, so flags are looked up by item code alone.
            DataTable newChargeItemsDt = new ChargeItemDict().GetDataListForOrderPost(sqlFilter, "RID ASC", trans);
            #endregion
            foreach (OrderItemInfo orderItem in entity.OrderItems)
            {
                // First-order items take the order's own Order_Date as Post_Date. Items added
                // later get DateTime.Now instead (see AppendItems and Update), which keeps
                // first-order items apart from additions.
                orderItem.Post_Date = entity.Order_Date;

                #region 设置厨打标志
                // Order_No and Biz_Status are overwritten here, so whatever the caller set on them
                // is ignored. Every new item starts as Processing.
                orderItem.Order_No = entity.Order_No;
                orderItem.Biz_Status = ((int)(OrderItemBizStatus.Processing)).ToString("d");

                // DataTable.Select string literals also escape a single quote by doubling it, so
                // SqlEscape serves this in-memory filter too. For example, code a'b becomes
                // Item_Code='a''b'.
                DataRow[] rows = newChargeItemsDt.Select("Item_Code='" + SqlEscape(orderItem.Item_Code) + "'");
                if (rows != null && rows.Length > 0)
                {
                    // Only the first matching row is used. If the code is missing from the
                    // dictionary, the Is_BackProcess value the caller set is kept.
                    orderItem.Is_BackProcess = rows[0]["Is_BackProcess"].ToString();
                }

                #endregion

                // Any failed item insert throws, so a partial item list is never committed.
                if (orderItemObj.Insert(orderItem, trans) == false)
                {
                    throw new Exception("添加菜单明细记录失败！");
                }
            }

            #endregion


            #region 3、锁定餐台、关联餐台（如果所下的订单是店内就餐则需要）
            // Tables are touched only for dine-in orders. Other order types leave table state
            // unchanged.
            if (entity.Order_Type == ((int)Enums.Order.OrderType.Dianneixiaofei).ToString("d"))
            {
                // The main table is locked with this Order_No first. Then the sub-tables are
                // locked, and each is linked back to the main table.
                if (orderObj.LockTable(entity.Shop_Code,entity.Table_No, entity.Order_No, trans) == false)
                {
                    throw new Exception("锁定主餐台失败！");
                }

                if (string.IsNullOrEmpty(entity.Sub_Table_Nos) == false)
                {
                    // Sub_Table_Nos is a comma-separated list and is not trimmed. "A2,A3" gives A2
                    // and A3, while "A2, A3" gives a second entry with a leading space.
                    string[] subTableNos = entity.Sub_Table_Nos.Split(",".ToCharArray());
                    foreach (string subTableNo in subTableNos)
                    {
                        if (orderObj.LockTable(entity.Shop_Code, subTableNo, entity.Order_No, trans) == false)
                        {
                            throw new Exception("锁定子餐台失败！");
                        }
                    }

                    // Every sub-table is locked before any link to the main table is written. Both
                    // loops use the same split list.
                    string masterTableNo = entity.Table_No;
                    foreach (string subTableNo in subTableNos)
                    {
                        if (orderObj.BuildTableRelationShip(entity.Shop_Code, subTableNo, masterTableNo, trans) == false)
                        {
                            throw new Exception("关联餐台失败！");
                        }
                    }
                }
            }
            #endregion

            #region 4、更新当前票据号
            // These counter updates run on the caller's transaction, so a rollback also undoes
            // them. The daily counter is updated for every order type, so the row for dateStr must
            // exist by now; Add ensures this through GetNewBillNo even for non-dine-in orders.
            if (BizTransactionBillNoCreator.UpdateSequenceNo(
                entity.Shop_Code,
                BizTransactionType.ORDER, trans) == false)
            {
                throw new Exception("更新单据序号失败！");
            }

            if (OrderSequenceNoCreator.UpdateSequenceNo(entity.Shop_Code,
                dateStr, trans) == false)
            {
                throw new Exception("更新单据序号失败！");
            }
            #endregion

            return true;
        }


        /// <summary>
        /// 撤销订单（尚未结账的订单）
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool CXBill(string orderNo,
            string operatorCode,
            string operatorName,
            string operatorType,
            string shopCode,
            string reason,
            SystemConfig systemConfig, 
            out string errorMsg,
            params object[] args)

        {
            // Cancels an order that has not been checked out. The loaded order, with its items, is
            // copied into the canceled store with the cancel details, deleted from the active
            // orders, its tables are released and unlinked, and its change and reminder records
            // are deleted, all in one transaction. Guards return false for a missing, finished,
            // already cancelled or other-shop order. systemConfig and args are not read.
            errorMsg = null;

            #region 基本检查
            try
            {

                // Loaded with its items. Because this call sits inside the try, its failures are
                // also rewrapped with CODE_PATH.
                OrderInfo order = this.GetEntity(orderNo, true);

                #region 0、基本检查
                if (order == null || string.IsNullOrEmpty(order.Order_No))
                {
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }

                // Finished and Canceled are terminal states. Any other status can be cancelled.
                if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Finished).ToString("d"))
                {
                    errorMsg = "该单已经完成，无法撤销！";
                    return false;
                }

                if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Canceled).ToString("d"))
                {
                    errorMsg = "该单已经撤销过，不能再次撤销！";
                    return false;
                }
                #endregion

                // The caller's shop must equal the order's own Shop_Code. This check comes after
                // the status checks, so a finished order from another shop reports the status
                // message first.
                if (shopCode != order.Shop_Code)
                {
                    errorMsg = "不能跨店撤单！";
                    return false;
                }
                #endregion

                #region 撤销订单

                // Every write from here on shares one transaction, so copying, deleting, releasing
                // tables and clearing records succeed or fail together.
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();


                        // The cancel fields are set on the loaded entity before it is copied, so
                        // the copied record carries status Canceled, the operator and the reason.
                        // Cx_Date is taken from the local clock.
                        order.Order_Biz_Status = ((int)(OrderBizStatus.Canceled)).ToString("d");//订单状态
                        order.Cx_Date = DateTime.Now;
                        order.Cx_Operator_Code = operatorCode;
                        order.Cx_Operator_Name = operatorName;
                        order.Cx_Operator_Type = operatorType;
                        order.Cx_Reason = reason;

                        // The copy is written first and the delete follows, both on the same
                        // transaction. If either step fails, the order stays in the active store
                        // unchanged.
                        if (orderObj.Insert_Canceled(order, transBiz.Transaction) == false)
                        {
                            throw new Exception("插入订单信息到表va_Orders_Canceled中失败！");
                        }

                        //2、删除老菜单
                        if (orderObj.Delete(order.Order_No, transBiz.Transaction) == false)
                        {
                            throw new Exception("从表va_Orders中删除订单失败！");
                        }

                        //3、释放餐台（仅当订单为店内就餐）
                        if (order.Order_Type == ((int)OrderType.Dianneixiaofei).ToString())
                        {
                            //3.1、释放主餐台
                            if (orderObj.ReleaseTable(order.Shop_Code, order.Table_No, transBiz.Transaction) == false)
                            {
                                // The main table is released first. Then each sub-table is
                                // released and its link to the main table is dropped.
                                throw new Exception("释放主餐台失败！");
                            }

                            //3.2、释放子餐台
                            if (string.IsNullOrEmpty(order.Sub_Table_Nos) == false)
                            {
                                // Same unchecked comma split as in the private Add, so the table
                                // numbers released here match those that were locked.
                                string[] subTableNos = order.Sub_Table_Nos.Split(",".ToCharArray());
                                foreach (string subTableNo in subTableNos)
                                {
                                    if (orderObj.ReleaseTable(order.Shop_Code, subTableNo, transBiz.Transaction) == false)
                                    {
                                        throw new Exception("释放子餐台失败！");
                                    }
                                }

                                foreach (string subTableNo in subTableNos)
                                {
                                    if (orderObj.DropTableRelationShip(order.Shop_Code, subTableNo, transBiz.Transaction) == false)
                                    {
                                        throw new Exception("撤销餐台关联失败！");
                                    }
                                }
                            }
                        }

                        #region 4、删除菜单变更记录
                        List<OrderChangeItemInfo> changeItems = new List<OrderChangeItemInfo>();
                        foreach (OrderItemInfo orderItem in order.OrderItems)
                        {
                            OrderChangeItemInfo changeItem = new OrderChangeItemInfo();
                            changeItem.Order_No = orderItem.Order_No;
                            changeItem.Change_Desc = "减";
                            changeItem.Item_Type = orderItem.Item_Type;
                            changeItem.Item_Category = orderItem.Item_Category;
                            changeItem.Item_Code = orderItem.Item_Code;
                            changeItem.Item_Name = orderItem.Item_Name;
                            changeItem.Unit = orderItem.Unit;
                            changeItem.Price = orderItem.Price;
                            changeItem.Quantity = orderItem.Quantity;
                            changeItem.Amount = orderItem.Amount;
                            changeItem.Remark = orderItem.Remark;
                            changeItem.Waiter_Code = orderItem.Waiter_Code;
                            changeItem.Waiter_Name = orderItem.Waiter_Name;
                            changeItem.Zuofa = orderItem.Zuofa;
                            changeItem.Donate_Flag = orderItem.Donate_Flag;
                            changeItem.Is_BackProcess = orderItem.Is_BackProcess;

                            changeItems.Add(changeItem);
                        }

                        // All change records of the order are deleted by Order_No inside the same
                        // transaction.
                        if (new OrderChange().DeleteByOrderNo(order.Order_No, transBiz.Transaction) == false)
                        {
                            throw new Exception("删除菜单变更记录失败！");
                        }
                        #endregion

                        #region 5、删除催单信息
                        // Reminder messages for the order are deleted last, still inside the
                        // transaction, before the commit.
                        if (new OrderRemindMsg().DeleteByOrderNo(orderNo, transBiz.Transaction) == false)
                        {
                            throw new Exception("删除催单信息失败！");
                        }
                        #endregion

                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }

                }

                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CXBill(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 确认订单签写菜单时使用
        /// </summary>
        /// <returns></returns>
        public bool CheckOrder(string orderNo,
            DateTime checkDate,
            string checkOperatorCode,
            string checkOperatorName,
            out string errorMsg,
            params object[] args)

        {
            // Confirms an order. After the existence, finished and cancelled guards, it hands off
            // to the data layer's CheckOrder, which is called without a transaction here. Items
            // are not loaded because only the header status is read. args is not read.
            errorMsg = null;

            #region 基本检查
            try
            {
                OrderInfo entity = this.GetEntity(orderNo, false);
                #region 0、基本检查
                // A null entity and an entity with an empty Order_No both mean the order is gone.
                if (entity == null || string.IsNullOrEmpty(entity.Order_No))
                {
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }

                if (entity.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Finished).ToString("d"))
                {
                    errorMsg = "该单已经结账，不能再确认！";
                    return false;
                }

                if (entity.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Canceled).ToString("d"))
                {
                    errorMsg = "该单已经撤销，不能再确认！";
                    return false;
                }
                #endregion
                // The data-layer result is returned as is. errorMsg stays null when that result is
                // false.
                return orderObj.CheckOrder(orderNo, checkDate, checkOperatorCode, checkOperatorName);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CheckOrder(...):" + ex.Message);
            }
            #endregion
        }

        /// <summary>
        /// 确认加菜
        /// </summary>
        /// <returns></returns>
        public bool CheckOrderChanges(string orderNo,
            int changeID,
            DateTime checkDate,
            string checkOperatorCode,
            string checkOperatorName,
            out string errorMsg,
            params object[] args)

        {
            // Confirms a pending add-items request. Each change item is copied into a new order
            // item with status Processing and Post_Date now, and then the order totals, status,
            // data version and the request's own status are updated, all in one transaction. This
            // is the step that turns a request recorded by AppendItemsByCustomerSelf into real
            // order items. args is not read.
            errorMsg = null;

            try
            {
                #region 各项检查

                // Only the header is needed here; the new rows come from the change request, not
                // from the existing items.
                OrderInfo order = this.GetEntity(orderNo, false);

                #region 0、基本检查
                if (order == null || string.IsNullOrEmpty(order.Order_No))
                {
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }

                // A NewOrder must first be confirmed through CheckOrder before any addition to it
                // can be confirmed.
                if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.NewOrder).ToString("d"))
                {
                    errorMsg = "您的菜单尚未确认，暂时不能加菜！";
                    return false;
                }

                if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Finished).ToString("d"))
                {
                    errorMsg = "该单已经结账，不能再确认！";
                    return false;
                }

                if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Canceled).ToString("d"))
                {
                    errorMsg = "该单已经撤销，不能再确认！";
                    return false;
                }
                #endregion

                #region 1、检查是否可以加菜
                OrderChange orderChangeBiz = new OrderChange();

                // Loaded with its items (true), because those items become the new order rows.
                OrderChangeInfo orderChange = orderChangeBiz.GetEntity(
                    changeID, true);

                // RID 0 is treated as not found, like an empty Order_No for orders.
                if (orderChange == null || orderChange.RID == 0)
                {
                    errorMsg = "加菜申请不存在或已经删除！";
                    return false;
                }

                // Only a request that is neither Checked nor Canceled gets through, so the same
                // request cannot add its items twice.
                if (orderChange.Biz_Status == ((int)Enums.Order.OrderChangeBizStatus.Checked).ToString("d"))
                {
                    errorMsg = "加菜申请已确认过，不能重复确认！";
                    return false;
                }

                if (orderChange.Biz_Status == ((int)Enums.Order.OrderChangeBizStatus.Canceled).ToString("d"))
                {
                    errorMsg = "加菜申请已取消！";
                    return false;
                }
                #endregion

                #endregion

                // Everything after the guards runs in one transaction, so the items, totals,
                // status, version and request status change together.
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        #region 2、添加菜单明细记录
                        foreach (OrderChangeItemInfo changeItem in orderChange.ChangeItems)
                        {
                            #region 2.1、添加菜单明细记录
                            // Each field is copied from the change item. Order_No also comes from
                            // the change item rather than from the orderNo argument.
                            OrderItemInfo orderItem = new OrderItemInfo();
                            orderItem.Order_No = changeItem.Order_No;
                            orderItem.Item_Type = changeItem.Item_Type;
                            orderItem.Item_Category = changeItem.Item_Category;
                            orderItem.Item_Code = changeItem.Item_Code;
                            orderItem.Item_Name = changeItem.Item_Name;
                            orderItem.Unit = changeItem.Unit;
                            orderItem.Price = changeItem.Price;
                            orderItem.Quantity = changeItem.Quantity;
                            orderItem.Amount = changeItem.Amount;
                            orderItem.Remark = changeItem.Remark;
                            orderItem.Waiter_Code = changeItem.Waiter_Code;
                            orderItem.Waiter_Name = changeItem.Waiter_Name;
                            orderItem.Zuofa = changeItem.Zuofa;
                            orderItem.Donate_Flag = changeItem.Donate_Flag;
                            orderItem.Is_BackProcess = changeItem.Is_BackProcess;

                            orderItem.Biz_Status = ((int)(OrderItemBizStatus.Processing)).ToString("d");
                            // Post_Date is the confirmation time, not the time the request was
                            // made.
                            orderItem.Post_Date = DateTime.Now;

                            // A failed insert throws, which rolls back every row added so far for
                            // this request.
                            if (orderItemObj.Insert(orderItem, transBiz.Transaction) == false)
                            {
                                throw new Exception("添加菜单明细记录失败！");
                            }
                            #endregion
                        }
                        #endregion

                        #region 3、更新订单汇总信息
                        // Called after all new rows are inserted, on the same transaction.
                        if (orderObj.UpdateOrderCosts(orderNo, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新订单总金额失败！");
                        }
                        #endregion

                        #region 4、更新订单状态
                        // Prepared and Released orders go back to Processing because they now hold
                        // new Processing items. NewOrder was rejected above, and Processing needs
                        // no change.
                        if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Prepared).ToString("d")
                            || order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Released).ToString("d"))
                        {
                            UpdateBizStatus(orderNo, ((int)OrderBizStatus.Processing).ToString("d"), transBiz.Transaction);
                        }
                        #endregion

                        #region 5、更新数据版本号
                        // Bumping the version makes AppendItems, DeleteItems and Update refuse
                        // callers still holding the old Data_Version_Num.
                        if (orderObj.UpdateDataVersionNum(orderNo, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新数据版本号失败！");
                        }
                        #endregion

                        #region 6、更新加菜申请状态
                        // Marked Checked with the operator and the current time, on the same
                        // transaction, so the request changes status only together with the item
                        // inserts.
                        if (orderChangeBiz.CheckOrderChanges(changeID, DateTime.Now,checkOperatorCode, checkOperatorName, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新加菜申请状态失败！");
                        }
                        #endregion

                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        // On any failure nothing of the confirmation remains, and the request
                        // stays pending.
                        transBiz.Rollback();

                        throw;
                    }

                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CheckOrderChanges(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 取消加菜
        /// </summary>
        /// <returns></returns>
        public bool CancelOrderChanges(string orderNo,
            int changeID,
            out string errorMsg,
            params object[] args)

        {
            // Cancels a pending add-items request of this order. No order items change; only the
            // request's status is updated, inside a transaction. The request must belong to
            // orderNo and be neither Checked nor Canceled. A confirmed request is refused, and the
            // message sends the customer to staff. args is not read.
            errorMsg = null;
            
            try
            {
                #region 各项检查

                OrderInfo order = this.GetEntity(orderNo, false);

                #region 0、基本检查
                if (order == null || string.IsNullOrEmpty(order.Order_No))
                {
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }

                // Finished and cancelled orders cannot have their requests changed.
                if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Finished).ToString("d"))
                {
                    errorMsg = "该单已经结账，不能再执行该操作！";
                    return false;
                }

                if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Canceled).ToString("d"))
                {
                    errorMsg = "该单已经撤销，不能再执行该操作！";
                    return false;
                }
                #endregion

                #region 1、检查是否可以加菜
                OrderChange orderChangeBiz = new OrderChange();

                OrderChangeInfo orderChange = orderChangeBiz.GetEntity(
                    changeID, true);

                // A request that belongs to a different order is reported as missing, so one
                // order's number cannot cancel another order's request.
                if (orderChange == null || orderChange.RID == 0 || orderChange.Order_No != order.Order_No)
                {
                    errorMsg = "加菜申请不存在或已经删除！";
                    return false;
                }

                if (orderChange.Biz_Status == ((int)Enums.Order.OrderChangeBizStatus.Checked).ToString("d"))
                {
                    errorMsg = "加菜申请已确认，不能再执行该操作，如需取消加菜，请联系服务员！";
                    return false;
                }

                if (orderChange.Biz_Status == ((int)Enums.Order.OrderChangeBizStatus.Canceled).ToString("d"))
                {
                    errorMsg = "加菜申请已取消过，不能重复取消！";
                    return false;
                }
                #endregion

                #endregion

                // Only the request's status is written, but still inside a transaction so the
                // status update commits or rolls back as a unit.
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        #region 2、更新加菜申请状态
                        if (orderChangeBiz.CancelOrderChanges(changeID, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新加菜申请状态失败！");
                        }
                        #endregion

                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }

                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CancelOrderChanges(...):" + ex.Message);
            }
        }




       public bool DeleteOrderChangeItem(int changeID,
           int changeItemID,
            out string errorMsg, params object[] args)
       {
            // Removes one item from a pending request, and deletes the whole request once no items
            // remain. It runs without a transaction and does not look at the order's status. Once
            // the guards pass it returns true; errorMsg receives the message from
            // DeleteChargeItem, or from Delete when that also runs.
            errorMsg = null;

            try
            {
                #region 基本检查
                OrderChange orderChangeBiz = new OrderChange();
                OrderChangeInfo orderChange = orderChangeBiz.GetEntity(
                    changeID, true);
                // The request's status is read straight from the loaded entity; only Canceled and
                // Checked requests are refused.
                if (orderChange.Biz_Status == ((int)Enums.Order.OrderChangeBizStatus.Canceled).ToString("d"))
                {
                    errorMsg = "加菜申请已取消，不能再执行该操作！";
                    return false;
                }

                if (orderChange.Biz_Status == ((int)Enums.Order.OrderChangeBizStatus.Checked).ToString("d"))
                {
                    errorMsg = "加菜申请已确认过，不能再执行该操作！";
                    return false;
                }
                #endregion

                // The item is removed by its own ID. changeID is only used to load the request
                // before and after.
                orderChangeBiz.DeleteChargeItem(changeItemID, out errorMsg);

                // The request is reloaded after the delete so the item count reflects the removal.
                // When it reaches zero, the empty request itself is deleted.
                if (orderChangeBiz.GetEntity(changeID, true).ChangeItems.Count == 0)
                {
                    orderChangeBiz.Delete(changeID, out errorMsg);
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.DeleteOrderChangeItem(...):" + ex.Message);
            }
       }

        /// <summary>
        /// 厅间加菜
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool AppendItems(string orderNo,
            string operatorCode,
            string operatorName,
            int dataVersionNum,
            string deviceType,
            List<OrderItemInfo> addItems,
            out string errorMsg, params object[] args)
        {
            #region 基本检查
            // Staff-side addition of items. After guards on status and Data_Version_Num and a
            // sold-out check, the new items are inserted directly, the totals recomputed, a change
            // record written already Checked, the status moved back to Processing if needed and
            // the version bumped, all in one transaction. Unlike AppendItemsByCustomerSelf, no
            // later confirmation is needed. args is not read.
            errorMsg = null;

            // Loaded outside the try, so its failures carry GetEntity's own prefix rather than
            // this method's.
            OrderInfo order = this.GetEntity(orderNo, false);

            #region 0、基本检查
            if (order == null || string.IsNullOrEmpty(order.Order_No))
            {
                errorMsg = "该记录不存在或已经删除！";
                return false;
            }

            if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Finished).ToString("d"))
            {
                errorMsg = "该单已经结账，无法再加菜！";
                return false;
            }

            if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                errorMsg = "该单已经撤销，不能再加菜！";
                return false;
            }

            // Optimistic check: the caller sends the version it last read. Any edit that ran
            // UpdateDataVersionNum since then makes the two differ, e.g. the caller holds 4 while
            // the stored order is at 5, and the call is refused.
            if (order.Data_Version_Num != dataVersionNum)
            {
                errorMsg = "该单子已在其它终端被编辑过，您所看到的菜单信息已不是最新的！";
                return false;
            }
            #endregion

            #region 检查菜品是否估清
            List<string> addedItemCodeList = new List<string>();
            #region 2.1、增加项目
            // The sold-out query is skipped for a null or empty list.
            if (addItems != null && addItems.Count > 0)
            {
                foreach (OrderItemInfo orderItem in addItems)
                {
                    addedItemCodeList.Add("'" + SqlEscape(orderItem.Item_Code) + "'");
                }

                #region 检查新增加项目是否估清，只有存在增加项目时才需要进行此项检查
                if (addedItemCodeList.Count > 0)
                {
                    string addedItemCodes = string.Join(",", addedItemCodeList.ToArray());
                    string sellOutCheckSqlFilter =
                        "Shop_Code='" + SqlEscape(order.Shop_Code) + "' AND Item_Code IN (" + addedItemCodes + ")";

                    SellOutItem sellOutItemObj = new SellOutItem();
                    // Sold-out status is checked per shop: the filter combines the order's
                    // Shop_Code with the new item codes.
                    DataTable dt = sellOutItemObj.GetDataList(sellOutCheckSqlFilter, "RID ASC");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string sellOutItemNames = "";
                        foreach (DataRow dr in dt.Rows)
                        {
                            string itemName = dr["Item_Name"].ToString();
                            sellOutItemNames = sellOutItemNames + "," + itemName;
                        }
                        if (sellOutItemNames.StartsWith(","))
                        {
                            sellOutItemNames = sellOutItemNames.Remove(0, 1);
                        }

                        errorMsg = "以下菜品已经估清：" + sellOutItemNames + "，暂停销售！";
                        return false;
                    }
                }
                #endregion
            }
            #endregion
            #endregion

            #endregion

            #region 执行添加操作
            try
            {
                // From here on every write shares one transaction, so the inserts, totals, change
                // record, status and version move together.
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        //在增加时需记录新增加的项目
                        List<OrderChangeItemInfo> changedItems = new List<OrderChangeItemInfo>();


                        #region 将新增菜品插入到“va_Orders_Items”中，并在厨打打印机量上打印（如果需要厨打打印）

                        // The code list is rebuilt inside the transaction for the flag lookup,
                        // separate from the sold-out list above.
                        List<string> itemCodeList = new List<string>();
                        //注：新增菜品
                        foreach (OrderItemInfo orderItem in addItems)
                        {
                            itemCodeList.Add("'" + SqlEscape(orderItem.Item_Code) + "'");
                        }
                        string itemCodes = string.Join(",", itemCodeList.ToArray());
                        string sqlFilter = "Item_Code IN (" + itemCodes + ")";
                        // Kitchen-print flags for all new items come from one query on the
                        // transaction, the same way as in the private Add.
                        DataTable newChargeItemsDt = new ChargeItemDict().GetDataListForOrderPost(sqlFilter, "RID ASC", transBiz.Transaction);

                        foreach (OrderItemInfo orderItem in addItems)
                        {
                            // Post_Date is now, which marks these rows as additions rather than
                            // first-order items. Order_No is forced to this order whatever the
                            // caller sent.
                            orderItem.Post_Date = DateTime.Now;
                            orderItem.Order_No = order.Order_No;

                            #region 设置厨打标志
                            orderItem.Biz_Status = ((int)(OrderItemBizStatus.Processing)).ToString("d");

                            DataRow[] rows = newChargeItemsDt.Select("Item_Code='" + SqlEscape(orderItem.Item_Code) + "'");
                            if (rows != null && rows.Length > 0)
                            {
                                orderItem.Is_BackProcess = rows[0]["Is_BackProcess"].ToString();
                            }
                            #endregion

                            // A failed insert throws and rolls back every row added so far in this
                            // call.
                            if (orderItemObj.Insert(orderItem, transBiz.Transaction) == false)
                            {
                                throw new Exception("添加订单明细记录失败！");
                            }

                            #region 增加订单变更记录
                            // A "加" change item mirrors each inserted row, so the change record
                            // lists exactly what was added, including the Is_BackProcess value
                            // resolved above.
                            OrderChangeItemInfo changeItem = new OrderChangeItemInfo();
                            changeItem.Order_No = orderItem.Order_No;
                            changeItem.Change_Desc = "加";
                            changeItem.Item_Type = orderItem.Item_Type;
                            changeItem.Item_Category = orderItem.Item_Category;
                            changeItem.Item_Code = orderItem.Item_Code;
                            changeItem.Item_Name = orderItem.Item_Name;
                            changeItem.Unit = orderItem.Unit;
                            changeItem.Price = orderItem.Price;
                            changeItem.Quantity = orderItem.Quantity;
                            changeItem.Amount = orderItem.Amount;
                            changeItem.Remark = orderItem.Remark;
                            changeItem.Waiter_Code = orderItem.Waiter_Code;
                            changeItem.Waiter_Name = orderItem.Waiter_Name;
                            changeItem.Zuofa = orderItem.Zuofa;
                            changeItem.Donate_Flag = orderItem.Donate_Flag;
                            changeItem.Is_BackProcess = orderItem.Is_BackProcess;

                            changedItems.Add(changeItem);

                            #endregion
                        }
                        #endregion

                        #region 基本项目
                        // Totals are refreshed after all inserts and before the change record is
                        // written.
                        if (orderObj.UpdateOrderCosts(orderNo, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新订单总金额失败！");
                        }

                        #endregion

                        #region 5、增加加菜申请记录
                        // The change record copies the sequence number, table and shop from the
                        // stored order, not from the caller's items.
                        OrderChangeInfo orderChange = new OrderChangeInfo();
                        orderChange.Order_No = orderNo;
                        orderChange.Order_SequenceNo = order.Order_SequenceNo;
                        orderChange.Table_No = order.Table_No;
                        orderChange.Shop_Code = order.Shop_Code;
                        orderChange.Shop_Name = order.Shop_Name;
                        orderChange.Print_Count = 0;
                        orderChange.Change_Date = DateTime.Now;
                        orderChange.ChangeItems = changedItems;
                        // Stored as already Checked, with this operator and the current time,
                        // because the items were inserted directly rather than waiting for
                        // CheckOrderChanges.
                        orderChange.Biz_Status = ((int)Enums.Order.OrderChangeBizStatus.Checked).ToString("d");
                        orderChange.Check_Date = DateTime.Now;
                        orderChange.Check_Operator_Code = operatorCode;
                        orderChange.Check_Operator_Name = operatorName;
                        orderChange.Device_Type = deviceType;

                        if (new OrderChange().Add(orderChange, transBiz.Transaction) == false)
                        {
                            throw new Exception("添加订单变更记录失败！");
                        }
                        #endregion

                        #region 6、更新订单状态
                        // Same status rule as CheckOrderChanges: a Prepared or Released order goes
                        // back to Processing.
                        if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Prepared).ToString("d")
                            || order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Released).ToString("d"))
                        {
                            UpdateBizStatus(orderNo, ((int)OrderBizStatus.Processing).ToString("d"), transBiz.Transaction);
                        }
                        #endregion

                        #region 7、更新数据版本号
                        // Bumped last. The terminal that made this change must reload before its
                        // next edit, since its version is now stale too.
                        if (orderObj.UpdateDataVersionNum(orderNo, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新数据版本号失败！");
                        }
                        #endregion

                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.AppendItems(...):" + ex.Message);
            }
            #endregion
        }


        /// <summary>
        /// 顾客在自己点菜页面追加菜品
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool AppendItemsByCustomerSelf(string orderNo,
            int dataVersionNum,
            string deviceType,
            List<OrderItemInfo> addItems,
            out string errorMsg, params object[] args)
        {
            #region 基本检查
            // Customer-side addition. It only records a request with status NewApply holding the
            // items and their kitchen-print flags; no item rows, totals, status or version change
            // here. The items reach the order when CheckOrderChanges confirms the request, or
            // never if CancelOrderChanges drops it. There is no version comparison; dataVersionNum
            // and args are not read.
            errorMsg = null;

            OrderInfo order = this.GetEntity(orderNo, false);

            #region 0、基本检查
            // Guards for a missing, unconfirmed, finished or cancelled order come before the
            // sold-out check.
            if (order == null || string.IsNullOrEmpty(order.Order_No))
            {
                errorMsg = "该记录不存在或已经删除！";
                return false;
            }

            //新单，不能加菜
            if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.NewOrder).ToString("d"))
            {
                errorMsg = "您的菜单尚未确认，暂时不能加菜！";
                return false;
            }

            if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Finished).ToString("d"))
            {
                errorMsg = "该单已经结账，无法再加菜！";
                return false;
            }

            if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                errorMsg = "该单已经撤销过，不能再加菜！";
                return false;
            }
            #endregion

            #region 检查菜品是否估清

            List<string> addedItemCodeList = new List<string>();
            #region 2.1、增加项目
            // Same sold-out check as AppendItems, so a sold-out item cannot even be requested.
            if (addItems != null && addItems.Count > 0)
            {
                foreach (OrderItemInfo orderItem in addItems)
                {
                    addedItemCodeList.Add("'" + SqlEscape(orderItem.Item_Code) + "'");
                }

                #region 检查新增加项目是否估清，只有存在增加项目时才需要进行此项检查
                if (addedItemCodeList.Count > 0)
                {
                    string addedItemCodes = string.Join(",", addedItemCodeList.ToArray());
                    string sellOutCheckSqlFilter =
                        "Shop_Code='" + SqlEscape(order.Shop_Code) + "' AND Item_Code IN (" + addedItemCodes + ")";

                    SellOutItem sellOutItemObj = new SellOutItem();
                    DataTable dt = sellOutItemObj.GetDataList(sellOutCheckSqlFilter, "RID ASC");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string sellOutItemNames = "";
                        foreach (DataRow dr in dt.Rows)
                        {
                            string itemName = dr["Item_Name"].ToString();
                            sellOutItemNames = sellOutItemNames + "," + itemName;
                        }
                        if (sellOutItemNames.StartsWith(","))
                        {
                            sellOutItemNames = sellOutItemNames.Remove(0, 1);
                        }

                        errorMsg = "以下菜品已经估清：" + sellOutItemNames + "，暂停销售！";
                        return false;
                    }
                }
                #endregion
            }
            #endregion

            #endregion

            #endregion

            #region 执行添加操作
            try
            {
                // One transaction covers the flag lookup and the request insert.
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        //在增加时需记录新增加的项目
                        List<OrderChangeItemInfo> changedItems = new List<OrderChangeItemInfo>();


                        #region 整理新增菜品及其厨打标志

                        // Flags are looked up now, so the request already carries the
                        // Is_BackProcess value each item will have once it is confirmed.
                        List<string> itemCodeList = new List<string>();
                        //注：新增菜品
                        foreach (OrderItemInfo orderItem in addItems)
                        {
                            itemCodeList.Add("'" + SqlEscape(orderItem.Item_Code) + "'");
                        }
                        string itemCodes = string.Join(",", itemCodeList.ToArray());
                        string sqlFilter = "Item_Code IN (" + itemCodes + ")";
                        DataTable newChargeItemsDt = new ChargeItemDict().GetDataListForOrderPost(sqlFilter, "RID ASC", transBiz.Transaction);

                        // Items are only prepared for the change record. The Order_No, Biz_Status
                        // and Post_Date set on them here are not copied into the change items.
                        foreach (OrderItemInfo orderItem in addItems)
                        {
                            orderItem.Post_Date = DateTime.Now;
                            orderItem.Order_No = order.Order_No;

                            #region 设置厨打标志
                            orderItem.Biz_Status = ((int)(OrderItemBizStatus.Processing)).ToString("d");

                            DataRow[] rows = newChargeItemsDt.Select("Item_Code='" + SqlEscape(orderItem.Item_Code) + "'");
                            if (rows != null && rows.Length > 0)
                            {
                                orderItem.Is_BackProcess = rows[0]["Is_BackProcess"].ToString();
                            }
                            #endregion

                            #region 增加订单变更记录
                            OrderChangeItemInfo changeItem = new OrderChangeItemInfo();
                            changeItem.Order_No = orderItem.Order_No;
                            changeItem.Change_Desc = "加";
                            changeItem.Item_Type = orderItem.Item_Type;
                            changeItem.Item_Category = orderItem.Item_Category;
                            changeItem.Item_Code = orderItem.Item_Code;
                            changeItem.Item_Name = orderItem.Item_Name;
                            changeItem.Unit = orderItem.Unit;
                            changeItem.Price = orderItem.Price;
                            changeItem.Quantity = orderItem.Quantity;
                            changeItem.Amount = orderItem.Amount;
                            changeItem.Remark = orderItem.Remark;
                            changeItem.Waiter_Code = orderItem.Waiter_Code;
                            changeItem.Waiter_Name = orderItem.Waiter_Name;
                            changeItem.Zuofa = orderItem.Zuofa;
                            changeItem.Donate_Flag = orderItem.Donate_Flag;
                            changeItem.Is_BackProcess = orderItem.Is_BackProcess;

                            changedItems.Add(changeItem);

                            #endregion
                        }
                        #endregion

                        #region 6、增加加菜申请记录
                        // This request is what CheckOrderChanges later loads by its ID and turns
                        // into order items.
                        OrderChangeInfo orderChange = new OrderChangeInfo();
                        orderChange.Order_No = orderNo;
                        orderChange.Order_SequenceNo = order.Order_SequenceNo;
                        orderChange.Table_No = order.Table_No;
                        orderChange.Shop_Code = order.Shop_Code;
                        orderChange.Shop_Name = order.Shop_Name;
                        orderChange.Print_Count = 0;
                        orderChange.Change_Date = DateTime.Now;
                        orderChange.ChangeItems = changedItems;
                        // NewApply with DateHelper.NULL_DATE as check date and empty operator
                        // fields marks the request as waiting for staff confirmation.
                        orderChange.Biz_Status = ((int)Enums.Order.OrderChangeBizStatus.NewApply).ToString("d");
                        orderChange.Check_Date = DateHelper.NULL_DATE;
                        orderChange.Check_Operator_Code = string.Empty;
                        orderChange.Check_Operator_Name = string.Empty;
                        orderChange.Device_Type = deviceType;

                        // A failed insert throws and rolls back, so no partial request is left
                        // behind.
                        if (new OrderChange().Add(orderChange, transBiz.Transaction) == false)
                        {
                            throw new Exception("添加订单变更记录失败！");
                        }
                        #endregion

                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.AppendItemsByCustomerSelf(...):" + ex.Message);
            }
            #endregion
        }


        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool DeleteItems(string orderNo,
            string operatorCode,
            string operatorName,
            int dataVersionNum,
            string deviceType,
            List<OrderItemInfo> removeItems,
            out string errorMsg, params object[] args)
        {
            #region 基本检查
            // Removes item rows by their RID and records a matching "减" change, then recomputes
            // totals and bumps the data version, all in one transaction. Guards cover a missing,
            // finished or cancelled order and a stale Data_Version_Num. The change items are built
            // from the values the caller passed, not from the deleted rows. args is not read.
            errorMsg = null;

            OrderInfo order = this.GetEntity(orderNo, false);

            #region 0、基本检查
            if (order == null || string.IsNullOrEmpty(order.Order_No))
            {
                errorMsg = "该记录不存在或已经删除！";
                return false;
            }

            if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Finished).ToString("d"))
            {
                errorMsg = "该单已经结账，无法再减菜！";
                return false;
            }

            if (order.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                errorMsg = "该单已经撤销过，不能再减菜！";
                return false;
            }

            // Same optimistic version check as AppendItems. It stops two terminals from removing
            // items based on different views of the order.
            if (order.Data_Version_Num != dataVersionNum)
            {
                errorMsg = "该单子已在其它终端被编辑过，您所看到的菜单信息已不是最新的！";
                return false;
            }
            #endregion
            #endregion

            #region 执行退菜操作
            try
            {
                // Every delete and the bookkeeping after it share one transaction.
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        //记录退掉的项目
                        List<OrderChangeItemInfo> changedItems = new List<OrderChangeItemInfo>();
                        #region 2、执行退菜
                        foreach (OrderItemInfo orderItem in removeItems)
                        {
                            #region 退菜
                            // Deletion is by RID only, so each removeItems entry must carry the
                            // RID of an existing row. A false result throws and rolls back every
                            // delete done so far.
                            if (orderItemObj.Delete(orderItem.RID, transBiz.Transaction) == false)
                            {
                                throw new Exception("删除订单明细项失败！");
                            }
                            #endregion

                            #region 增加数量变更记录
                            // The change item copies the caller's values, so Quantity and Amount
                            // in the record are what the caller sent.
                            OrderChangeItemInfo changeItem = new OrderChangeItemInfo();
                            changeItem.Order_No = orderItem.Order_No;
                            changeItem.Change_Desc = "减";
                            changeItem.Item_Type = orderItem.Item_Type;
                            changeItem.Item_Category = orderItem.Item_Category;
                            changeItem.Item_Code = orderItem.Item_Code;
                            changeItem.Item_Name = orderItem.Item_Name;
                            changeItem.Unit = orderItem.Unit;
                            changeItem.Price = orderItem.Price;
                            changeItem.Quantity = orderItem.Quantity;
                            changeItem.Amount = orderItem.Amount;
                            changeItem.Remark = orderItem.Remark;
                            changeItem.Waiter_Code = orderItem.Waiter_Code;
                            changeItem.Waiter_Name = orderItem.Waiter_Name;
                            changeItem.Zuofa = orderItem.Zuofa;
                            changeItem.Donate_Flag = orderItem.Donate_Flag;
                            changeItem.Is_BackProcess = orderItem.Is_BackProcess;

                            changedItems.Add(changeItem);
                            #endregion
                        }
                        #endregion

                        #region 更新订单汇总信息
                        // Totals are recomputed once, after all deletions.
                        if (orderObj.UpdateOrderCosts(orderNo, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新订单总金额失败！");
                        }
                        #endregion

                        #region 4、增加订单变更记录
                        OrderChangeInfo orderChange = new OrderChangeInfo();
                        orderChange.Order_No = orderNo;
                        orderChange.Order_SequenceNo = order.Order_SequenceNo;
                        orderChange.Table_No = order.Table_No;
                        orderChange.Shop_Code = order.Shop_Code;
                        orderChange.Shop_Name = order.Shop_Name;
                        orderChange.Print_Count = 0;
                        orderChange.Change_Date = DateTime.Now;
                        orderChange.ChangeItems = changedItems;
                        // Stored as already Checked, like AppendItems. Unlike adding, removing
                        // items leaves Order_Biz_Status unchanged.
                        orderChange.Biz_Status = ((int)Enums.Order.OrderChangeBizStatus.Checked).ToString("d");
                        orderChange.Check_Date = DateTime.Now;
                        orderChange.Check_Operator_Code = operatorCode;
                        orderChange.Check_Operator_Name = operatorName;
                        orderChange.Device_Type = deviceType;

                        if (new OrderChange().Add(orderChange, transBiz.Transaction) == false)
                        {
                            throw new Exception("添加订单变更记录失败！");
                        }
                        #endregion

                        #region 更新数据版本号
                        // The bump invalidates every other terminal's Data_Version_Num for this
                        // order.
                        if (orderObj.UpdateDataVersionNum(orderNo, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新数据版本号失败！");
                        }
                        #endregion

                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.DeleteItems(...):" + ex.Message);
            }
            #endregion
        }


        /// <summary>
        /// 过单：将订单及其明细项目标记为已送出，并删除催单消息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public bool ReleaseOrder(string orderNo)
        {
            // Marks the order Released and its items released, then deletes its reminder messages,
            // all in one transaction. The order is not loaded and its current status is not
            // checked.
            try
            {
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        // bizStatus is fixed to Released, so the Prepared-or-Released test below
                        // always passes and the reminders are always deleted.
                        string bizStatus = ((int)OrderBizStatus.Released).ToString("d");
                        transBiz.BeginTrans();

                        if (UpdateBizStatus(orderNo, bizStatus, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新订单状态失败！");
                        }

                        // Item rows are updated together with the header status on the same
                        // transaction.
                        if (orderItemObj.ReleaseOrderItems(orderNo,
                            transBiz.Transaction) == false)
                        {
                            throw new Exception("更新订单明细项目状态失败！");
                        }

                        #region 删除催单消息
                        if (bizStatus == ((int)OrderBizStatus.Prepared).ToString("d")
                            || bizStatus == ((int)OrderBizStatus.Released).ToString("d"))
                        {
                            if (new OrderRemindMsg().DeleteByOrderNo(orderNo, transBiz.Transaction) == false)
                            {
                                throw new Exception("删除催单信息失败！");
                            }
                        }
                        #endregion
                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.ReleaseOrder(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 更新单子点菜单打印次数
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public bool UpdatePrintCount(string orderNo)
        {
            try
            {
                // Thin pass-through without a transaction. Only the error path adds CODE_PATH.
                return orderObj.UpdatePrintCount(orderNo);


            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdatePrintCount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 更新订单
        /// </summary>
        /// <param name="entity">所要更新的实体</param>
        /// <returns>成功返回True，失败返回False</returns>
		public bool Update(   OrderInfo entity,
            string operatorCode, 
            string operatorName, 
            Dictionary<string,OrderItemInfo> changedOrderItems,
            out string errorMsg, params object[] args)
        {
            #region 1、实体合法性检查
            // Replaces an order's header and its whole item list from the caller's entity. The old
            // items are deleted and every item in entity.OrderItems is inserted again, with
            // Post_Date and kitchen-print flags rebuilt. changedOrderItems lists the user's edits
            // keyed as segment|itemCode|+ or -: added codes are checked for sold-out status, their
            // rows get Post_Date now, and all entries become one Checked change record. The status
            // is then set from the items' states. args is not read.
            errorMsg = null;
            // Loaded outside the try, so its failures carry GetEntity's own prefix. A null result
            // would make the status read on the next line throw a NullReferenceException that is
            // not rewrapped.
            OrderInfo oldOrder = this.GetEntity(entity.Order_No, true);
            if (oldOrder.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Finished).ToString("d"))
            {
                errorMsg = "该单子已结账，不能再进行更新！";
                return false;
            }

            if (oldOrder.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                errorMsg = "该单子已作废，不能再进行更新！";
                return false;
            }

            // The version is taken from the caller's entity rather than from a separate argument.
            // For example, an entity carrying 7 against a stored 8 means another terminal saved
            // first.
            if (entity.Data_Version_Num != oldOrder.Data_Version_Num)
            {
                errorMsg = "该单子已在其它终端被编辑过，您所看到的菜单信息已不是最新的！";
                return false;
            }
            #endregion

            #region 检查新增加菜品是否估清
            List<string> addedItemCodeList = new List<string>();
            #region 2.1、整理参与增加的项目
            if (changedOrderItems != null)
            {
                // Each key has three '|'-separated parts: the second is the item code and the
                // third is "+" or "-". For example, "x|C001|+" marks C001 as added. A key with
                // fewer than three parts throws IndexOutOfRangeException here, outside the try.
                // The first part is not read anywhere in this class.
                foreach (string orderItemKey in changedOrderItems.Keys)
                {
                    OrderItemInfo changedOrderItem = null;
                    changedOrderItems.TryGetValue(orderItemKey, out changedOrderItem);

                    string itemCode = orderItemKey.Split('|')[1];
                    string changDesc = orderItemKey.Split('|')[2];

                    if (changDesc == "+")
                    {
                        addedItemCodeList.Add("'" + SqlEscape(itemCode) + "'");
                    }
                }
            }
            #region 检查新增加项目是否估清，只有存在增加项目时才需要进行此项检查
            // Only codes marked "+" are checked for sold-out status. Removed or unchanged items
            // pass even if they are sold out now.
            if (addedItemCodeList.Count > 0)
            {
                string addedItemCodes = string.Join(",", addedItemCodeList.ToArray());
                string sqlFilter =
                    "Shop_Code='" + SqlEscape(entity.Shop_Code) + "' AND Item_Code IN (" + addedItemCodes + ")";

                SellOutItem sellOutItemObj = new SellOutItem();
                DataTable dt = sellOutItemObj.GetDataList(sqlFilter, "RID ASC");
                if (dt != null && dt.Rows.Count > 0)
                {
                    string sellOutItemNames = "";
                    foreach (DataRow dr in dt.Rows)
                    {
                        string itemName = dr["Item_Name"].ToString();
                        sellOutItemNames = sellOutItemNames + "," + itemName;
                    }
                    if (sellOutItemNames.StartsWith(","))
                    {
                        sellOutItemNames = sellOutItemNames.Remove(0, 1);
                    }

                    errorMsg = "以下菜品已经估清：" + sellOutItemNames + "，暂停销售！";
                    return false;
                }
            }
            #endregion
            #endregion

            #endregion

            #region 执行更新操作
            try
            {
                // Everything from the header write to the final status change runs in one
                // transaction.
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        #region 1、更新菜单主记录
                        // The header row is rewritten from entity before the item rows are
                        // replaced.
                        if (orderObj.Update(entity, transBiz.Transaction) == false)
                        {
                            throw new Exception("添加菜单主记录失败！");
                        }
                        #endregion

                        #region 2、更新菜单明细记录

                        // 注意！由于菜品可以有厨打，也可以有后打，厨打的后打范围是不一样的，为了操作方便起见，
                        // 在此部分算法对所有的菜品进行一次一次性整理，对所有增加的菜品，进行厨打单或者后打单的
                        // “节点菜”的设置，对于厨打：已下菜单 + 新加菜 => 已下菜单 ＋ 新加菜（节点菜），只有节点菜范围
                        // 内的可以厨打，这样在上操作是为了避免重复的厨打（重出），对于后打，厨打打印后在默认为已
                        // 经全部送出，可在厅间后打。其逻辑是：如果用户点击“确认”、“加菜确认”、“过单”时发现没有
                        // 任何如要后打（送出菜）的菜品，则自动将所有菜品标记为已送出的，从而避免不必要的“出菜报
                        // 单”打印。

                        //1、清空老的菜单
                        if (orderItemObj.DeleteByOrderNo(entity.Order_No, transBiz.Transaction) == false)
                        {
                            throw new Exception("删除老菜单明细记录失败！");
                        }

                        // Flags for the full new list come from one query on the transaction.
                        // Codes missing from the dictionary keep the caller's Is_BackProcess.
                        List<string> itemCodeList = new List<string>();
                        foreach (OrderItemInfo orderItem in entity.OrderItems)
                        {
                            itemCodeList.Add("'" + SqlEscape(orderItem.Item_Code) + "'");
                        }
                        string itemCodes = string.Join(",", itemCodeList.ToArray());
                        string sqlFilter = "Item_Code IN (" + itemCodes + ")";
                        DataTable newChargeItemsDt = new ChargeItemDict().GetDataListForOrderPost(sqlFilter, "RID ASC", transBiz.Transaction);



                        //2、重写写入新的菜单
                        bool isAllSendedOutOfItems = true;
                        // Every item row is inserted anew, including unchanged ones. Post_Date is
                        // first reset to the order's Order_Date and then set to now only for added
                        // codes.
                        foreach (OrderItemInfo orderItem in entity.OrderItems)
                        {
                            orderItem.Order_No = entity.Order_No;//注意订单编号发生改变
                            orderItem.Post_Date = entity.Order_Date;//注意加菜与首次下单的时间区分

                            #region A、后打标志
                            //1、将参与操作项的判定
                            if (changedOrderItems != null)
                            {
                                bool isChangeable = false;
                                // Matching is by item code only, so every row with an added code
                                // gets the new Post_Date. For example, adding one more C001 to an
                                // order that already had C001 stamps both rows with now.
                                foreach (string orderItemKey in changedOrderItems.Keys)
                                {
                                    string itemCode = orderItemKey.Split('|')[1];
                                    string changDesc = orderItemKey.Split('|')[2];

                                    if (orderItem.Item_Code == itemCode && changDesc == "+")
                                    {
                                        isChangeable = true;
                                        break;
                                    }
                                }

                                if (isChangeable == true)
                                {
                                    orderItem.Post_Date = DateTime.Now;//菜品为新添加项目，因为后打范围通过打印数量进行比较，所以此处更新加菜结账日期
                                }
                            }
                            #endregion

                            #region B、厨打标志

                            // Same flag lookup as the private Add: only the first dictionary row
                            // for the code is used.
                            DataRow[] rows = newChargeItemsDt.Select("Item_Code='" + SqlEscape(orderItem.Item_Code) + "'");
                            if (rows != null && rows.Length > 0)
                            {
                                orderItem.Is_BackProcess = rows[0]["Is_BackProcess"].ToString();
                            }
                            #endregion

                            // A failed insert throws. Because the old items were already deleted
                            // on this transaction, the rollback restores them as well.
                            if (orderItemObj.Insert(orderItem, transBiz.Transaction) == false)
                            {
                                throw new Exception("添加菜单明细记录失败！");
                            }

                            // Biz_Status comes from the caller and is kept as given. A single item
                            // that is not Sendedout is enough to clear the flag, and an empty item
                            // list leaves it true.
                            if (orderItem.Biz_Status != ((int)OrderItemBizStatus.Sendedout).ToString("d"))
                            {
                                isAllSendedOutOfItems = false;
                            }
                        }
                        #endregion

                        #region 3、更新订单总汇状态
                        // If every item is sent out, the order becomes Released. Otherwise a
                        // Released order (judged by the caller's entity, not oldOrder) is reopened
                        // as Processing, and any other status is not changed here.
                        if (isAllSendedOutOfItems == true)
                        {
                            UpdateBizStatus(entity.Order_No,
                                 ((int)Enums.Order.OrderBizStatus.Released).ToString("d"),
                                 transBiz.Transaction);
                        }
                        else
                        {
                            if (entity.Order_Biz_Status == ((int)OrderBizStatus.Released).ToString("d"))
                            {
                                UpdateBizStatus(entity.Order_No,
                                    ((int)OrderBizStatus.Processing).ToString("d"),
                                    transBiz.Transaction);
                            }
                        }
                        #endregion

                        #region 4、添加订单变更记录
                        // Set when any entry is marked "+", and used in step 6.
                        bool needOrder = false;

                        // A non-null dictionary always produces one Checked change record, even
                        // when it is empty and the record has no items.
                        if (changedOrderItems != null)
                        {
                            List<OrderChangeItemInfo> changedItems = new List<OrderChangeItemInfo>();
                            OrderItemInfo changedOrderItem = null;
                            foreach (string orderItemKey in changedOrderItems.Keys)
                            {
                                changedOrderItem = null;
                                // The changed item is moved to this order before copying. The copy
                                // uses the dictionary value, and only the "+" or "-" marker is
                                // taken from the key.
                                if (changedOrderItems.TryGetValue(orderItemKey, out changedOrderItem))
                                {
                                    #region 1、确定该项目归属哪个订单
                                    changedOrderItem.Order_No = entity.Order_No;
                                    #endregion

                                    #region 2、整理变更项
                                    string itemCode = orderItemKey.Split('|')[1];
                                    string changDesc = orderItemKey.Split('|')[2];
                                    #endregion

                                    #region 3、添加变更
                                    OrderChangeItemInfo changeItem = new OrderChangeItemInfo();
                                    changeItem.Order_No = changedOrderItem.Order_No;

                                    // A third segment other than "+" or "-" leaves Change_Desc
                                    // unset on the change item.
                                    if (changDesc == "+")
                                    {
                                        changeItem.Change_Desc = "加";
                                        needOrder = true;
                                    }
                                    else if (changDesc == "-")
                                    {
                                        changeItem.Change_Desc = "减";
                                    }

                                    changeItem.Item_Type = changedOrderItem.Item_Type;
                                    changeItem.Item_Category = changedOrderItem.Item_Category;
                                    changeItem.Item_Code = changedOrderItem.Item_Code;
                                    changeItem.Item_Name = changedOrderItem.Item_Name;
                                    changeItem.Unit = changedOrderItem.Unit;
                                    changeItem.Price = changedOrderItem.Price;
                                    changeItem.Quantity = changedOrderItem.Quantity;
                                    changeItem.Amount = changedOrderItem.Amount;
                                    changeItem.Remark = changedOrderItem.Remark;
                                    changeItem.Waiter_Code = changedOrderItem.Waiter_Code;
                                    changeItem.Waiter_Name = changedOrderItem.Waiter_Name;
                                    changeItem.Zuofa = changedOrderItem.Zuofa;
                                    changeItem.Donate_Flag = changedOrderItem.Donate_Flag;
                                    changeItem.Is_BackProcess = changedOrderItem.Is_BackProcess;

                                    changedItems.Add(changeItem);

                                    #endregion
                                }
                            }

                            #region 增加订单变更记录

                            OrderChangeInfo orderChange = new OrderChangeInfo();
                            orderChange.Order_No = entity.Order_No;
                            orderChange.Order_SequenceNo = entity.Order_SequenceNo;
                            orderChange.Table_No = entity.Table_No;
                            orderChange.Shop_Code = entity.Shop_Code;
                            orderChange.Shop_Name = entity.Shop_Name;
                            orderChange.Print_Count = 0;
                            orderChange.Change_Date = DateTime.Now;
                            orderChange.ChangeItems = changedItems;
                            orderChange.Biz_Status = ((int)Enums.Order.OrderChangeBizStatus.Checked).ToString("d");
                            orderChange.Check_Date = DateTime.Now;
                            orderChange.Check_Operator_Code = operatorCode;
                            orderChange.Check_Operator_Name = operatorName;
                            // Device_Type comes from the entity here, not from a parameter as in
                            // AppendItems and DeleteItems.
                            orderChange.Device_Type = entity.Device_Type;

                            if (new OrderChange().Add(orderChange, transBiz.Transaction) == false)
                            {
                                throw new Exception("添加订单变更记录失败！");
                            }
                            #endregion
                        }
                        #endregion

                        #region 6、如果因为增加菜品而需要厨打出供菜单，则需要在此将订单状态恢复为“处理中”
                        // Runs after step 3. So a Prepared order with added items ends as
                        // Processing even when step 3 has just set Released because every row was
                        // Sendedout.
                        if (needOrder == true
                                && entity.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Prepared).ToString("d"))
                        {
                            UpdateBizStatus(entity.Order_No,
                                ((int)OrderBizStatus.Processing).ToString("d"),
                                transBiz.Transaction);
                        }
                        #endregion

                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }
                }


            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Update(...):" + ex.Message);
            }
            #endregion
        }

        /// <summary>
		/// 更新BizStatus
        /// </summary>
        /// <returns>成功返回True，失败返回False</returns>
		public bool UpdateBizStatus(string orderNo,
            string bizStatus)
        {
            // Standalone status change in its own transaction. For Prepared or Released it also
            // deletes the order's reminder messages, which the three-argument overload does not
            // do.
            try
            {
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        if (UpdateBizStatus(orderNo, bizStatus, transBiz.Transaction) == false)
                        {
                            throw new Exception("更新订单状态失败！");
                        }


                        #region 删除催单消息
                        // Reminders are cleared only when the new status is Prepared or Released;
                        // other statuses keep them.
                        if (bizStatus == ((int)OrderBizStatus.Prepared).ToString("d")
                            || bizStatus == ((int)OrderBizStatus.Released).ToString("d"))
                        {
                            if (new OrderRemindMsg().DeleteByOrderNo(orderNo, transBiz.Transaction) == false)
                            {
                                throw new Exception("删除催单信息失败！");
                            }
                        }
                        #endregion
                        transBiz.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdateBizStatus(...):" + ex.Message);
            }            
		}

        /// <summary>
        /// Joins the caller's transaction and only updates the status. Reminder cleanup is left to
        /// the caller, as ReleaseOrder does.
        /// </summary>
        public bool UpdateBizStatus(string orderNo,
            string bizStatus,
            SqlTransaction trans)
        {
            try
            {
                return orderObj.UpdateBizStatus(orderNo, bizStatus, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.UpdateBizStatus(...):" + ex.Message);
            }            
        }

		/// <summary>
		/// 删除指定记录
		/// </summary>
		/// <returns>成功返回True，失败返回False</returns>
		public bool Delete(string order_No,
            out string errorMsg,
            SqlTransaction trans,
            params object[] args)
        {
            // Deletes the order header on the caller's transaction without any status check.
            // errorMsg is always null and args is not read.
            errorMsg = null;
            try
            {
                return orderObj.Delete(order_No, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Delete(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 删除指定记录
        /// </summary>
        /// <returns>成功返回True，失败返回False</returns>
        public bool Delete_CheckedOut(string order_No,
            out string errorMsg,
            SqlTransaction trans,
            params object[] args)
        {
            // Same as Delete, but against the checked-out orders, on the caller's transaction.
            errorMsg = null;
            try
            {
                return orderObj.Delete_CheckedOut(order_No, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Delete_CheckedOut(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 判断指定记录是否存在
        /// </summary>
        /// <returns>存在返回True，不存在返回False</returns>
		public bool ExistsByID(string order_No)
        {
            try
            {
                // Pass-through existence check by order number, run without a transaction.
                return orderObj.ExistsByID(order_No);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.ExistsByID(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 判断指定记录是否存在
        /// </summary>
        /// <returns>存在返回True，不存在返回False</returns>
        public bool ExistsByName(string shop_Name)
        {
            try
            {
                // Hands a shop name to the order data layer's ExistsByName and returns its answer.
                return orderObj.ExistsByName(shop_Name);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.ExistsByName(...):" + ex.Message);
            }
        }

        /// <summary>
		/// 得到指定实体
        /// </summary>
		public OrderInfo GetEntity(  string order_No, bool loadOrderItems)
        {
            // Loads the header and, when loadOrderItems is true, replaces OrderItems with the rows
            // read by GetOrderItems. If the data layer hands back null with loadOrderItems true,
            // the assignment throws and is rewrapped here.
            try
            {
                OrderInfo entity = orderObj.GetEntity(order_No);

                if (loadOrderItems)
                {
                    entity.OrderItems = this.GetOrderItems(order_No);
                }

                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 得到指定实体
        /// </summary>
        public CheckedOutOrderInfo GetEntity_CheckedOut(string order_No, bool loadOrderItems)
        {
            try
            {
                CheckedOutOrderInfo entity = orderObj.GetEntity_CheckedOut(order_No);

                if (loadOrderItems)
                {
                    // Items are attached to the nested OrderInfo, read with the same GetOrderItems
                    // query as active orders.
                    entity.OrderInfo.OrderItems = this.GetOrderItems(order_No);
                }

                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 得到指定实体
        /// </summary>
        public OrderInfo GetEntity_Canceled(string order_No, bool loadOrderItems)
        {
            try
            {
                OrderInfo entity = orderObj.GetEntity_Canceled(order_No);

                if (loadOrderItems)
                {
                    // Canceled orders also get their items through GetOrderItems, by order number.
                    entity.OrderItems = this.GetOrderItems(order_No);
                }

                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetEntity_Canceled(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Reads an order's item rows and maps each into a new OrderItemInfo. It has no catch of
        /// its own, so the calling GetEntity rewraps any failure.
        /// </summary>
        private List<OrderItemInfo> GetOrderItems(string orderNo)
        {
            // Rows come back in RID ascending order, as the trailing comment requires, and the
            // list keeps that order.
            DataTable dt = orderItemObj.GetDataList("Order_No='" + SqlEscape(orderNo) + "'",
                "RID ASC");//必须依RID正序排列 
            List<OrderItemInfo> retunValues = new List<OrderItemInfo>();

            OrderItemInfo itemEntity = null;
            // Each column is copied only when it is not DBNull. A null column leaves the property
            // at the value a new OrderItemInfo starts with.
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                itemEntity = new OrderItemInfo();
                DataRow dr = dt.Rows[i];

                // Numeric and date columns go through Convert, so a stored value that cannot be
                // converted throws out of this method.
                if (dr["RID"] != System.DBNull.Value) itemEntity.RID = Convert.ToInt32(dr["RID"]);
                if (dr["Order_No"] != System.DBNull.Value) itemEntity.Order_No = dr["Order_No"].ToString();
                if (dr["Item_Type"] != System.DBNull.Value) itemEntity.Item_Type = dr["Item_Type"].ToString();
                if (dr["Item_Category"] != System.DBNull.Value) itemEntity.Item_Category = dr["Item_Category"].ToString();
                if (dr["Item_Code"] != System.DBNull.Value) itemEntity.Item_Code = dr["Item_Code"].ToString();
                if (dr["Item_Name"] != System.DBNull.Value) itemEntity.Item_Name = dr["Item_Name"].ToString();
                if (dr["Unit"] != System.DBNull.Value) itemEntity.Unit = dr["Unit"].ToString();
                if (dr["Price"] != System.DBNull.Value) itemEntity.Price = Convert.ToDecimal(dr["Price"]);
                if (dr["Quantity"] != System.DBNull.Value) itemEntity.Quantity = Convert.ToDecimal(dr["Quantity"]);
                if (dr["Amount"] != System.DBNull.Value) itemEntity.Amount = Convert.ToDecimal(dr["Amount"]);
                if (dr["Remark"] != System.DBNull.Value) itemEntity.Remark = dr["Remark"].ToString();
                if (dr["Waiter_Code"] != System.DBNull.Value) itemEntity.Waiter_Code = dr["Waiter_Code"].ToString();
                if (dr["Waiter_Name"] != System.DBNull.Value) itemEntity.Waiter_Name = dr["Waiter_Name"].ToString();
                if (dr["Zuofa"] != System.DBNull.Value) itemEntity.Zuofa = dr["Zuofa"].ToString();
                if (dr["Donate_Flag"] != System.DBNull.Value) itemEntity.Donate_Flag = dr["Donate_Flag"].ToString();
                if (dr["Is_BackProcess"] != System.DBNull.Value) itemEntity.Is_BackProcess = dr["Is_BackProcess"].ToString();
                if (dr["Biz_Status"] != System.DBNull.Value) itemEntity.Biz_Status = dr["Biz_Status"].ToString();
                if (dr["Post_Date"] != System.DBNull.Value) itemEntity.Post_Date = Convert.ToDateTime(dr["Post_Date"]);

                retunValues.Add(itemEntity);
            }

            return retunValues;

        }

        /// <summary>
        /// 转义拼入过滤条件中的字符串值
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubles each single quote so the value can sit inside '...' in a filter, e.g. a'b
            // becomes a''b. Null stays null, which string concatenation renders as nothing, so ''
            // is produced.
            return value == null ? null : value.Replace("'", "''");
        }

		/// <summary>
		/// 得到数据列表
        /// </summary>
        public DataTable GetDataList(  string sqlFilter, string orderBy)
        {
            try
            {
                // The overloads without a type argument pass "1" to the data layer. The ones that
                // take a type pass it through unchanged.
                return orderObj.GetDataList(sqlFilter, orderBy, "1");

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetDataList(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(string sqlFilter, string orderBy, string type)
        {
            try
            {
                // Same list with the type chosen by the caller.
                return orderObj.GetDataList(sqlFilter, orderBy, type);

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetDataList(...):" + ex.Message);
            }
        }  

        

        /// <summary>
		/// 得到本页数据列表
        /// </summary>
        public DataTable GetDataList( int currPage, 
            int pageSize,   
            string sqlFilter, 
            string orderBy)
        {
            try
            {
                // currPage and pageSize go straight to the data layer, which decides the paging
                // rules.
                return orderObj.GetDataList(currPage,
                pageSize,
                sqlFilter,
                orderBy, "1");

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetDataList(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 得到本页数据列表
        /// </summary>
        public DataTable GetDataList(int currPage,
            int pageSize,
            string sqlFilter,
            string orderBy,
             string type)
        {
            try
            {
                // Paged list with the caller's type.
                return orderObj.GetDataList(currPage,
                pageSize,
                sqlFilter,
                orderBy, type);

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetDataList(...):" + ex.Message);
            }
        }     

        /// <summary>
        /// 得到总记录数
        /// </summary>
        /// <param name="sqlFilter"></param>
        public int GetDataListCnt( string sqlFilter)
        {
            try
            {
                // Count with type "1", matching the default of the list overloads above.
                return orderObj.GetDataListCnt(sqlFilter, "1");
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetDataListCnt(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 得到总记录数
        /// </summary>
        /// <param name="sqlFilter"></param>
        public int GetDataListCnt(string sqlFilter, string type)
        {
            try
            {
                // Count with the caller's type. Add's trial check uses this overload with "3".
                return orderObj.GetDataListCnt(sqlFilter, type);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetDataListCnt(...):" + ex.Message);
            }
        }
        #region 统计订单时使用

        /// <summary>
        /// 得到本页数据列表
        /// </summary>
        public DataTable GetCheckedOutDataList(int currPage,
            int pageSize,
            string sqlFilter,
            string orderBy)
        {
            try
            {
                // Paged list of checked-out orders, passed through unchanged.
                return orderObj.GetCheckedOutDataList(currPage,
                    pageSize,
                    sqlFilter,
                    orderBy);

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetCheckedOutDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 得到总记录数
        /// </summary>
        /// <param name="sqlFilter"></param>
        public int GetCheckedOutDataListCnt(string sqlFilter)
        {
            try
            {
                // Row count for the checked-out list above, with the same filter.
                return orderObj.GetCheckedOutDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetCheckedOutDataListCnt(...):" + ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// 得到本页数据列表
        /// </summary>
        public DataTable GetCanceledDataList(int currPage,
            int pageSize,
            string sqlFilter,
            string orderBy)
        {
            try
            {
                // Paged list of cancelled orders, the store CXBill and Add_Canceled write to.
                return orderObj.GetCanceledDataList(currPage,
                    pageSize,
                    sqlFilter,
                    orderBy);

            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetCanceledDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 得到总记录数
        /// </summary>
        /// <param name="sqlFilter"></param>
        public int GetCanceledDataListCnt(string sqlFilter)
        {
            try
            {
                // Row count for the cancelled list, with the same filter.
                return orderObj.GetCanceledDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetCanceledDataListCnt(...):" + ex.Message);
            }
        }
        #endregion

        #region 餐台管理
        /// <summary>
        /// 锁定餐台
        /// </summary>
        /// <returns></returns>
        public bool LockTable(string shopCode, string tableNo, string orderNo, SqlTransaction trans)
        {
            try
            {
                // The table pass-throughs run on a transaction supplied by the caller, so several
                // of them can commit as one unit, like the table steps inside this class.
                return orderObj.LockTable(shopCode, tableNo, orderNo, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.LockTable(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 释放餐台
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        public bool ReleaseTable(string shopCode,
            string tableNo,
            SqlTransaction trans)
        {
            try
            {
                // Releases one table on the caller's transaction; no order state is checked here.
                return orderObj.ReleaseTable(shopCode, tableNo, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.ReleaseTable(...):" + ex.Message);
            }
        }



        /// <summary>
        /// 建立餐台关联关系
        /// </summary>
        /// <param name="tableNo"></param>
        /// <param name="masterTableNo"></param>
        /// <returns></returns>
        public bool BuildTableRelationShip(string shopCode, string tableNo, string masterTableNo, SqlTransaction trans)
        {
            try
            {
                // Links tableNo to masterTableNo on the caller's transaction.
                return orderObj.BuildTableRelationShip(shopCode, tableNo, masterTableNo, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.BuildTableRelationShip(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取消餐台关联关系
        /// </summary>
        /// <param name="subTableNo"></param>
        /// <returns></returns>
        public bool DropTableRelationShip(string shopCode, string tableNo, SqlTransaction trans)
        {
            try
            {
                // Removes the link of one sub-table on the caller's transaction.
                return orderObj.DropTableRelationShip(shopCode, tableNo, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.BuildTableRelationShip(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="tableNo"></param>
        /// <param name="newTableNo"></param>
        /// <returns></returns>
        public bool ChangeTable(string orderNo, string newTableNo, out string errorMsg)
        {
            // Moves an order to a different main table while keeping its merged sub-tables. In one
            // transaction it updates the order's table info, releases the old main table, drops
            // the sub-table links, locks the new table and links each sub-table again to the new
            // main table. The new table must exist in the order's shop and not be in use.
            errorMsg = string.Empty;
            OrderInfo entity = this.GetEntity(orderNo, false);

            #region 0、执行有效性检查
            if (entity == null || string.IsNullOrEmpty(entity.Order_No))
            {
                errorMsg = "该单子不存在或已经删除！";
                return false;
            }

            //已结账不能再操作
            if (entity.Order_Biz_Status == ((int)(Enums.Order.OrderBizStatus.Finished)).ToString("d"))
            {
                errorMsg = "该单子已结账，不能再进行转台操作！";
                return false;
            }

            //已取舍单子不能操作
            if (entity.Order_Biz_Status == ((int)(Enums.Order.OrderBizStatus.Canceled)).ToString("d"))
            {
                errorMsg = "该单子已作废，不能再进行转台操作！";
                return false;
            }
            #endregion

            #region 1、执行合法性检查
            string shopCode = entity.Shop_Code;

            // The new table is looked up in the order's own shop.
            TableInfo table = new Table().GetEntity(shopCode,newTableNo);

            if (table == null || string.IsNullOrEmpty(table.Table_No))
            {
                errorMsg = "新台号" + newTableNo + "不存在或已删除！";
                return false;
            }

            // A table marked in use is refused, so an order cannot be moved onto an occupied
            // table.
            if (table.Table_Biz_Status == ((int)(Enums.TableBizStatus.InUsing)).ToString("d"))
            {
                errorMsg = "新台号" + newTableNo + "已有顾客在使用！";
                return false;
            }
            #endregion

            #region 2、执行更新餐台操作
            try
            {
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        // The order record gets the new main table first, with its sub-table list
                        // unchanged.
                        if (orderObj.UpdateOrderTableInfo(orderNo, newTableNo, entity.Sub_Table_Nos, transBiz.Transaction) == false)
                        {
                            throw new Exception("UpdateOrderTableInfo(……)执行失败！");
                        }


                        #region 2.1 释放原主餐台
                        // Only the old main table is released. The sub-tables stay locked and are
                        // only relinked below.
                        if (orderObj.ReleaseTable(shopCode,
                            entity.Table_No, transBiz.Transaction) == false)
                        {
                            throw new Exception("释放原主餐台失败！");
                        }
                        #endregion

                        #region 2.2 如果原来已经并台，则撤销
                        // Links to the old main table are dropped before the new table is locked
                        // and the same sub-tables are linked to it.
                        if (string.IsNullOrEmpty(entity.Sub_Table_Nos) == false)
                        {
                            string[] subTableNos = entity.Sub_Table_Nos.Split(",".ToCharArray());
                            foreach (string subTableNo in subTableNos)
                            {
                                if (orderObj.DropTableRelationShip(shopCode,
                                    subTableNo, transBiz.Transaction) == false)
                                {
                                    throw new Exception("撤销餐台关联失败！");
                                }
                            }
                        }
                        #endregion

                        #region 2.3 将新台号锁定
                        // The new table is locked with this order's number, inside the same
                        // transaction as the release above.
                        if (orderObj.LockTable(shopCode,
                            newTableNo, orderNo, transBiz.Transaction) == false)
                        {
                            throw new Exception("锁定新主餐台失败！");
                        }
                        #endregion

                        #region 2.4 建立关联关系
                        // The same split list is linked again, now with newTableNo as the main
                        // table.
                        if (string.IsNullOrEmpty(entity.Sub_Table_Nos) == false)
                        {
                            string[] subTableNos = entity.Sub_Table_Nos.Split(",".ToCharArray());
                            string masterTableNo = newTableNo;
                            foreach (string subTableNo in subTableNos)
                            {
                                if (orderObj.BuildTableRelationShip(shopCode,
                                    subTableNo,
                                    masterTableNo,
                                    transBiz.Transaction) == false)
                                {
                                    throw new Exception("关联餐台失败！");
                                }
                            }
                        }
                        #endregion

                        transBiz.Complete();
                        return true;

                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.ChangeTable(...):" + ex.Message);
            }
            #endregion
        }



        public bool MergeTable(string orderNo, string newTableNos, out string errorMsg)
        {
            // Attaches free tables to an order as sub-tables. newTableNos, a comma-separated list,
            // becomes the order's sub-table list; each listed table is locked for this order and
            // linked to the current main table. The merge is refused when the order already has
            // sub-tables (undo them with CxMergeTable first) or when the list is empty.
            errorMsg = string.Empty;
            OrderInfo entity = this.GetEntity(orderNo, false);

            #region 0、执行有效性检查
            if (entity == null || string.IsNullOrEmpty(entity.Order_No))
            {
                errorMsg = "该单子不存在或已经删除！";
                return false;
            }

            //已结账不能再操作
            if (entity.Order_Biz_Status == ((int)(Enums.Order.OrderBizStatus.Finished)).ToString("d"))
            {
                errorMsg = "该单子已结账，不能再进行并台操作！";
                return false;
            }

            //已取舍单子不能操作
            if (entity.Order_Biz_Status == ((int)(Enums.Order.OrderBizStatus.Canceled)).ToString("d"))
            {
                errorMsg = "该单子已作废，不能再进行并台操作！";
                return false;
            }

            // Merges do not stack: an existing sub-table list must be cleared before a new merge.
            if (string.IsNullOrEmpty(entity.Sub_Table_Nos) == false)
            {
                errorMsg = "请先撤销当前已合并的餐台，然后重新并台！";
                return false;
            }

            if (string.IsNullOrEmpty(newTableNos))
            {
                errorMsg = "新台号不能为空！";
                return false;
            }
            #endregion

            #region 1、执行合法性检查
            string shopCode = entity.Shop_Code;

            // Split on commas without trimming, so "A2,A3" checks A2 and then A3. Every table is
            // checked before anything is written, so one busy or missing table stops the whole
            // merge.
            string[] newSubTableNos = newTableNos.Split(",".ToCharArray());
            foreach (string newSubTableNo in newSubTableNos)
            {
                TableInfo table = new Table().GetEntity(shopCode, newSubTableNo);

                if (table == null || string.IsNullOrEmpty(table.Table_No))
                {
                    errorMsg = "新台号" + newSubTableNo + "不存在或已删除！";
                    return false;
                }

                if (table.Table_Biz_Status == ((int)(Enums.TableBizStatus.InUsing)).ToString("d"))
                {
                    errorMsg = "新台号" + newSubTableNo + "已有顾客在使用！";
                    return false;
                }
            }
            #endregion

            #region 2、执行合并餐台操作
            try
            {
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        // The raw newTableNos string is stored as the sub-table list, so later
                        // splits in ChangeTable and CxMergeTable see the same entries.
                        if (orderObj.UpdateOrderTableInfo(orderNo, entity.Table_No, newTableNos, transBiz.Transaction) == false)
                        {
                            throw new Exception("UpdateOrderTableInfo(……)执行失败！");
                        }

                        #region 2.3 将新台号锁定
                        // Each new sub-table is locked with this order's number.
                        foreach (string newSubTableNo in newSubTableNos)
                        {
                            if (orderObj.LockTable(shopCode,
                                newSubTableNo, orderNo, transBiz.Transaction) == false)
                            {
                                throw new Exception("锁定子餐台失败！");
                            }
                        }
                        #endregion

                        #region 2.4 建立关联关系
                        // Links point to the main table the order already has; it is not changed
                        // by a merge.
                        string masterTableNo = entity.Table_No;
                        foreach (string tableNo in newSubTableNos)
                        {
                            if (orderObj.BuildTableRelationShip(shopCode,
                                tableNo,
                                masterTableNo,
                                transBiz.Transaction) == false)
                            {
                                throw new Exception("关联餐台失败！");
                            }
                        }
                        #endregion

                        transBiz.Complete();
                        return true;

                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CxMergeTable(...):" + ex.Message);
            }
            #endregion
        }



        public bool CxMergeTable(string orderNo, out string errorMsg)
        {
            // Undoes a merge. In one transaction the order's sub-table list is cleared, then each
            // former sub-table is released and its link dropped; the main table stays locked. It
            // is refused when there is nothing merged.
            errorMsg = string.Empty;
            OrderInfo entity = this.GetEntity(orderNo, false);

            #region 0、执行有效性检查
            if (entity == null || string.IsNullOrEmpty(entity.Order_No))
            {
                errorMsg = "该单子不存在或已经删除！";
                return false;
            }

            //已结账不能再操作
            if (entity.Order_Biz_Status == ((int)(Enums.Order.OrderBizStatus.Finished)).ToString("d"))
            {
                errorMsg = "该单子已结账，不能再进行撤销合并操作！";
                return false;
            }

            //已取舍单子不能操作
            if (entity.Order_Biz_Status == ((int)(Enums.Order.OrderBizStatus.Canceled)).ToString("d"))
            {
                errorMsg = "该单子已作废，不能再进行撤销合并操作！";
                return false;
            }

            // An order without sub-tables has nothing to undo.
            if (string.IsNullOrEmpty(entity.Sub_Table_Nos))
            {
                errorMsg = "该单子没有并台，无须撤销合并！";
                return false;
            }
            #endregion

            #region 1、执行合法性检查
            string shopCode = entity.Shop_Code;


            #endregion

            #region 2、执行取消合并餐台操作
            try
            {
                using (TransactionWrapper transBiz = new TransactionWrapper())
                {
                    try
                    {
                        transBiz.BeginTrans();

                        // The list is cleared first. entity still holds the list read before the
                        // transaction, and the loops below use that copy.
                        if (orderObj.UpdateOrderTableInfo(orderNo, entity.Table_No, string.Empty, transBiz.Transaction) == false)
                        {
                            throw new Exception("UpdateOrderTableInfo(……)执行失败！");
                        }

                        #region 2.3 将原来的台号释放
                        // This test always passes here, because an empty list was refused above.
                        if (string.IsNullOrEmpty(entity.Sub_Table_Nos) == false)
                        {
                            string[] subTableNos = entity.Sub_Table_Nos.Split(",".ToCharArray());
                            foreach (string subTableNo in subTableNos)
                            {
                                if (orderObj.ReleaseTable(shopCode,
                                    subTableNo, transBiz.Transaction) == false)
                                {
                                    throw new Exception("释放子餐台失败！");
                                }
                            }
                        }
                        #endregion

                        #region 2.4 取消关联关系
                        if (string.IsNullOrEmpty(entity.Sub_Table_Nos) == false)
                        {
                            string[] subTableNos = entity.Sub_Table_Nos.Split(",".ToCharArray());

                            foreach (string subTableNo in subTableNos)
                            {
                                // Each link is dropped after every sub-table has been released.
                                if (orderObj.DropTableRelationShip(shopCode,
                                    subTableNo,
                                    transBiz.Transaction) == false)
                                {
                                    throw new Exception("撤销餐台关联失败！");
                                }
                            }
                        }
                        #endregion

                        transBiz.Complete();
                        return true;

                    }
                    catch (Exception)
                    {
                        transBiz.Rollback();

                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.CxMergeTable(...):" + ex.Message);
            }
            #endregion
        }
        #endregion


        #region 统计订单时使用

        /// <summary>
        /// 计算指定条件商品的总金额
        /// </summary>
        /// <param name="strFilter"></param>
        /// <returns></returns>
        public void GetTotalOrderCosts(string sqlFilter, out decimal totalCosts, string type)
        {
            // Hands the out total straight from the data layer. totalCosts is set only if that
            // call returns normally.
            try
            {
                orderObj.GetTotalOrderCosts(sqlFilter, out totalCosts, type);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Oder.GetTotalOrderCosts(...):" + ex.Message);
            }
        }
        #endregion

        #region 外埠客户化
        public DataTable GetWMDataList(int currPage,
            int pageSize,
            string sqlFilter,
            string orderBy,
            string type)
        {
            try
            {
                // Paged list with a type selector, passed through unchanged.
                return orderObj.GetWMDataList(currPage, pageSize, sqlFilter, orderBy, type);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetWMDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 得到总记录数
        /// </summary>
        /// <param name="sqlFilter"></param>
        public int GetWMDataListCnt(string sqlFilter, string type)
        {
            try
            {
                // Count for the list above, with the same filter and type.
                return orderObj.GetWMDataListCnt(sqlFilter, type);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetWMDataListCnt(...):" + ex.Message);
            }
        }

        #region  获取订单总数量
        public void GetWMOrderCount(string sqlFilter, string type, out int orderCount)
        {
            try
            {
                // The count is delivered through the data layer's out parameter.
                orderObj.GetWMOrderCount(sqlFilter, type, out orderCount);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetWMOrderCount(...):" + ex.Message);
            }
        }

        #endregion

        #region 统计菜品
        public DataTable GetWMItemStat(string sqlFilter, string type, string orderBy)
        {
            try
            {
                // This method takes type before orderBy, but passes orderBy before type to the
                // data layer.
                return orderObj.GetWMItemStat(sqlFilter, orderBy, type);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetWMItemStat(...):" + ex.Message);
            }
        }
        #endregion
        #endregion

        public DataTable GetOrderChangeDataList(string sqlFilter,
            string orderBy)
        {
            try
            {
                // Lists change records by filter and sort order, without a transaction.
                return orderObj.GetOrderChangeDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.GetOrderChangeDataList(...):" + ex.Message);
            }
        }

        public bool Add_By_CxSettle(OrderInfo entity,
            SqlTransaction trans)
        {
            try
            {
                // Inserts only the header row on the caller's transaction. Unlike the private Add,
                // it writes no items, table locks or counter updates.
                return orderObj.Insert(entity,trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Add_By_CxSettle(...):" + ex.Message);
            }
        }


        public bool Add_CheckedOut(OrderInfo entity, int chargeID, DateTime chargeDate, SqlTransaction trans)
        {
            try
            {
                // Writes the order into the checked-out store together with the charge ID and
                // date, on the caller's transaction.
                return orderObj.Insert_CheckedOut(entity, chargeID, chargeDate, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Add_CheckedOut(...):" + ex.Message);
            }
        }

        public bool Add_Canceled(OrderInfo entity, SqlTransaction trans)
        {
            try
            {
                // Same insert that CXBill performs on the canceled store, but on the caller's
                // transaction and with no other steps.
                return orderObj.Insert_Canceled(entity, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Order.Add_Canceled(...):" + ex.Message);
            }
        }
	}
}
