/*
 * Grants member points, or takes them back with a negative number, inside the caller's
 * transaction. The steps run in this order: draw a new bill number for the shop, store the
 * donation record, write a point ledger entry through MemberPointBook, then advance the shop's
 * bill sequence. Any failure is rethrown with the class path prefixed. The caller must roll back,
 * because the writes made so far stay in its transaction.
 */
using System;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Sale;

namespace PRINENOR.Modules.BrideDor.Core.Business.Sale
{
    /// <summary>
    /// 积分赠送
    /// </summary>
    public class PointDonate
    {
        private const string CODE_PATH = "Core.PointDonate.";

        /// <summary>
        /// One data-access object, created in the constructor and reused by every Add call on this
        /// instance.
        /// </summary>
        private DataAccess.Sale.PointDonate pointDonateObj;

        public PointDonate()
        {
            this.pointDonateObj = new DataAccess.Sale.PointDonate();
        }

        /// <summary>
        /// 在调用方的事务中赠送（或以负数收回）积分：生成流水号、记积分赠送单、记积分流水。
        /// 积分为 0 时什么也不做。
        /// </summary>
        public bool Add(PointDonateInfo entity, SystemConfig systemConfig, out string bizNo, SqlTransaction trans)
        {
            bizNo = string.Empty;
            // Zero points returns true with bizNo empty, and no bill number is drawn or consumed.
            if (entity.Donate_Points == 0)
            {
                return true;
            }
            try
            {
                // This only reads the next number. UpdateSequenceNo below advances it after both
                // records are written, in the same transaction.
                entity.BizNo = BizTransactionBillNoCreator.GetNewBillNo(entity.Shop_Code, BizTransactionType.POINT_DONATE, systemConfig, trans);

                int newId;
                if (!pointDonateObj.Insert(entity, trans, out newId))
                {
                    throw new Exception("添加积分赠送记录失败！");
                }

                // With no remark, the ledger text names the bill, for example "积分赠送，赠送单号："
                // followed by the new BizNo.
                string remark = string.IsNullOrEmpty(entity.Remark) ? "积分赠送，赠送单号：" + entity.BizNo : entity.Remark;
                new MemberPointBook().Add(entity.MemberID, entity.Donate_Points, entity.Operate_Date, entity.Operator_Code, entity.Operator_Name,
                    entity.Shop_Code, entity.Shop_Name, remark, systemConfig, trans);

                if (!BizTransactionBillNoCreator.UpdateSequenceNo(entity.Shop_Code, BizTransactionType.POINT_DONATE, trans))
                {
                    throw new Exception("更新单据序号失败！");
                }
                // bizNo is filled only after every step has succeeded.
                bizNo = entity.BizNo;
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "PointDonate.Add(...):" + ex.Message);
            }
        }
    }
}
