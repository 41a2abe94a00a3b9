/*
 * Business wrapper for the reminder records kept per order. Each public method forwards to one
 * data-access object and turns any exception into a new one whose message starts with CODE_PATH
 * and the method name. Add, Delete and Update run without a transaction, while DeleteByOrderNo
 * takes the caller's SqlTransaction so it can be part of a larger operation. GetList maps the
 * DataTable rows into OrderRemindMsgInfo objects column by column, while GetValueRemind returns
 * the data layer's table unchanged.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz;

namespace PRINENOR.Modules.BrideDor.Core.Business.MainBiz
{
    /// <summary>
    /// 催单记录
    /// </summary>
    public class OrderRemindMsg
    {
        /// <summary>
        /// Prefix for rethrown messages, giving text such as
        /// "Core.OrderRemindMsg.OrderRemindMsg.Add(...):" followed by the original message. The
        /// original exception is not attached.
        /// </summary>
        private const string CODE_PATH = "Core.OrderRemindMsg.";

        /// <summary>
        /// 数据访问接口实例
        /// </summary>
        private DataAccess.MainBiz.OrderRemindMsg orderRemindMsgObj;

        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderRemindMsg()
        {
            this.orderRemindMsgObj = new DataAccess.MainBiz.OrderRemindMsg();
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Add(OrderRemindMsgInfo entity, out string errorMsg, params object[] args)
        {
            // Add never puts text in errorMsg. The result is the insert's return value, and data
            // errors throw.
            errorMsg = null;

            try
            {
                return orderRemindMsgObj.Insert(entity);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Add(...):" + exp.Message);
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
                return orderRemindMsgObj.Delete(rID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Delete(...):" + exp.Message);
            }
        }

        /// <summary>
        /// Uses the caller's transaction, so committing or rolling back stays with the caller. This
        /// lets the delete be grouped with other deletes for the same order.
        /// </summary>
        public bool DeleteByOrderNo(string orderNo, System.Data.SqlClient.SqlTransaction trans)
        {
            try
            {
                return orderRemindMsgObj.DeleteByOrderNo(orderNo, trans);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.DeleteByOrderNo(...):" + exp.Message);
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
        public bool Update(OrderRemindMsgInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                // Shop_Name is checked against existing records only when it changed from oldName.
                // A clash sets errorMsg and returns false without writing.
                if (entity.Shop_Name != oldName && ExistsByName(entity.Shop_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Shop_Name + "]的催单记录！";
                    return false;
                }

                return orderRemindMsgObj.Update(entity);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.Update(...):" + exp.Message);
            }
        }

        public bool ExistsByID(int rID)
        {
            try
            {
                return orderRemindMsgObj.ExistsByID(rID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.ExistsByID(...):" + exp.Message);
            }
        }

        public bool ExistsByName(string shop_Name)
        {
            try
            {
                return orderRemindMsgObj.ExistsByName(shop_Name);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.ExistsByName(...):" + exp.Message);
            }
        }

        public OrderRemindMsgInfo GetEntity(int rID)
        {
            try
            {
                return orderRemindMsgObj.GetEntity(rID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetEntity(...):" + exp.Message);
            }
        }

        /// <summary>
        /// sqlFilter and orderBy reach the data layer as SQL text, so embedded values must be
        /// escaped by the caller, for example by doubling single quotes.
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return orderRemindMsgObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataList(...):" + exp.Message);
            }
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return orderRemindMsgObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataList(...):" + exp.Message);
            }
        }

        /// <summary>
        /// 取得某门店某点菜单已发出的催单记录，按催单时间先后排序（最后一行为最近一次）
        /// </summary>
        public DataTable GetValueRemind(string shopCode, string orderNo)
        {
            try
            {
                // The table is returned as is, not mapped to entities, so callers read its columns
                // directly.
                return orderRemindMsgObj.GetValueRemind(shopCode, orderNo);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetValueRemind(...):" + exp.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return orderRemindMsgObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetDataListCnt(...):" + exp.Message);
            }
        }

        public List<OrderRemindMsgInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Same rows as GetDataList, mapped into OrderRemindMsgInfo objects in table order.
                DataTable dtb = orderRemindMsgObj.GetDataList(sqlCondition, orderBy);
                List<OrderRemindMsgInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetList(...):" + exp.Message);
            }
        }

        public List<OrderRemindMsgInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = orderRemindMsgObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<OrderRemindMsgInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "OrderRemindMsg.GetList(...):" + exp.Message);
            }
        }

        /// <summary>
        /// An empty table yields an empty list. Every listed column must exist in the result, since
        /// the DataRow indexer throws ArgumentException for an unknown name; that exception
        /// surfaces from GetList wrapped with CODE_PATH.
        /// </summary>
        private List<OrderRemindMsgInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<OrderRemindMsgInfo> list = new List<OrderRemindMsgInfo>();
            OrderRemindMsgInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new OrderRemindMsgInfo();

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
                if (row["Shop_Code"] != System.DBNull.Value)
                {
                    entity.Shop_Code = row["Shop_Code"].ToString();
                }
                if (row["Shop_Name"] != System.DBNull.Value)
                {
                    entity.Shop_Name = row["Shop_Name"].ToString();
                }
                if (row["Table_No"] != System.DBNull.Value)
                {
                    entity.Table_No = row["Table_No"].ToString();
                }
                if (row["Order_Date"] != System.DBNull.Value)
                {
                    // Order_Date and Remind_Date are separate columns, and both are read with
                    // Convert.ToDateTime. A DBNull value leaves the entity's default date in
                    // place.
                    entity.Order_Date = Convert.ToDateTime(row["Order_Date"]);
                }
                if (row["Reminder_Code"] != System.DBNull.Value)
                {
                    entity.Reminder_Code = row["Reminder_Code"].ToString();
                }
                if (row["Reminder_Name"] != System.DBNull.Value)
                {
                    entity.Reminder_Name = row["Reminder_Name"].ToString();
                }
                if (row["Reminder_Type"] != System.DBNull.Value)
                {
                    entity.Reminder_Type = row["Reminder_Type"].ToString();
                }
                if (row["Remind_Date"] != System.DBNull.Value)
                {
                    entity.Remind_Date = Convert.ToDateTime(row["Remind_Date"]);
                }
                if (row["Print_Count"] != System.DBNull.Value)
                {
                    // Print_Count and RID are read as ints. Apart from the two dates, every other
                    // column is copied as a string.
                    entity.Print_Count = Convert.ToInt32(row["Print_Count"]);
                }
                if (row["Device_Type"] != System.DBNull.Value)
                {
                    entity.Device_Type = row["Device_Type"].ToString();
                }

                list.Add(entity);
            }

            return list;
        }
    }
}
