/*
 * Manages the dictionary of charge categories for goods and items: adding, deleting, editing,
 * status changes and lookups, each handed to one data-access object. Add and AddFoodCategory
 * follow the same steps. They refuse duplicate names or codes, then either keep the caller's code
 * or derive a four-character code from the table's current codes through DBUtils.GetMaxValue.
 * Delete and Update protect system-defined categories and consult ChargeItemDict, so a category
 * that has items under it is not deleted and does not change its type. A broken rule returns false
 * with errorMsg, and errors from the data layer are rethrown with CODE_PATH and the method name in
 * front.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.DataAccess;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.Business.Goods
{
    /// <summary>
    /// 商品/项目收费分类字典 业务层
    /// </summary>
    public class ChargeItemCategoryDict
    {
        /// <summary>
        /// Prefix for wrapped exception messages, followed by the class and method name.
        /// </summary>
        private const string CODE_PATH = "Core.ChargeItemCategoryDict.";

        /// <summary>
        /// Data-access object whose simple name matches this class, so it is written with its full
        /// namespace; every method hands its database work to it.
        /// </summary>
        private PRINENOR.Modules.BrideDor.Core.DataAccess.Goods.ChargeItemCategoryDict chargeItemCategoryDictObj;

        public ChargeItemCategoryDict()
        {
            this.chargeItemCategoryDictObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Goods.ChargeItemCategoryDict();
        }

        /// <summary>
        /// 添加分类
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="autoCreateCategoryCode">是否自动创建分类代码</param>
        /// <param name="categoryCode">返回分类代码</param>
        /// <param name="errorMsg"></param>
        /// <param name="args">...</param>
        /// <returns></returns>
        public bool Add(ChargeItemCategoryDictInfo entity, bool autoCreateCategoryCode, out string categoryCode, out string errorMsg, params object[] args)
        {
            // Out values start null, so a refusal returns false with only errorMsg set.
            categoryCode = null;
            errorMsg = null;
            try
            {
                #region 若分类名或分类代码已经存在，就返回错误信息
                // Both duplicate checks run on the entity as passed in, so the code check sees the
                // caller's Category_Code even when a new code is generated afterwards.
                if (this.ExistsByName(entity.Category_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Category_Name + "]的分类！";
                    return false;
                }
                if (this.ExistsByID(entity.Category_Code))
                {
                    errorMsg = "系统中已经存在代码为[" + entity.Category_Code + "]的分类！";
                    return false;
                }
                #endregion

                #region 设置分类代码
                // With auto-creation, the code comes from DBUtils.GetMaxValue over Category_Code,
                // skipping the row coded '0999', and is left-padded with zeros to four characters.
                // A result of 12 becomes "0012", a result four or more characters long is kept as
                // is, and the result replaces any code the caller set.
                if (autoCreateCategoryCode)
                {
                    categoryCode = DBUtils.GetMaxValue(DBConfig.Tb_Prefix + "ChargeItem_Category_Dict", "Category_Code", "Category_Code<>'0999'", true).ToString();
                    categoryCode = categoryCode.PadLeft(4, '0');
                    entity.Category_Code = categoryCode;
                }
                else
                {
                    // Otherwise the caller's code is reported back unchanged and used for the
                    // insert.
                    categoryCode = entity.Category_Code;
                }
                #endregion

                // The insert's result is returned directly; categoryCode already holds the code
                // even when the insert returns false.
                return this.chargeItemCategoryDictObj.Insert(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 增加餐饮收费分类
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="autoCreateCategoryCode">是否自动创建分类代码</param>
        /// <param name="categoryCode">返回分类代码</param>
        /// <param name="errorMsg"></param>
        /// <param name="args">...</param>
        /// <returns></returns>
        public bool AddFoodCategory(ChargeItemCategoryDictInfo entity, bool autoCreateCategoryCode, out string categoryCode, out string errorMsg, params object[] args)
        {
            // Same steps as Add; only the method name in a wrapped exception message differs.
            categoryCode = null;
            errorMsg = null;
            try
            {
                #region 若分类名或分类代码已经存在，就返回错误信息
                if (this.ExistsByName(entity.Category_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Category_Name + "]的分类！";
                    return false;
                }
                if (this.ExistsByID(entity.Category_Code))
                {
                    errorMsg = "系统中已经存在代码为[" + entity.Category_Code + "]的分类！";
                    return false;
                }
                #endregion

                #region 设置分类代码
                if (autoCreateCategoryCode)
                {
                    // As in Add, the maximum comes from all categories except the '0999' row,
                    // since food and non-food codes share one code range.
                    categoryCode = DBUtils.GetMaxValue(DBConfig.Tb_Prefix + "ChargeItem_Category_Dict", "Category_Code", "Category_Code<>'0999'", true).ToString();
                    // Padding works as in Add: a shorter value gets leading zeros up to four
                    // characters.
                    categoryCode = categoryCode.PadLeft(4, '0');
                    entity.Category_Code = categoryCode;
                }
                else
                {
                    categoryCode = entity.Category_Code;
                }
                #endregion

                return this.chargeItemCategoryDictObj.Insert(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.AddFoodCategory(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 删除分类
        /// </summary>
        /// <param name="category_Code"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args">...</param>
        /// <returns></returns>
        public bool Delete(string category_Code, out string errorMsg, params object[] args)
        {
            // errorMsg stays null unless a rule refuses the delete.
            errorMsg = null;
            try
            {
                #region 判断是否系统预定义的分类，若是则返回错误信息
                // The stored record is read first, and a category whose Is_SysDefine is "1" cannot
                // be deleted.
                ChargeItemCategoryDictInfo entity = this.GetEntity(category_Code);
                if (entity.Is_SysDefine == "1")
                {
                    errorMsg = "不允许删除系统预定义分类！";
                    return false;
                }
                #endregion

                #region 看是否有隶属于该分类的商品/项目，若有，则不删除
                ChargeItemDict bllChargeItem = new ChargeItemDict();
                // The code is embedded in a SQL filter string. Single quotes are doubled so a
                // quote in the code stays inside the literal (O'1 becomes 'O''1'), and null is
                // treated as an empty string. Any count above zero blocks the delete.
                int cnt = bllChargeItem.GetDataListCnt("Category_Code='" + (category_Code ?? "").Replace("'", "''") + "'");
                if (cnt > 0)
                {
                    errorMsg = "有隶属于该分类的商品/项目，暂时不能删除！";
                    return false;
                }
                #endregion

                // Only reached when the category is not system-defined and has no items.
                return this.chargeItemCategoryDictObj.Delete(category_Code);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.Delete(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 修改分类信息
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="oldName">编辑前的分类名称</param>
        /// <param name="oldItemType">编辑前的性质</param>
        /// <param name="errorMsg"></param>
        /// <param name="args">...</param>
        /// <returns></returns>
        public bool Update(ChargeItemCategoryDictInfo entity, string oldName, string oldItemType, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                #region 判断是否系统预定义的分类，若是则返回错误信息
                // Unlike Delete, the system-defined flag is read from the entity passed in, not
                // read again from storage.
                if (entity.Is_SysDefine == "1")
                {
                    errorMsg = "不允许修改系统预定义分类！";
                    return false;
                }
                #endregion

                #region 若分类名已经存在，就返回错误信息
                // The name check only runs when the name changed, so saving a category under its
                // own name does not collide with itself.
                if (entity.Category_Name != oldName && this.ExistsByName(entity.Category_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Category_Name + "]的分类！";
                    return false;
                }
                #endregion

                #region 看是否有隶属于该分类的商品/项目，若有，且修改了性质，则返回错误信息
                // Changing Item_Type is blocked while any item belongs to the category, counted
                // with the same quoted filter as in Delete; when the type is unchanged, no count
                // is made.
                if (entity.Item_Type != oldItemType)
                {
                    ChargeItemDict bllChargeItem = new ChargeItemDict();
                    int cnt = bllChargeItem.GetDataListCnt("Category_Code='" + (entity.Category_Code ?? "").Replace("'", "''") + "'");
                    if (cnt > 0)
                    {
                        errorMsg = "有隶属于该分类的商品/项目，暂时不能修改分类性质！";
                        return false;
                    }
                }
                #endregion


                // The data layer's result is returned as is.
                return this.chargeItemCategoryDictObj.Update(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.Update(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 修改执行状态
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool UpdateStatus(string key, string value)
        {
            try
            {
                // key and value are passed to the data layer unchanged.
                return this.chargeItemCategoryDictObj.UpdateStatus(key, value);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.UpdateStatus(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 判断某个收费分类是否存在
        /// </summary>
        /// <param name="category_Code"></param>
        /// <returns>boolean</returns>
        public bool ExistsByID(string category_Code)
        {
            try
            {
                // Used by Add and AddFoodCategory to refuse a code that already exists.
                return this.chargeItemCategoryDictObj.ExistsByID(category_Code);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.ExistsByID(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 判断某个收费分类是否存在
        /// </summary>
        /// <param name="category_Name"></param>
        /// <returns>boolean</returns>
        public bool ExistsByName(string category_Name)
        {
            try
            {
                // Used by Add and AddFoodCategory, and by Update when the name changed.
                return this.chargeItemCategoryDictObj.ExistsByName(category_Name);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.ExistsByName(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取收费分类实体类
        /// </summary>
        /// <param name="category_Code"></param>
        /// <returns>ChargeItemCategoryDictInfo</returns>
        public ChargeItemCategoryDictInfo GetEntity(string category_Code)
        {
            try
            {
                // Delete reads Is_SysDefine from the entity returned here.
                return this.chargeItemCategoryDictObj.GetEntity(category_Code);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据筛选条件获取[收费分类]数据集
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return this.chargeItemCategoryDictObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据筛选条件获取一页的数据集
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return this.chargeItemCategoryDictObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return this.chargeItemCategoryDictObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取[收费分类]列表
        /// </summary>
        /// <param name="sqlCondition">筛选条件</param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<ChargeItemCategoryDictInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                //实例化DataTable
                DataTable dtb = this.chargeItemCategoryDictObj.GetDataList(sqlCondition, orderBy);
                // An empty table gives an empty list.
                List<ChargeItemCategoryDictInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取一页的[收费分类]列表
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="sqlFilter">筛选条件</param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<ChargeItemCategoryDictInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                //实例化DataTable
                DataTable dtb = this.chargeItemCategoryDictObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<ChargeItemCategoryDictInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemCategoryDict.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 将 DataTable 类型转换为  List<T> 类型
        /// </summary>
        /// <param name="dtb"></param>
        /// <returns></returns>
        private List<ChargeItemCategoryDictInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            // Each row becomes a new entity. The five columns read below must be present in the
            // table, since the DataRow indexer throws for an unknown name, and a DBNull value
            // leaves that property at its default.
            List<ChargeItemCategoryDictInfo> list = new List<ChargeItemCategoryDictInfo>();
            ChargeItemCategoryDictInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new ChargeItemCategoryDictInfo();
                DataRow dr = dtb.Rows[i];
                if (dr["Category_Code"] != System.DBNull.Value)
                {
                    entity.Category_Code = dr["Category_Code"].ToString();
                }
                if (dr["Category_Name"] != System.DBNull.Value)
                {
                    entity.Category_Name = dr["Category_Name"].ToString();
                }
                if (dr["Item_Type"] != System.DBNull.Value)
                {
                    entity.Item_Type = dr["Item_Type"].ToString();
                }
                if (dr["Is_SysDefine"] != System.DBNull.Value)
                {
                    entity.Is_SysDefine = dr["Is_SysDefine"].ToString();
                }
                if (dr["Status"] != System.DBNull.Value)
                {
                    entity.Status = dr["Status"].ToString();
                }

                list.Add(entity);
            }
            return list;
        }
    }
}
