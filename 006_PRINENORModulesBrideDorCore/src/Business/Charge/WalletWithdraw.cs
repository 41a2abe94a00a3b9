/*
 * Thin business wrapper that passes filtered, ordered list queries for wallet withdrawal records
 * to the data access WalletWithdraw.
 */
using System;
using System.Data;

namespace PRINENOR.Modules.BrideDor.Core.Business.Charge
{
    /// <summary>
    /// 类名：WalletWithdraw
    /// 描述：会员储值账户提现记录
    /// </summary>
    public class WalletWithdraw
    {
        private const string CODE_PATH = "Core.WalletWithdraw.";

        private PRINENOR.Modules.BrideDor.Core.DataAccess.Charge.WalletWithdraw dataObj;

        public WalletWithdraw()
        {
            dataObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Charge.WalletWithdraw();
        }

        /// <summary>
        /// 取得符合条件的记录
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // Filter and ordering text pass through unchanged; any failure is rethrown as a
                // new Exception prefixed with CODE_PATH and the method name.
                return dataObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }
    }
}
