/*
 * Business layer for regular-customer records, handing every read and write to one data-access
 * object created in the constructor. Add works as an upsert: it tidies the address, asks
 * ExistsByMobile whether the shop already has that mobile number, and then either updates by
 * mobile number or inserts. Each public method catches any failure and throws a new Exception
 * whose message is CODE_PATH, a method label and the original message. The entity-list methods
 * load a DataTable through the data layer and turn its rows into RegularCustomerInfo objects
 * through one shared row mapper.
 */
using System;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Customer;
using PRINENOR.Modules.BrideDor.Core.Model.Customer;
using System.Data.SqlClient;

namespace PRINENOR.Modules.BrideDor.Core.Business.Customer
{
    /// <summary>
    /// 常客设置 业务实体
    /// </summary>
    public class RegularCustomer
    {
        /// <summary>
        /// Prefix placed at the start of every wrapped exception message, so the class and method
        /// that failed can be read from the message text alone.
        /// </summary>
        private const string CODE_PATH = "Core.RegularCustomer.";
        /// <summary>
        /// The one data-access instance for this business object, set only in the constructor and
        /// shared by every method.
        /// </summary>
        private DataAccess.Customer.RegularCustomer regularCustomerObj;

        
        public RegularCustomer()
        {
            regularCustomerObj = new DataAccess.Customer.RegularCustomer();
        }

        #region 数据操作方法（增、删、改）

        /// <summary>
        /// Returns the result of either UpdateByMobileNo or the data-access Insert. errorMsg is
        /// always null on return, and failures surface as exceptions instead.
        /// </summary>
        public bool Add(RegularCustomerInfo entity, out string errorMsg,params object[] args)
        {
            errorMsg = null;

            try
            {
                if (entity.Address != null)
                {
                    // Straight single and double quotes become the typographic ‘ and “ characters
                    // before the text is stored. A null address is left as it is.
                    entity.Address = entity.Address.Replace("'", "‘").Replace("\"", "“");
                }

                //判断mobileNo是否已经存在:如果已存在则更新记录,不存在则新增
                if (ExistsByMobile(entity.Shop_Code,entity.MobileNo))
                {
                    // When the number is already on file and the new address is null or empty, the
                    // stored address is copied in first. The update by mobile number then carries
                    // the existing address instead of a blank one.
                    if (string.IsNullOrEmpty(entity.Address))
                    {
                        entity.Address = GetEntityByMobile(entity.Shop_Code, entity.MobileNo).Address;
                    }

                    return UpdateByMobileNo(entity);
                }

                // A number that is new for the shop goes through a plain insert, and its boolean
                // result is returned unchanged.
                return regularCustomerObj.Insert(entity);
            }
            catch (Exception ex)
            {
                // Only the message text of the original exception is kept. It is not attached as
                // the inner exception, so its type and stack trace do not reach the caller.
                throw new Exception(CODE_PATH + "RegularCustomer.Add(...):" + ex.Message);
            }
        }
        
        public bool Delete(int rID, out string errorMsg,params object[] args)
        {
            errorMsg = null;

            try
            {
                return regularCustomerObj.Delete(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.Delete(...):" + ex.Message);
            }
        }
        
        /// <summary>
        /// Passes the whole entity to the data-access Update. Add does not use this method; it uses
        /// UpdateByMobileNo for existing numbers.
        /// </summary>
        public bool Update(RegularCustomerInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                return regularCustomerObj.Update(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.Update(...):" + ex.Message);
            }
        }


        /// <summary>
        /// Add calls this for a mobile number that already exists in the shop. It is public, so
        /// callers can also use it directly.
        /// </summary>
        public bool UpdateByMobileNo(RegularCustomerInfo entity)
        {
            try
            {
                return regularCustomerObj.UpdateByMobileNo(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.UpdateByMobileNo(...):" + ex.Message);
            }
        }
        #endregion


        #region 查询业务实体
        
        public bool ExistsByMobile(string shopCode, string mobileNo)
        {
            try
            {
                return regularCustomerObj.ExistsByMobile(shopCode,mobileNo);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.ExistsByMobile(...):" + ex.Message);
            }
        }

        public RegularCustomerInfo GetEntity(int rID)
        {
            try
            {
                return regularCustomerObj.GetEntity(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Add relies on this returning the stored record for the shop and number once
        /// ExistsByMobile has reported a match.
        /// </summary>
        public RegularCustomerInfo GetEntityByMobile(string shopCode, string mobileNo)
        {
            try
            {
                return regularCustomerObj.GetEntityByMobile(shopCode, mobileNo);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.GetEntity(...):" + ex.Message);
            }
        }



        #endregion


        #region 常用列表方法

        //得到数据列表
        public System.Data.DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return regularCustomerObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.GetDataList(...):" + ex.Message);
            }
        }
        //得到分页数据列表
        public System.Data.DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return regularCustomerObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.GetDataList(...):" + ex.Message);
            }
        }

        //得到记录总数
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return regularCustomerObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.GetDataListCnt(...):" + ex.Message);
            }
        }

        //得到实体列表
        public List<RegularCustomerInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Both GetList overloads load the same DataTable that the matching GetDataList
                // overload returns and then map it. The filter and order strings reach the data
                // layer unchanged.
                System.Data.DataTable dtb = regularCustomerObj.GetDataList(sqlCondition, orderBy);

                List<RegularCustomerInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.GetList(...):" + ex.Message);
            }
        }
       
        //得到分页实体列表
        public List<RegularCustomerInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                System.Data.DataTable dtb = regularCustomerObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);

                List<RegularCustomerInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "RegularCustomer.GetList(...):" + ex.Message);
            }
        }

        //转换列表
        private List<RegularCustomerInfo> ConvertDataTableToEntityList(System.Data.DataTable dtb)
        {
            // Builds a fresh entity for each row. A DBNull column is skipped and leaves that
            // property at its default, and an empty table yields an empty list, not null.
            List<RegularCustomerInfo> list = new List<RegularCustomerInfo>();

            RegularCustomerInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new RegularCustomerInfo();
                System.Data.DataRow drw = dtb.Rows[i];

                // Each column is read by name, so the table must contain all six columns or the
                // DataRow indexer throws. RID goes through Convert.ToInt32 and the rest through
                // ToString.
                if (drw["RID"] != DBNull.Value) { entity.RID = Convert.ToInt32(drw["RID"]); }
                if (drw["Shop_Code"] != DBNull.Value) { entity.Shop_Code = drw["Shop_Code"].ToString(); }
                if (drw["Shop_Name"] != DBNull.Value) { entity.Shop_Name = drw["Shop_Name"].ToString(); }
                if (drw["MobileNo"] != DBNull.Value) { entity.MobileNo = drw["MobileNo"].ToString(); }
                if (drw["Customer_Name"] != DBNull.Value) { entity.Customer_Name = drw["Customer_Name"].ToString(); }
                if (drw["Address"] != DBNull.Value) { entity.Address = drw["Address"].ToString(); }

                list.Add(entity);
            }

            return list;
        }
        #endregion
    }
}
