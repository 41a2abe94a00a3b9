/*
 * Business-layer wrapper over the data-access SellOutItem for sell-out item records. It adds,
 * edits, deletes, looks up and lists records, and it runs a duplicate check before each add and
 * each edit. Every public method forwards to the one data-access instance created in the
 * constructor. Any exception is rethrown as a new Exception whose message starts with CODE_PATH
 * and the method name. Add and Update report a broken rule as false plus errorMsg rather than
 * throwing. The GetList overloads run the same queries as GetDataList, then map each DataTable row
 * into a SellOutItemInfo through ConvertDataTableToEntityList.
 */
using System;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz;
using System.Data;
using System.Data.SqlClient;

namespace PRINENOR.Modules.BrideDor.Core.Business.MainBiz
{
    /// <summary>
    /// 估清单类
    /// </summary>
    public class SellOutItem
    {
        /// <summary>
        /// Prefix for every wrapped exception message. With the literal in each catch it gives, for
        /// example, "Core.SellOutItem.SellOutItem.Delete(...):" followed by the inner message.
        /// </summary>
        private const string CODE_PATH = "Core.SellOutItem.";

        #region 属性（Fields）

        /// <summary>
        /// Data-access object shared by all methods of this instance. It is built once in the
        /// constructor, so each new business SellOutItem gets its own.
        /// </summary>
        private PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz.SellOutItem sellOutItemObj;

        #endregion

        public SellOutItem()
        {
            sellOutItemObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz.SellOutItem();
        }
        /// <summary>
        /// 添加负估清记录
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Add(SellOutItemInfo entity, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                // The insert duplicate rule is per shop and item code, so the same item code under
                // another shop passes. The check goes through this class's ExistsByItemCode, so a
                // database failure here is wrapped twice, giving
                // "Core.SellOutItem.SellOutItem.Add(...):Core.SellOutItem.SellOutItem.ExistsByItemCode(...):"
                // plus the original text.
                if (this.ExistsByItemCode(entity.Shop_Code, entity.Item_Code))
                {
                    errorMsg = "沽清单中已经存在：" + entity.Item_Name;
                    return false;
                }

                // The result is whatever the data layer's Insert reports. errorMsg stays null on
                // this path, so a false from here comes with no message.
                return sellOutItemObj.Insert(entity);
            }
            catch (Exception ex)
            {
                // The new exception carries the original message text, not the original exception
                // object.
                throw new Exception(CODE_PATH + "SellOutItem.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 删除估清记录
        /// </summary>
        /// <param name="rID"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Delete(int rID, out string errorMsg, params object[] args)
        {
            // An out parameter must be assigned before any return, so errorMsg is set to null even
            // though Delete never fills it.
            errorMsg = null;

            try
            {
                // Returns the data layer's answer unchanged; no existence check runs first.
                return sellOutItemObj.Delete(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.Delete(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 编辑估清记录
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="oldName"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Update(SellOutItemInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                // Name uniqueness is checked only when the name changed. With oldName "A" and
                // Item_Name "A", no lookup runs. A change to "B" fails if any record already has
                // that name. This name lookup takes no shop code, unlike the item-code check used
                // by Add.
                if (entity.Item_Name != oldName && this.ExistsByName(entity.Item_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Item_Name + "]的估清项目！";
                    return false;
                }

                // As in Add, a false from the data layer returns with errorMsg still null.
                return sellOutItemObj.Update(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.Update(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据沽清项目编码查询是否存在
        /// </summary>
        /// <param name="shopCode"></param>
        /// <param name="itemCode"></param>
        /// <returns></returns>
        public bool ExistsByItemCode(string shopCode, string itemCode)
        {
            try
            {
                return sellOutItemObj.ExistsByItemCode(shopCode, itemCode);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.ExistsByItemCode(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按名称查询负估清记录是否存在
        /// </summary>
        /// <param name="item_Name"></param>
        /// <returns></returns>
        public bool ExistsByName(string item_Name)
        {
            try
            {
                return sellOutItemObj.ExistsByName(item_Name);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.ExistsByName(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得估清记录实体
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public SellOutItemInfo GetEntity(int rID)
        {
            try
            {
                return sellOutItemObj.GetEntity(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按条件得到估清记录列表
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return sellOutItemObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按条件得到估清记录列表
        /// </summary>
        /// <param name="currPage">当前页(如设为0， 则返回全部记录）</param>
        /// <param name="pageSize">分页大小</param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return sellOutItemObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按条件得到估清记录列表记录数
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // This takes the same sqlFilter as the paged GetDataList, so a caller can work out
                // the page count: 45 rows at pageSize 20 means 3 pages.
                return sellOutItemObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得负估清记录列表
        /// </summary>
        /// <param name="sqlCondition"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<SellOutItemInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Calls the data layer directly rather than this class's GetDataList, so a failure
                // is wrapped once, with the GetList prefix only.
                DataTable dtb = sellOutItemObj.GetDataList(sqlCondition, orderBy);
                List<SellOutItemInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.GetList(...):" + ex.Message);
            }
        }

        public List<SellOutItemInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Paged variant. The entity list keeps the row order and the page that the data
                // layer returns.
                DataTable dtb = sellOutItemObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<SellOutItemInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SellOutItem.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Maps each row to a new SellOutItemInfo in table order; an empty table gives an empty
        /// list, never null. Every named column must exist, because the DataRow indexer throws when
        /// a column is missing. A DBNull column leaves that property as the new entity holds it.
        /// RID, Price and Operate_Date go through Convert, which throws if the stored value cannot
        /// become the target type.
        /// </summary>
        private List<SellOutItemInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<SellOutItemInfo> list = new List<SellOutItemInfo>();
            // One variable is reused, but a fresh instance is assigned on each pass, so no two
            // list items share an object.
            SellOutItemInfo entity = null;

            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new SellOutItemInfo();
                DataRow row = dtb.Rows[i];

                // DBNull.Value is a singleton, so this reference comparison detects a SQL NULL in
                // the column.
                if (row["RID"] != DBNull.Value)
                {
                    entity.RID = Convert.ToInt32(row["RID"]);
                }
                if (row["Shop_Code"] != DBNull.Value)
                {
                    entity.Shop_Code = row["Shop_Code"].ToString();
                }
                if (row["Item_Type"] != DBNull.Value)
                {
                    entity.Item_Type = row["Item_Type"].ToString();
                }
                if (row["Item_Category"] != DBNull.Value)
                {
                    entity.Item_Category = row["Item_Category"].ToString();
                }
                if (row["Item_Code"] != DBNull.Value)
                {
                    entity.Item_Code = row["Item_Code"].ToString();
                }
                if (row["Item_Name"] != DBNull.Value)
                {
                    entity.Item_Name = row["Item_Name"].ToString();
                }
                if (row["Unit"] != DBNull.Value)
                {
                    entity.Unit = row["Unit"].ToString();
                }
                if (row["Price"] != DBNull.Value)
                {
                    entity.Price = Convert.ToDecimal(row["Price"]);
                }
                if (row["Operate_Date"] != DBNull.Value)
                {
                    entity.Operate_Date = Convert.ToDateTime(row["Operate_Date"]);
                }
                if (row["Operator_Code"] != DBNull.Value)
                {
                    entity.Operator_Code = row["Operator_Code"].ToString();
                }
                if (row["Operator_Name"] != DBNull.Value)
                {
                    entity.Operator_Name = row["Operator_Name"].ToString();
                }

                list.Add(entity);
            }

            return list;
        }
    }
}
