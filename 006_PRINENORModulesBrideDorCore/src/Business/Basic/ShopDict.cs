/*
 * Business layer for the shop dictionary. Add and Update check through the data access ShopDict
 * that the shop name is unique before writing, and Add also assigns the next shop code. The other
 * methods pass status changes, single-record reads and filtered or paged list queries straight
 * through. Every method catches any exception and rethrows a new Exception whose message is
 * CODE_PATH, the method name and the original text, so callers see only the inner message text.
 */
using System;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.DataAccess;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.Business.Basic
{
    /// <summary>
    /// 类名：ShopDict
    /// 描述：PRINENOR.Modules.BrideDor.Core.Business.Basic.ShopDict
    /// </summary>
    public class ShopDict
    {
        /// <summary>
        /// Prefix of every rethrown message, e.g. "Core.ShopDict.Add(...):" followed by the
        /// original error text.
        /// </summary>
        private const string CODE_PATH = "Core.ShopDict.";

        /// <summary>
        /// Created once by the constructor and shared by all methods; each ShopDict instance gets
        /// its own data access object.
        /// </summary>
        private PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.ShopDict shopDictObj;

        public ShopDict()
        {
            shopDictObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.ShopDict();
        }

        /// <summary>
        /// 添加门店，门店编码取最大编码加1，补足3位（如 002）
        /// </summary>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Add(ShopDictInfo entity, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                // A duplicate name is refused with errorMsg set and false returned before any shop
                // code is computed.
                if (shopDictObj.ExistsByName(entity.Shop_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Shop_Name + "]的门店！";
                    return false;
                }
                // The code comes from DBUtils.GetMaxValue over Shop_Code in the prefixed Shop_Dict
                // table and is padded to three characters: a value of 2 becomes "002", while 1000
                // stays "1000" because PadLeft only pads and never truncates.
                entity.Shop_Code = DBUtils.GetMaxValue(DBConfig.Tb_Prefix + "Shop_Dict", "Shop_Code", true).ToString().PadLeft(3, '0');
                // A false result here means the insert itself failed; errorMsg stays null in that
                // case.
                return shopDictObj.Insert(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 更新门店
        /// </summary>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Update(ShopDictInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                // The name check runs only when the name changed (ordinal, case-sensitive
                // comparison, so "Main" to "main" counts as a change), so a shop keeping its own
                // name is not rejected as a duplicate of itself.
                if (entity.Shop_Name != oldName && shopDictObj.ExistsByName(entity.Shop_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Shop_Name + "]的门店！";
                    return false;
                }
                // As in Add, a false result from the data layer comes back with errorMsg still
                // null.
                return shopDictObj.Update(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Update(...):" + ex.Message);
            }
        }

        public bool UpdateStatus(string key, string value)
        {
            try
            {
                // key and value pass unchanged to the data layer, and its result is returned as
                // is.
                return shopDictObj.UpdateStatus(key, value);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateStatus(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得门店；不存在时返回空实体（Shop_Code 为空）
        /// </summary>
        public ShopDictInfo GetEntity(string shop_Code)
        {
            try
            {
                return shopDictObj.GetEntity(shop_Code);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntity(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return shopDictObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return shopDictObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return shopDictObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }
    }
}
