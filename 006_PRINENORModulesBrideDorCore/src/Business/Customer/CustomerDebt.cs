/*
 * Passes debt record inserts, lookups by consumption bill number and deletions to the data access
 * CustomerDebt. Each call runs inside the caller's SqlTransaction, so it commits or rolls back
 * with the surrounding bill work.
 */
using System;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Model.Customer;

namespace PRINENOR.Modules.BrideDor.Core.Business.Customer
{
    /// <summary>
    /// 挂账（欠费记账）
    /// </summary>
    public class CustomerDebt
    {
        private const string CODE_PATH = "Core.CustomerDebt.";

        private DataAccess.Customer.CustomerDebt customerDebtObj;

        public CustomerDebt()
        {
            this.customerDebtObj = new DataAccess.Customer.CustomerDebt();
        }

        public bool Add(CustomerDebtInfo entity, SqlTransaction trans)
        {
            try
            {
                // A false result from the data layer is returned as is, not turned into an
                // exception, so the caller must check it.
                return customerDebtObj.Insert(entity, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "CustomerDebt.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按消费单号取挂账；不存在时 RID 为 0
        /// </summary>
        public CustomerDebtInfo GetEntityByBizNo(string consumeBizNo, SqlTransaction trans)
        {
            try
            {
                return customerDebtObj.GetEntityByBizNo(consumeBizNo, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "CustomerDebt.GetEntityByBizNo(...):" + ex.Message);
            }
        }

        public bool DeleteByConsumeBizNo(string consumeBizNo, SqlTransaction trans)
        {
            try
            {
                // Deletes by consumption bill number within the caller's transaction; the boolean
                // result is passed back unchanged.
                return customerDebtObj.DeleteByConsumeBizNo(consumeBizNo, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "CustomerDebt.DeleteByConsumeBizNo(...):" + ex.Message);
            }
        }
    }
}
