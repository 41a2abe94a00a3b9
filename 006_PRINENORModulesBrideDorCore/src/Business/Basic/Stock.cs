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
                return stockObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Stock.GetDataList(...):" + ex.Message);
            }
        }
    }
}
