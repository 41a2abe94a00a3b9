/*
 * Produces the next four-digit order sequence number for a shop and date string. The work runs
 * either inside a caller's SqlTransaction or inside one this class opens and commits itself. The
 * transactional overload reads the current counter, creates it at 0 when absent, and returns the
 * counter plus one, zero-padded. Advancing the stored counter goes through UpdateSequenceNo, which
 * GetNewBillNo does not call.
 */
using System;
using System.Globalization;

using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz;
using System.Data.SqlClient;

namespace PRINENOR.Modules.BrideDor.Core.Business.MainBiz
{
    /// <summary>
    /// 单号序列创建 业务实体
    /// </summary>
    public class OrderSequenceNoCreator
    {
        private const string CODE_PATH = "Core.OrderSequenceNoCreator.";



        //获取新单号  适用于无事务过程（内部后自动commit）
        public static string GetNewBillNo(string shopCode, string dateStr, SystemConfig systemConfig)
        {
            try
            {
                using (TransactionWrapper transactionWrapper = new TransactionWrapper())
                {
                    try
                    {
                        transactionWrapper.BeginTrans();

                        // Delegates to the transactional overload with its own transaction, so a
                        // counter row that overload creates is committed by Complete.
                        string newBillNo = GetNewBillNo( shopCode,  dateStr,  systemConfig,  transactionWrapper.Transaction);

                        transactionWrapper.Complete();

                        return newBillNo;
                    }
                    catch (Exception)
                    {
                        transactionWrapper.Rollback();
                        throw;
                    }
                    finally
                    {
                        transactionWrapper.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetNewBillNo(...):" + ex.Message);
            }
        }
        //获取新单号  适用于在内部事务过程内调用（内部不会自动commit）
        public static string GetNewBillNo(string shopCode, string dateStr, SystemConfig systemConfig,SqlTransaction trans)
        {
            try
            {
                DataAccess.MainBiz.OrderSequenceNoCreator obj = new DataAccess.MainBiz.OrderSequenceNoCreator();

                //如果当天的序列不存在，则自动初始化
                int curSequenceNo = 0;
                // When no counter exists for this shop and date, one is created at 0 in the same
                // transaction and read again. A second failed read throws.
                if(!obj.GetCurrentSequenceNo(shopCode, dateStr, out curSequenceNo,trans))
                {
                    obj.InitSequenceNo(shopCode , dateStr, 0,trans);

                    if (!obj.GetCurrentSequenceNo(shopCode, dateStr, out curSequenceNo, trans))
                    {
                        throw new Exception("获取新单号序列失败！");
                    }
                }


                //新的序列
                string newSequence = (curSequenceNo + 1).ToString();

                // PadLeft only adds zeros. A current value of 7 becomes "0008", while 9999 gives
                // "10000", five characters, since nothing is cut off.
                newSequence = newSequence.PadLeft(4, '0');

                return newSequence;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetNewBillNo(...):" + ex.Message);
            }
        }



        //更新当前单号的序列号
        public static bool UpdateSequenceNo(string shopCode, string dateStr, SqlTransaction trans)
        {
            try
            {
                DataAccess.MainBiz.OrderSequenceNoCreator obj = new DataAccess.MainBiz.OrderSequenceNoCreator();

                // Takes the caller's transaction, so the advance commits or rolls back together
                // with the rest of that transaction's work.
                return obj.UpdateSequenceNo(shopCode, dateStr, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateSequenceNo(...):" + ex.Message);
            }
        }



        //获取单号的日期字符串
        public static string GetOrderDateStr(DateTime dt)
        {
            // Invariant culture keeps the Gregorian calendar and ASCII digits whatever the thread
            // culture. The result is year, month and day as eight digits run together.
            return dt.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }
}
