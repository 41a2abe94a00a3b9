/*
 * Builds business transaction numbers from a counter kept per shop and business type through
 * DataAccess.BizTransactionBillNoCreator. The short GetNewBillNo overload wraps the transaction
 * overload in its own TransactionWrapper. The transaction overload creates a missing counter at 0
 * and formats counter + 1. Callers advance the counter with UpdateSequenceNo in the same
 * transaction that writes the business record.
 */
using System;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.Business
{
    /// <summary>
    /// 业务流水号：正常单前缀 + 门店代码 + 业务类型 + 8 位序号（按门店、业务类型各自递增）。
    /// GetNewBillNo 只读出下一个号，序号在业务写入成功后由 UpdateSequenceNo 在同一事务中推进。
    /// </summary>
    public class BizTransactionBillNoCreator
    {
        private const string CODE_PATH = "Core.BizTransactionBillNoCreator.";

        /// <summary>
        /// 在自己的事务中取得新的业务流水号（不推进序号）
        /// </summary>
        public static string GetNewBillNo(string shopCode, string bizType, SystemConfig systemConfig)
        {
            try
            {
                using (TransactionWrapper transactionWrapper = new TransactionWrapper())
                {
                    try
                    {
                        transactionWrapper.BeginTrans();
                        // Delegates to the transaction overload so that creating a missing counter
                        // row and reading it happen as one unit.
                        string newBillNo = GetNewBillNo(shopCode, bizType, systemConfig, transactionWrapper.Transaction);
                        // Committing keeps any counter row created at 0. The number itself is not
                        // reserved, so repeated calls before UpdateSequenceNo return the same
                        // value.
                        transactionWrapper.Complete();
                        return newBillNo;
                    }
                    catch (Exception)
                    {
                        // Rollback undoes a half-created counter row. The outer catch then wraps
                        // the already-prefixed message again, so it carries CODE_PATH twice.
                        transactionWrapper.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetNewBillNo(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 在调用方的事务中取得新的业务流水号（不推进序号）；序号记录不存在时先建一条
        /// </summary>
        public static string GetNewBillNo(string shopCode, string bizType, SystemConfig systemConfig, SqlTransaction trans)
        {
            try
            {
                DataAccess.BizTransactionBillNoCreator obj = new DataAccess.BizTransactionBillNoCreator();
                int curSequenceNo = 0;
                if (!obj.GetCurrentSequenceNo(shopCode, bizType, out curSequenceNo, trans))
                {
                    // A missing counter is created at 0 and read back; if it is still missing, the
                    // call throws rather than building a number.
                    obj.InitSequenceNo(shopCode, bizType, 0, trans);
                    if (!obj.GetCurrentSequenceNo(shopCode, bizType, out curSequenceNo, trans))
                    {
                        throw new Exception("获取新单号序列失败！");
                    }
                }
                // Example: with prefix P, shop "001", type "05" and counter 123, the result is
                // "P00105" + "00000124". Counters past 99999999 give more than eight digits
                // because PadLeft only pads.
                return systemConfig.BizConfigInfo.NormalBillNo_Prefix + shopCode + bizType + (curSequenceNo + 1).ToString().PadLeft(8, '0');
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetNewBillNo(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 推进序号（在调用方的事务中）
        /// </summary>
        public static bool UpdateSequenceNo(string shopCode, string bizType, SqlTransaction trans)
        {
            try
            {
                // Must run in the transaction that writes the business record, so a rollback there
                // also undoes the advance.
                return new DataAccess.BizTransactionBillNoCreator().UpdateSequenceNo(shopCode, bizType, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateSequenceNo(...):" + ex.Message);
            }
        }
    }
}
