/*
 * Business layer over two data-access objects for order change records: a master record and its
 * line items, linked by the item's MasterID. Add writes the master and then each item inside a
 * caller-supplied SqlTransaction, copying the key produced by the master insert into every item.
 * Reads either return raw DataTables from the data layer or map rows into OrderChangeInfo and
 * OrderChangeItemInfo objects, with items loaded only on request. Every public method rewraps any
 * exception as a plain Exception whose message is CODE_PATH, then the method name, then the
 * original message, so the original exception type and stack are not passed on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Main.ClassLib.DataAccess;
using LanlaRia.PrintService.Main.ClassLib.Model.MainBiz;

namespace LanlaRia.PrintService.Main.ClassLib.Business.MainBiz
{
    /// <summary>
    /// 0011===订单变更业务实现类
    /// </summary>
    public class OrderChange
    {
        #region Define Region

        /// <summary>
        /// Prefix for every rethrown error message; for example, a failed master insert in Add
        /// surfaces as "Core.OrderChange.OrderChange.Add(...):" followed by the failure text.
        /// </summary>
        private const string CODE_PATH = "Core.OrderChange.";

        /// <summary>
        /// Data-access object for the master table, built once in the constructor and shared by all
        /// methods of this instance.
        /// </summary>
        LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz.OrderChange orderChangeObj;
        /// <summary>
        /// Data-access object for the change item rows; Add uses it to insert items, and GetEntity
        /// and GetChangeItemDataList use it to read them.
        /// </summary>
        LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz.OrderChangeItem orderChangeItemObj;
        
        #endregion

        #region Constructors

        public OrderChange()
        {
            orderChangeObj = new LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz.OrderChange();
            orderChangeItemObj = new LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz.OrderChangeItem();
        }
        #endregion

        #region Methods

        #region ADD Methods

        /// <summary>
        /// Inserts the master record and then its items, all through trans. This method neither
        /// commits nor rolls back, so the caller must do so; if it throws, the inserts made so far
        /// stay in the transaction for the caller to roll back. It returns true or throws, never
        /// false. entity.ChangeItems must not be null, or the loop throws.
        /// </summary>
        public bool Add(OrderChangeInfo entity, SqlTransaction trans)
        {
            try
            {
                // Filled by Insert through its out parameter with the key of the new master row.
                int masterId = 0;

                // A false result from Insert becomes an exception, so no items are written without
                // a master.
                if (!orderChangeObj.Insert(entity, trans, out masterId))
                {
                    throw new Exception("添加订单变更主记录失败！");
                }

                foreach (OrderChangeItemInfo item in entity.ChangeItems)
                {
                    // Each item is tied to the new master before insert, and any MasterID the item
                    // already held is overwritten; with masterId 15 and three items, all three are
                    // saved with MasterID 15.
                    item.MasterID = masterId;
                    // The first failing item stops the loop, and the items inserted before it stay
                    // in the transaction.
                    if (!orderChangeItemObj.Insert(item, trans))
                    {
                        throw new Exception("添加订单变更明细记录失败！");
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // The message gains the CODE_PATH and method prefix, but the original exception is
                // not attached as InnerException.
                throw new Exception(CODE_PATH + "OrderChange.Add(...):" + ex.Message);
            }
        }

        #endregion

        #region UPDATE Methods

        #endregion

        #region DELETE Methods

        /// <summary>
        /// Deletes only the master row, by rID, through the data layer. errorMsg is always null
        /// here, and failures surface as exceptions.
        /// </summary>
        public bool Delete(int rID, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                return orderChangeObj.Delete(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.Delete(...):" + ex.Message);
            }
        }

        #endregion

        #region EXISTS Methods


        /// <summary>
        /// If the shop name was changed to one that ExistsByName already finds, sets errorMsg,
        /// returns false and skips the update. The check is skipped when Shop_Name equals oldName,
        /// so saving a record under its own name succeeds.
        /// </summary>
        public bool Update(OrderChangeInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                //检查名字是否存在
                if (entity.Shop_Name != oldName
                    && this.ExistsByName(entity.Shop_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Shop_Name + "]的订单变更记录！";
                    return false;
                }

                // The data layer's update result is returned as is, and errorMsg stays null.
                return orderChangeObj.Update(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.Update(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Passes the record key to the data layer's print count update and returns its result.
        /// </summary>
        public bool UpdatePrintCount(int RID)
        {
            try
            {
                return orderChangeObj.UpdatePrintCount(RID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.UpdatePrintCount(...):" + ex.Message);
            }
        }

        public bool ExistsByID(int rID)
        {
            try
            {
                return orderChangeObj.ExistsByID(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.ExistsByID(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Used by Update for its duplicate name check.
        /// </summary>
        public bool ExistsByName(string shop_Name)
        {
            try
            {
                return orderChangeObj.ExistsByName(shop_Name);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.ExistsByName(...):" + ex.Message);
            }
        }
        #endregion

        #region SELECT Methods

        /// <summary>
        /// Loads the master record by rID. When loadItems is true, replaces its ChangeItems with a
        /// list built from the item rows whose MasterID equals rID, in ascending RID order. When
        /// loadItems is false, ChangeItems is left as the data layer returned it.
        /// </summary>
        public OrderChangeInfo GetEntity(int rID, bool loadItems)
        {
            try
            {
                OrderChangeInfo entity = orderChangeObj.GetEntity(rID);
                if (loadItems)
                {
                    //检查附属的菜单项目
                    DataTable dtb = orderChangeItemObj.GetDataList("MasterID=" + rID.ToString(), "RID ASC");
                    List<OrderChangeItemInfo> lstChangeItems = new List<OrderChangeItemInfo>();
                    OrderChangeItemInfo itemObj = null;
                    // Zero rows give an empty list rather than null, so ChangeItems ends up empty.
                    for (int index = 0; index < dtb.Rows.Count; index++)
                    {
                        itemObj = new OrderChangeItemInfo();
                        DataRow dr = dtb.Rows[index];
                        // Each column is copied only when it is not DBNull, so a null column
                        // leaves the property at the default of a fresh OrderChangeItemInfo.
                        // Columns are looked up by name, and a column missing from the table makes
                        // the DataRow indexer throw.
                        if (dr["RID"] != DBNull.Value)
                        {
                            itemObj.RID = Convert.ToInt32(dr["RID"]);
                        }
                        if (dr["MasterID"] != DBNull.Value)
                        {
                            itemObj.MasterID = Convert.ToInt32(dr["MasterID"]);
                        }
                        if (dr["Order_No"] != DBNull.Value)
                        {
                            itemObj.Order_No = dr["Order_No"].ToString();
                        }
                        if (dr["Change_Desc"] != DBNull.Value)
                        {
                            itemObj.Change_Desc = dr["Change_Desc"].ToString();
                        }
                        if (dr["Item_Type"] != DBNull.Value)
                        {
                            itemObj.Item_Type = dr["Item_Type"].ToString();
                        }
                        if (dr["Item_Category"] != DBNull.Value)
                        {
                            itemObj.Item_Category = dr["Item_Category"].ToString();
                        }
                        if (dr["Item_Code"] != DBNull.Value)
                        {
                            itemObj.Item_Code = dr["Item_Code"].ToString();
                        }

                        if (dr["Item_Name"] != DBNull.Value)
                        {
                            itemObj.Item_Name = dr["Item_Name"].ToString();
                        }
                        if (dr["Unit"] != DBNull.Value)
                        {
                            itemObj.Unit = dr["Unit"].ToString();
                        }
                        if (dr["Price"] != DBNull.Value)
                        {
                            // Price, Quantity and Amount are each read from the row; Amount is
                            // taken as stored, not computed from Price times Quantity.
                            itemObj.Price = Convert.ToDecimal(dr["Price"]);
                        }
                        if (dr["Quantity"] != DBNull.Value)
                        {
                            itemObj.Quantity = Convert.ToDecimal(dr["Quantity"]);
                        }
                        if (dr["Amount"] != DBNull.Value)
                        {
                            itemObj.Amount = Convert.ToDecimal(dr["Amount"]);
                        }
                        if (dr["Remark"] != DBNull.Value)
                        {
                            itemObj.Remark = dr["Remark"].ToString();
                        }
                        if (dr["Waiter_Code"] != DBNull.Value)
                        {
                            itemObj.Waiter_Code = dr["Waiter_Code"].ToString();
                        }
                        if (dr["Waiter_Name"] != DBNull.Value)
                        {
                            itemObj.Waiter_Name = dr["Waiter_Name"].ToString();
                        }
                        if (dr["Zuofa"] != DBNull.Value)
                        {
                            itemObj.Zuofa = dr["Zuofa"].ToString();
                        }
                        if (dr["Donate_Flag"] != DBNull.Value)
                        {
                            itemObj.Donate_Flag = dr["Donate_Flag"].ToString();
                        }
                        if (dr["Is_BackProcess"] != DBNull.Value)
                        {
                            itemObj.Is_BackProcess = dr["Is_BackProcess"].ToString();
                        }
                        lstChangeItems.Add(itemObj);
                    }

                    entity.ChangeItems = lstChangeItems;
                }

                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetEntity(...):" + ex.Message);
            }
        }
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return orderChangeObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Paged variant: currPage and pageSize go to the data layer unchanged. GetDataListCnt
        /// takes the same filter string without paging.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return orderChangeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetDataList(...):" + ex.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return orderChangeObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Returns the same rows as GetDataList, mapped to entities. Items are not loaded, so
        /// ChangeItems is whatever a new OrderChangeInfo holds.
        /// </summary>
        public List<OrderChangeInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                DataTable dtb = orderChangeObj.GetDataList(sqlCondition, orderBy);
                List<OrderChangeInfo> entityList = ConvertDataTableToEntityList(dtb);

                return entityList;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetList(...):" + ex.Message);
            }
        }

        public List<OrderChangeInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = orderChangeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<OrderChangeInfo> entityList = ConvertDataTableToEntityList(dtb);

                return entityList;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Maps master columns only and skips DBNull values, so those properties keep their
        /// defaults. Exceptions are not wrapped here; the calling GetList wraps them. An empty
        /// table gives an empty list.
        /// </summary>
        private List<OrderChangeInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<OrderChangeInfo> entityList = new List<OrderChangeInfo>();
            OrderChangeInfo entity = null;
            for (int index = 0; index < dtb.Rows.Count; index++)
            {
                entity = new OrderChangeInfo();
                DataRow dr = dtb.Rows[index];
                if (dr["RID"] != DBNull.Value)
                {
                    entity.RID = Convert.ToInt32(dr["RID"]);
                }
                if (dr["Order_No"] != DBNull.Value)
                {
                    entity.Order_No = dr["Order_No"].ToString();
                }
                if (dr["Table_No"] != DBNull.Value)
                {
                    entity.Table_No = dr["Table_No"].ToString();
                }
                if (dr["Shop_Code"] != DBNull.Value)
                {
                    entity.Shop_Code = dr["Shop_Code"].ToString();
                }
                if (dr["Shop_Name"] != DBNull.Value)
                {
                    entity.Shop_Name = dr["Shop_Name"].ToString();
                }
                if (dr["Change_Date"] != DBNull.Value)
                {
                    entity.Change_Date = Convert.ToDateTime(dr["Change_Date"]);
                }
                if (dr["Print_Count"] != DBNull.Value)
                {
                    entity.Print_Count = Convert.ToInt32(dr["Print_Count"]);
                }
                entityList.Add(entity);
            }

            return entityList;
        }

        /// <summary>
        /// Returns raw item rows for any filter; GetEntity makes the same call with a MasterID
        /// filter.
        /// </summary>
        public DataTable GetChangeItemDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return orderChangeItemObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderChange.GetChangeItemDataList(...):" + ex.Message);
            }
        }
        #endregion

        #endregion
    }
}
