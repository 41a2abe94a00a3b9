/*
 * Paged query of charge bill item rows, passed to the data access ChargeItem, with errors rethrown
 * under CODE_PATH.
 */
using System;
using System.Data;

namespace PRINENOR.Modules.BrideDor.Core.Business.Consume
{
    /// <summary>
    /// 收银账本明细（收银单明细的查询）
    /// </summary>
    public class ChargeBookItem
    {
        private const string CODE_PATH = "Core.ChargeBookItem.";

        /// <summary>
        /// The same data access class that ChargeMaster uses to insert and read the item rows of a
        /// bill.
        /// </summary>
        private DataAccess.Consume.ChargeItem chargeItemObj;

        public ChargeBookItem()
        {
            this.chargeItemObj = new DataAccess.Consume.ChargeItem();
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return chargeItemObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeBookItem.GetDataList(...):" + ex.Message);
            }
        }
    }
}
