/*
 * Business rules for the gift dictionary, layered on DataAccess.Gift.GiftDict. Add validates a
 * gift before inserting it. Rule violations come back as false with errorMsg, while data-layer
 * failures surface as exceptions whose message starts with CODE_PATH and the method name.
 * GetNewItemCode derives the next code from the stored maximum. The two list methods pass their
 * filter, sort and row-limit arguments straight through.
 */
using System;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;

namespace PRINENOR.Modules.BrideDor.Core.Business.Gift
{
    /// <summary>
    /// 类名：GiftDict
    /// 描述：礼品字典
    /// </summary>
    public class GiftDict
    {
        private const string CODE_PATH = "Core.GiftDict.";

        private DataAccess.Gift.GiftDict giftDictObj;

        public GiftDict()
        {
            giftDictObj = new DataAccess.Gift.GiftDict();
        }

        /// <summary>
        /// 添加礼品；同一门店（或全局）下名称不能重复
        /// </summary>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Add(GiftDictInfo entity, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                // Null and empty names are both rejected here, before any database call is made.
                if (string.IsNullOrEmpty(entity.Item_Name))
                {
                    errorMsg = "礼品名称不能为空！";
                    return false;
                }
                // Uniqueness is scoped by the entity's Shop_Code as passed in. A duplicate name
                // returns false and nothing is inserted.
                if (giftDictObj.ExistsByName(entity.Shop_Code, entity.Item_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Item_Name + "]的礼品！";
                    return false;
                }
                // Once both checks pass, the caller gets the data layer's insert flag as is.
                return giftDictObj.Insert(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取新的礼品编码：礼品与收费项目中最大编码加1，第一个为 10001
        /// </summary>
        public string GetNewItemCode()
        {
            try
            {
                int maxCode = giftDictObj.GetMaxItemCode();
                // Any maximum below 10000 is lifted to the floor 10001. For example, a max of 0 or
                // 9999 gives "10001", a max of 10000 also gives "10001", and a max of 10057 gives
                // "10058".
                return (maxCode < 10000 ? 10001 : maxCode + 1).ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetNewItemCode(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return giftDictObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按排序条件获取前X行
        /// </summary>
        public DataTable GetTopXDataList(int topNumber, string sqlFilter, string orderBy)
        {
            try
            {
                return giftDictObj.GetTopXDataList(topNumber, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetTopXDataList(...):" + ex.Message);
            }
        }
    }
}
