/*
 * Business layer over one data-access object for reminder message records. Each public method
 * forwards to that object and returns its result, rewrapping any exception as a plain Exception
 * whose message is CODE_PATH, then the method name, then the original message. List reads either
 * return the data layer's DataTable or map its rows into OrderRemindMsgInfo objects.
 * DeleteByOrderNo runs inside a caller-supplied SqlTransaction, while the other writes take none.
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
    /// 0016===催单信息业务实现类
    /// </summary>
    public class OrderRemindMsg
    {
        #region Define Region

        /// <summary>
        /// Prefix for rethrown error messages; a failing delete surfaces as
        /// "Core.OrderRemindMsg.OrderRemindMsg.Delete(...):" followed by the original message.
        /// </summary>
        private const string CODE_PATH = "Core.OrderRemindMsg.";

        /// <summary>
        /// Created once in the constructor and shared by every method of this instance.
        /// </summary>
        LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz.OrderRemindMsg orderRemindMsgObj;
        
        #endregion

        #region Constructors

        public OrderRemindMsg()
        {
            orderRemindMsgObj = new LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz.OrderRemindMsg();
        }
        #endregion

        #region Methods

        #region ADD Methods
        /// <summary>
        /// The Insert result is returned directly. errorMsg is always null, so a false return
        /// carries no message, and failures arrive as exceptions.
        /// </summary>
        public bool Add(OrderRemindMsgInfo entity, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                return orderRemindMsgObj.Insert(entity);
            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception is not attached as
                // InnerException.
                throw new Exception(CODE_PATH + "OrderRemindMsg.Add(...):" + ex.Message);
            }
        }
        #endregion

        #region UPDATE Methods

        #endregion

        #region DELETE Methods

        /// <summary>
        /// Removes one record by rID through the data layer; errorMsg is always null.
        /// </summary>
        public bool Delete(int rID, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                return orderRemindMsgObj.Delete(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Delete(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Deletes by order number within trans; committing or rolling back is left to the caller
        /// that owns the transaction.
        /// </summary>
        public bool DeleteByOrderNo(string orderNo, SqlTransaction trans)
        {
            try
            {
                return orderRemindMsgObj.DeleteByOrderNo(orderNo, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.DeleteByOrderNo(...):" + ex.Message);
            }
        }

        #endregion

        #region EXISTS Methods


        /// <summary>
        /// When Shop_Name differs from oldName and ExistsByName finds the new name, sets errorMsg,
        /// returns false and skips the update. Keeping the same name bypasses the check.
        /// </summary>
        public bool Update(OrderRemindMsgInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                //检查名字是否存在
                if (entity.Shop_Name != oldName
                    && this.ExistsByName(entity.Shop_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Shop_Name + "]的催单记录！";
                    return false;
                }

                // Reached only when the name is unchanged or not yet in use; errorMsg stays null.
                return orderRemindMsgObj.Update(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Update(...):" + ex.Message);
            }
        }

        public bool ExistsByID(int rID)
        {
            try
            {
                return orderRemindMsgObj.ExistsByID(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.ExistsByID(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Used by Update for its duplicate name check.
        /// </summary>
        public bool ExistsByName(string shop_Name)
        {
            try
            {
                return orderRemindMsgObj.ExistsByName(shop_Name);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.ExistsByName(...):" + ex.Message);
            }
        }
        #endregion

        #region SELECT Methods

        /// <summary>
        /// Returns the data layer's entity unchanged; unlike GetList, no row mapping happens here.
        /// </summary>
        public OrderRemindMsgInfo GetEntity(int rID)
        {
            try
            {
                return orderRemindMsgObj.GetEntity(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetEntity(...):" + ex.Message);
            }
        }
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return orderRemindMsgObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Paging values pass through unchanged; GetDataListCnt takes the same filter without
        /// paging.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return orderRemindMsgObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataList(...):" + ex.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return orderRemindMsgObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Reads with the given condition and maps each row through ConvertDataTableToEntityList.
        /// </summary>
        public List<OrderRemindMsgInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                DataTable dtb = orderRemindMsgObj.GetDataList(sqlCondition, orderBy);
                List<OrderRemindMsgInfo> entityList = ConvertDataTableToEntityList(dtb);

                return entityList;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetList(...):" + ex.Message);
            }
        }

        public List<OrderRemindMsgInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = orderRemindMsgObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<OrderRemindMsgInfo> entityList = ConvertDataTableToEntityList(dtb);

                return entityList;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Each column is copied only when it is not DBNull, so a null column leaves the property
        /// at the default of a fresh OrderRemindMsgInfo. Order_Date and Remind_Date go through
        /// Convert.ToDateTime, and a missing column name makes the DataRow indexer throw. An empty
        /// table gives an empty list. Exceptions are wrapped by the calling GetList.
        /// </summary>
        private List<OrderRemindMsgInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<OrderRemindMsgInfo> entityList = new List<OrderRemindMsgInfo>();
            OrderRemindMsgInfo entity = null;
            for (int index = 0; index < dtb.Rows.Count; index++)
            {
                entity = new OrderRemindMsgInfo();
                DataRow dr = dtb.Rows[index];
                if (dr["RID"] != DBNull.Value)
                {
                    entity.RID = Convert.ToInt32(dr["RID"]);
                }
                if (dr["Order_No"] != DBNull.Value)
                {
                    entity.Order_No = dr["Order_No"].ToString();
                }
                if (dr["Shop_Code"] != DBNull.Value)
                {
                    entity.Shop_Code = dr["Shop_Code"].ToString();
                }
                if (dr["Shop_Name"] != DBNull.Value)
                {
                    entity.Shop_Name = dr["Shop_Name"].ToString();
                }
                if (dr["Table_No"] != DBNull.Value)
                {
                    entity.Table_No = dr["Table_No"].ToString();
                }
                if (dr["Order_Date"] != DBNull.Value)
                {
                    entity.Order_Date = Convert.ToDateTime(dr["Order_Date"]);
                }
                if (dr["Reminder_Code"] != DBNull.Value)
                {
                    entity.Reminder_Code = dr["Reminder_Code"].ToString();
                }
                if (dr["Reminder_Name"] != DBNull.Value)
                {
                    entity.Reminder_Name = dr["Reminder_Name"].ToString();
                }
                if (dr["Reminder_Type"] != DBNull.Value)
                {
                    entity.Reminder_Type = dr["Reminder_Type"].ToString();
                }
                if (dr["Remind_Date"] != DBNull.Value)
                {
                    entity.Remind_Date = Convert.ToDateTime(dr["Remind_Date"]);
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
        /// Forwards the record key to the data layer's print count update and returns its result
        /// unchanged.
        /// </summary>
        public bool UpdatePrintCount(int RID)
        {
            try
            {
                return orderRemindMsgObj.UpdatePrintCount(RID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.UpdatePrintCount(...):" + ex.Message);
            }
        }
        #endregion

        #endregion
    }
}
