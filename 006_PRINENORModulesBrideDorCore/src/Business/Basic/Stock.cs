/*
 * Business wrapper over the data access Stock for filtered stock list and count queries. It also
 * checks whether the initial stock import is finished by reading a business configuration item
 * from the database. Errors are rethrown as a new Exception carrying CODE_PATH and the method
 * name.
 */
using System;
using System.Data;

namespace PRINENOR.Modules.BrideDor.Core.Business.Basic
{
    /// <summary>
    /// 收费项目库存（别名 s 为库存表，i 为收费项目字典）
    /// </summary>
    public class Stock
    {
        private const string CODE_PATH = "Core.Stock.";

        private DataAccess.Basic.Stock stockObj;

        public Stock()
        {
            this.stockObj = new DataAccess.Basic.Stock();
        }

        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // Filter and ordering text pass unchanged to the data layer.
                return stockObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stock.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得当前筛选条件下的库存记录数（筛选列见 DataAccess.Basic.Stock.GetDataListCnt）
        /// </summary>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return stockObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stock.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 库存初始化是否已完成（系统参数 GOODS_STOCKINIT_STATUS 为 "1"）。
        /// 商品与礼品共用收费项目库存表，完成后不再允许导入初始库存。
        /// </summary>
        /// <param name="shopCode">门店编码</param>
        /// <param name="isAlreadyInit">是否已完成</param>
        public void CheckStockInitStatus(string shopCode, out bool isAlreadyInit)
        {
            try
            {
                // The value is read from the database on every call through
                // BizConfig.GetConfigItemValueFromDB.
                string value = Config.SystemConfig.BizConfig.GetConfigItemValueFromDB(Config.SystemConfig.BizConfig.ConfigKey.GOODS_STOCKINIT_STATUS);
                // Only the exact string "1" counts as finished; null, empty, "0" or " 1" all give
                // false.
                isAlreadyInit = (value == "1");
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stock.CheckStockInitStatus(...):" + ex.Message);
            }
        }
    }
}
