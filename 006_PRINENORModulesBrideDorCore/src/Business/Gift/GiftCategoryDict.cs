/*
 * Read-only business wrapper over the data-access GiftCategoryDict: GetDataList passes its filter
 * and sort text through unchanged and returns the resulting table.
 */
using System;
using System.Data;

namespace PRINENOR.Modules.BrideDor.Core.Business.Gift
{
    /// <summary>
    /// 类名：GiftCategoryDict
    /// 描述：礼品分类字典
    /// </summary>
    public class GiftCategoryDict
    {
        private const string CODE_PATH = "Core.GiftCategoryDict.";

        private DataAccess.Gift.GiftCategoryDict categoryObj;

        public GiftCategoryDict()
        {
            categoryObj = new DataAccess.Gift.GiftCategoryDict();
        }

        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return categoryObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                // Only the original message survives, prefixed with CODE_PATH and the method name;
                // the original exception object is not attached.
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }
    }
}
