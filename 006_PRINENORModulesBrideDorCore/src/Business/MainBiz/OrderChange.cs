/*
 * Stores and reads order changes, each one a master record with a list of item rows. Callers pass
 * their own SqlTransaction to Add, DeleteByOrderNo, CheckOrderChanges and CancelOrderChanges. Add
 * inserts the master row inside that transaction, stamps each item with the generated master ID
 * and inserts it in the same transaction; it never commits or rolls back. GetEntity can also load
 * the items of one change and map them column by column. The remaining methods forward to the two
 * data-access objects and rewrap any exception message with CODE_PATH and the method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;

namespace PRINENOR.Modules.BrideDor.Core.Business.MainBiz
{
    /// <summary>
    /// 订单变更
    /// </summary>
    public class OrderChange
    {
        /// <summary>
        /// Prefix for rethrown messages. Most methods add "OrderChange." after it, while
        /// CheckOrderChanges and CancelOrderChanges add "Order.".
        /// </summary>
        private const string CODE_PATH = "Core.OrderChange.";

        /// <summary>
        /// 数据访问接口实例
        /// </summary>
        private DataAccess.MainBiz.OrderChange orderChangeObj;
        /// <summary>
        /// Data-access object for change item rows. Add, DeleteChargeItem, DeleteByOrderNo and
        /// GetEntity (with loadItems) use it.
        /// </summary>
        private DataAccess.MainBiz.OrderChangeItem orderChangeItemObj;

        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderChange()
        {
            this.orderChangeObj = new DataAccess.MainBiz.OrderChange();
            this.orderChangeItemObj = new DataAccess.MainBiz.OrderChangeItem();
        }

        /// <summary>
        /// The caller owns trans: this method only adds commands to it, so the caller must commit
        /// on success and roll back when an exception comes out. Every false insert result becomes
        /// an exception, so true is the only value this method returns.
        /// </summary>
        public bool Add(OrderChangeInfo entity, SqlTransaction trans)
        {
            int changeID;
            try
            {
                // Insert sets this to the new master row's ID, and the items written afterwards
                // point at it through MasterID.
                changeID = 0;
                if (!orderChangeObj.Insert(entity, trans, out changeID))
                {
                    throw new Exception("添加订单变更主记录失败！");
                }

                // Items are inserted one at a time in list order. If one fails, the rows inserted
                // before it remain in trans until the caller rolls back.
                foreach (OrderChangeItemInfo item in entity.ChangeItems)
                {
                    item.MasterID = changeID;
                    if (!orderChangeItemObj.Insert(item, trans))
                    {
                        throw new Exception("添加订单变更明细记录失败！");
                    }
                }
             
                return true;
            }
            catch (Exception exp)
            {
                // The new exception keeps only the message, prefixed with the class path.
                throw new Exception(CODE_PATH + "OrderChange.Add(...):" + exp.Message);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="rID"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Delete(int rID, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                // Deletes by master rID with no transaction and makes no call to the item
                // data-access object.
                return orderChangeObj.Delete(rID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.Delete(...):" + exp.Message);
            }
        }


        /// <summary>
        /// Removes a single item row by its own RID, not by master ID, and uses no transaction.
        /// </summary>
        public bool DeleteChargeItem(int rID, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                return orderChangeItemObj.Delete(rID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.DeleteChargeItem(...):" + exp.Message);
            }
        }
        /// <summary>
        /// Runs inside the caller's transaction. The master rows for the order are deleted first.
        /// The item rows are deleted only when that returns true, and the item result is returned.
        /// If the master delete returns false, the items are left alone and false comes back,
        /// leaving the rollback decision to the caller.
        /// </summary>
        public bool DeleteByOrderNo(string orderNo, SqlTransaction trans)
        {
            try
            {
                if (orderChangeObj.DeleteByOrderNo(orderNo, trans))
                {
                    return orderChangeItemObj.DeleteByOrderNo(orderNo,trans);
                }

                return false;
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.DeleteByOrderNo(...):" + exp.Message);
            }
        }

        /// <summary>
        /// 编辑更新
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="oldName"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Update(OrderChangeInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                // Shop_Name is checked for an existing record only when it differs from oldName. A
                // clash sets errorMsg and returns false without updating.
                if (entity.Shop_Name != oldName && ExistsByName(entity.Shop_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Shop_Name + "]的订单变更记录！";
                    return false;
                }

                // Writes the master entity only; its ChangeItems are not passed to the item
                // data-access object.
                return orderChangeObj.Update(entity);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.Update(...):" + exp.Message);
            }
        }



        /// <summary>
        /// 更新订单变更打印次数
        /// </summary>
        /// <param name="RID"></param>
        /// <returns></returns>
        public bool UpdatePrintCount(int RID)
        {
            try
            {
                return orderChangeObj.UpdatePrintCount(RID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.UpdatePrintCount(...):" + exp.Message);
            }
        }

        public bool ExistsByID(int rID)
        {
            try
            {
                return orderChangeObj.ExistsByID(rID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.ExistsByID(...):" + exp.Message);
            }
        }

        public bool ExistsByName(string shop_Name)
        {
            try
            {
                return orderChangeObj.ExistsByName(shop_Name);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.ExistsByName(...):" + exp.Message);
            }
        }

        /// <summary>
        /// With loadItems false, only the master entity comes back. With loadItems true, the items
        /// are read and mapped into ChangeItems in RID order, replacing whatever list the entity
        /// held.
        /// </summary>
        public OrderChangeInfo GetEntity(int rID, bool loadItems)
        {
            try
            {
                OrderChangeInfo entity = orderChangeObj.GetEntity(rID);

                if (loadItems)
                {
                    // rID is an int, so the filter is digits only; for example, rID 42 gives
                    // "MasterID=42", sorted by "RID ASC".
                    DataTable dtb = orderChangeItemObj.GetDataList("MasterID=" + rID.ToString(), "RID ASC");

                    List<OrderChangeItemInfo> items = new List<OrderChangeItemInfo>();
                    OrderChangeItemInfo item = null;
                    // Every column read here must exist in the item table, since the DataRow
                    // indexer throws ArgumentException for an unknown name. A DBNull value leaves
                    // the property at the new item's default.
                    for (int i = 0; i < dtb.Rows.Count; i++)
                    {
                        item = new OrderChangeItemInfo();

                        DataRow row = dtb.Rows[i];

                        if (row["RID"] != System.DBNull.Value)
                        {
                            item.RID = Convert.ToInt32(row["RID"]);
                        }
                        if (row["MasterID"] != System.DBNull.Value)
                        {
                            item.MasterID = Convert.ToInt32(row["MasterID"]);
                        }
                        if (row["Order_No"] != System.DBNull.Value)
                        {
                            item.Order_No = row["Order_No"].ToString();
                        }
                        if (row["Change_Desc"] != System.DBNull.Value)
                        {
                            item.Change_Desc = row["Change_Desc"].ToString();
                        }
                        if (row["Item_Type"] != System.DBNull.Value)
                        {
                            item.Item_Type = row["Item_Type"].ToString();
                        }
                        if (row["Item_Category"] != System.DBNull.Value)
                        {
                            item.Item_Category = row["Item_Category"].ToString();
                        }
                        if (row["Item_Code"] != System.DBNull.Value)
                        {
                            item.Item_Code = row["Item_Code"].ToString();
                        }
                        if (row["Item_Name"] != System.DBNull.Value)
                        {
                            item.Item_Name = row["Item_Name"].ToString();
                        }
                        if (row["Unit"] != System.DBNull.Value)
                        {
                            item.Unit = row["Unit"].ToString();
                        }
                        if (row["Price"] != System.DBNull.Value)
                        {
                            // Price, Quantity and Amount are read as decimals. Amount is taken as
                            // stored, not recomputed from Price times Quantity.
                            item.Price = Convert.ToDecimal(row["Price"]);
                        }
                        if (row["Quantity"] != System.DBNull.Value)
                        {
                            item.Quantity = Convert.ToDecimal(row["Quantity"]);
                        }
                        if (row["Amount"] != System.DBNull.Value)
                        {
                            item.Amount = Convert.ToDecimal(row["Amount"]);
                        }
                        if (row["Remark"] != System.DBNull.Value)
                        {
                            item.Remark = row["Remark"].ToString();
                        }
                        if (row["Waiter_Code"] != System.DBNull.Value)
                        {
                            item.Waiter_Code = row["Waiter_Code"].ToString();
                        }
                        if (row["Waiter_Name"] != System.DBNull.Value)
                        {
                            item.Waiter_Name = row["Waiter_Name"].ToString();
                        }
                        if (row["Zuofa"] != System.DBNull.Value)
                        {
                            item.Zuofa = row["Zuofa"].ToString();
                        }
                        if (row["Donate_Flag"] != System.DBNull.Value)
                        {
                            // Donate_Flag and Is_BackProcess are kept as the column's string text,
                            // with no conversion to bool.
                            item.Donate_Flag = row["Donate_Flag"].ToString();
                        }
                        if (row["Is_BackProcess"] != System.DBNull.Value)
                        {
                            item.Is_BackProcess = row["Is_BackProcess"].ToString();
                        }

	                    items.Add(item);
                    }

                    // Assigned even when the table is empty, so the entity then holds an empty
                    // list.
                    entity.ChangeItems = items;
                }



                return entity;
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetEntity(...):" + exp.Message);
            }
        }

        /// <summary>
        /// sqlFilter and orderBy pass through as SQL text, so callers must escape any values they
        /// embed.
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return orderChangeObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetDataList(...):" + exp.Message);
            }
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return orderChangeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetDataList(...):" + exp.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return orderChangeObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetDataListCnt(...):" + exp.Message);
            }
        }

        public List<OrderChangeInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                DataTable dtb = orderChangeObj.GetDataList(sqlCondition, orderBy);
                // List results carry no item rows. GetEntity with loadItems set is the path that
                // fills ChangeItems.
                List<OrderChangeInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetList(...):" + exp.Message);
            }
        }

        public List<OrderChangeInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = orderChangeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<OrderChangeInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetList(...):" + exp.Message);
            }
        }

        /// <summary>
        /// Maps master rows into OrderChangeInfo objects in table order, and an empty table gives
        /// an empty list. Integer, date and string columns go through Convert.ToInt32,
        /// Convert.ToDateTime and ToString. A DBNull column, such as Check_Date on a row with no
        /// check date, keeps the new entity's default.
        /// </summary>
        private List<OrderChangeInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<OrderChangeInfo> list = new List<OrderChangeInfo>();
            OrderChangeInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new OrderChangeInfo();

                DataRow row = dtb.Rows[i];

                if (row["RID"] != System.DBNull.Value)
                {
                    entity.RID = Convert.ToInt32(row["RID"]);
                }
                if (row["Order_No"] != System.DBNull.Value)
                {
                    entity.Order_No = row["Order_No"].ToString();
                }
                if (row["Order_SequenceNo"] != System.DBNull.Value)
                {
                    entity.Order_SequenceNo = row["Order_SequenceNo"].ToString();
                }
                if (row["Table_No"] != System.DBNull.Value)
                {
                    entity.Table_No = row["Table_No"].ToString();
                }
                if (row["Shop_Code"] != System.DBNull.Value)
                {
                    entity.Shop_Code = row["Shop_Code"].ToString();
                }
                if (row["Shop_Name"] != System.DBNull.Value)
                {
                    entity.Shop_Name = row["Shop_Name"].ToString();
                }

                if (row["Change_Date"] != System.DBNull.Value)
                {
                    entity.Change_Date = Convert.ToDateTime(row["Change_Date"]);
                }
                if (row["Print_Count"] != System.DBNull.Value)
                {
                    entity.Print_Count = Convert.ToInt32(row["Print_Count"]);
                }
                if (row["Biz_Status"] != System.DBNull.Value)
                {
                    entity.Biz_Status = row["Biz_Status"].ToString();
                }

                if (row["Check_Date"] != System.DBNull.Value)
                {
                    entity.Check_Date = Convert.ToDateTime(row["Check_Date"]);
                }
                if (row["Check_Operator_Code"] != System.DBNull.Value)
                {
                    entity.Check_Operator_Code = row["Check_Operator_Code"].ToString();
                }
                if (row["Check_Operator_Name"] != System.DBNull.Value)
                {
                    entity.Check_Operator_Name = row["Check_Operator_Name"].ToString();
                }

                if (row["Device_Type"] != System.DBNull.Value)
                {
                    entity.Device_Type = row["Device_Type"].ToString();
                }

                


                list.Add(entity);
            }

            return list;
        }

        public bool CheckOrderChanges(int changeID, DateTime checkDate, string checkOperatorCode, string checkOperatorName, SqlTransaction trans)
        {
            try
            {
                // Passes the check date and operator to the data layer inside the caller's
                // transaction. Commit or rollback stays with the caller.
                return orderChangeObj.CheckOrderChanges(changeID, checkDate, checkOperatorCode, checkOperatorName, trans);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Order.CheckOrderChanges(...):" + exp.Message);
            }

        }

        public bool CancelOrderChanges(int changeID, SqlTransaction trans)
        {
            try
            {
                // Runs in the caller's transaction like CheckOrderChanges and returns whatever the
                // data layer reports.
                return orderChangeObj.CancelOrderChanges(changeID, trans);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Order.CancelOrderChanges(...):" + exp.Message);
            }

        }

    }
}
