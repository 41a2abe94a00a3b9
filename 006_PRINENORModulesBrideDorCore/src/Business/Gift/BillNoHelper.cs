/*
 * Issues stock-in and stock-out bill numbers from a per-shop counter. The counter is kept through
 * the same DataAccess.BizTransactionBillNoCreator used for business numbers, under the key "BILL"
 * plus the bill type, so these counters stay separate from business-type counters. The overload
 * without a transaction opens and commits its own TransactionWrapper. The other overload takes the
 * prefix from SystemConfig, creates a missing counter, advances it and formats the number inside
 * the caller's transaction.
 */
using System;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.Business.Gift
{
    /// <summary>
    /// 出入库单号：入库单（billType "1"）前缀 R、出库单（"2"）前缀 C，加门店代码和 8 位序号。
    /// 序号存于 va_BizTransaction_SequenceNo（Biz_Type 为 "BILL" + billType），取号即推进。
    /// </summary>
    public class BillNoHelper
    {
        private const string CODE_PATH = "Core.BillNoHelper.";

        /// <summary>
        /// 入库单
        /// </summary>
        public const string IN_BILL = "1";

        /// <summary>
        /// 出库单
        /// </summary>
        public const string OUT_BILL = "2";

        /// <summary>
        /// 在自己的事务中取号
        /// </summary>
        public string GetNewBillNo(string shopCode, string billType, SystemConfig systemConfig)
        {
            try
            {
                using (TransactionWrapper transactionWrapper = new TransactionWrapper())
                {
                    try
                    {
                        transactionWrapper.BeginTrans();
                        string newBillNo = GetNewBillNo(shopCode, billType, systemConfig, transactionWrapper.Transaction);
                        // The commit makes the advance permanent, so the number is used up even if
                        // the caller never uses it.
                        transactionWrapper.Complete();
                        return newBillNo;
                    }
                    catch (Exception)
                    {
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
        /// 在调用方的事务中取号
        /// </summary>
        public string GetNewBillNo(string shopCode, string billType, SystemConfig systemConfig, SqlTransaction trans)
        {
            string prefix;
            // Unknown types are rejected before any database access and outside the try, so the
            // message carries CODE_PATH only once.
            if (billType == IN_BILL)
            {
                prefix = systemConfig.BizConfigInfo.ChargeItemInBillNo_Prefix;
            }
            else if (billType == OUT_BILL)
            {
                prefix = systemConfig.BizConfigInfo.ChargeItemOutBillNo_Prefix;
            }
            else
            {
                throw new Exception(CODE_PATH + "GetNewBillNo(...):未知的单据类型[" + billType + "]！");
            }

            try
            {
                string sequenceKey = "BILL" + billType;
                DataAccess.BizTransactionBillNoCreator obj = new DataAccess.BizTransactionBillNoCreator();
                int curSequenceNo = 0;
                if (!obj.GetCurrentSequenceNo(shopCode, sequenceKey, out curSequenceNo, trans))
                {
                    // Unlike BizTransactionBillNoCreator, the counter is not read again after
                    // being created; the number is built from curSequenceNo as the failed read
                    // left it.
                    obj.InitSequenceNo(shopCode, sequenceKey, 0, trans);
                }
                // A failed advance throws, so the caller's transaction can roll back instead of
                // returning a number that was not recorded.
                if (!obj.UpdateSequenceNo(shopCode, sequenceKey, trans))
                {
                    throw new Exception("更新单据序号失败！");
                }
                // Example: shop "001" with counter 41 gives prefix + "001" + "00000042", without
                // the business-type part that BizTransactionBillNoCreator adds.
                return prefix + shopCode + (curSequenceNo + 1).ToString().PadLeft(8, '0');
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetNewBillNo(...):" + ex.Message);
            }
        }
    }
}
