/*
 * Reads voucher instances and marks them used or unused inside the caller's transaction.
 * ConsumeVoucher compares the requested flag with the instance's current flag to decide whether
 * the voucher definition's used count goes up by one, down by one or stays. It passes that change
 * to the data layer. On success it copies the new state onto the passed instance, so later calls
 * start from it.
 */
using System;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Model.Voucher;

namespace PRINENOR.Modules.BrideDor.Core.Business.Voucher
{
    /// <summary>
    /// 代金券
    /// </summary>
    public class Voucher
    {
        private const string CODE_PATH = "Core.Voucher.";

        /// <summary>
        /// One data-access object per Voucher instance, shared by both methods.
        /// </summary>
        private DataAccess.Voucher.Voucher voucherObj;

        public Voucher()
        {
            this.voucherObj = new DataAccess.Voucher.Voucher();
        }

        /// <summary>
        /// 取得代金券实例（连同其定义 VoucherDictInfo）；不存在时 VoucherNo 为空
        /// </summary>
        public VoucherInstanceInfo GetVoucherInstanceEntity(string voucherNo)
        {
            try
            {
                // Failures are rethrown with "Core.Voucher.Voucher.GetVoucherInstanceEntity(...):"
                // in front of the message.
                return voucherObj.GetVoucherInstanceEntity(voucherNo);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Voucher.GetVoucherInstanceEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 在调用方的事务中使用（usingFlag 为已使用）或撤销使用（未使用）代金券，
        /// 记下使用门店和日期，并增减代金券定义的已使用数量
        /// </summary>
        public bool ConsumeVoucher(VoucherInstanceInfo voucherInfo, string usedShopCode, string usedShopName, DateTime usedDate,
            string usingFlag, SqlTransaction trans)
        {
            try
            {
                string used = ((int)Enums.Voucher.VoucherUsingFlag.Used).ToString("d");
                int usedCountChange = 0;
                // Unused to used gives +1, used to unused gives -1, and used to used gives 0.
                // Repeating a call does not count twice, as long as voucherInfo matches the stored
                // state.
                if (usingFlag == used && voucherInfo.Using_Flag != used)
                {
                    usedCountChange = 1;
                }
                else if (usingFlag != used && voucherInfo.Using_Flag == used)
                {
                    usedCountChange = -1;
                }
                if (!voucherObj.ConsumeVoucher(voucherInfo.VoucherNo, voucherInfo.Voucher_Code, usedShopCode, usedShopName, usedDate,
                    usingFlag, usedCountChange, trans))
                {
                    // A false from the data layer is returned without an exception, and the
                    // instance keeps its old values.
                    return false;
                }
                // The in-memory instance is updated only after the database call succeeds. It
                // keeps these values even if the caller later rolls back.
                voucherInfo.Using_Flag = usingFlag;
                voucherInfo.Used_Date = usedDate;
                voucherInfo.Used_Shop_Code = usedShopCode;
                voucherInfo.Used_Shop_Name = usedShopName;
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Voucher.ConsumeVoucher(...):" + ex.Message);
            }
        }
    }
}
