/*
 * Records a member's purchase of a point card, creating one purchase record and one member card
 * per selected term, and lists existing purchase records. AddBatchlly first validates the terms,
 * the card and the member without a transaction, returning false with errorMsg on the first
 * problem. It then opens one transaction and handles each term in order. For each term it takes a
 * business number, inserts the purchase, inserts the member's card linked to the new purchase ID,
 * raises the member's card-purchase total and advances the number sequence. Any failure inside
 * rolls back every term, and the exception is rethrown with CODE_PATH and the method name.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.DataAccess;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Model.PointCard;

namespace PRINENOR.Modules.BrideDor.Core.Business.PointCard
{
    /// <summary>
    /// 类名：PointCardCharge
    /// 描述：会员计次卡购卡记录
    /// </summary>
    public class PointCardCharge
    {
        private const string CODE_PATH = "Core.PointCardCharge.";

        private PRINENOR.Modules.BrideDor.Core.DataAccess.PointCard.PointCardCharge dataObj;

        public PointCardCharge()
        {
            dataObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.PointCard.PointCardCharge();
        }

        /// <summary>
        /// 取得符合条件的记录
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return dataObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 会员购买计次卡：每个期间(term)生成一张购卡单和一张会员计次卡，并累计会员的购卡金额，全部在一个事务中完成
        /// </summary>
        /// <param name="entity">购卡信息（会员、支付方式、计次卡、金额、操作员、门店）</param>
        /// <param name="termList">购买的期间；不区分期间的计次卡为 "-"</param>
        /// <param name="pointCardInfo">所购计次卡</param>
        /// <param name="systemConfig">系统配置</param>
        /// <param name="errorMsg">失败时返回的错误信息</param>
        public bool AddBatchlly(PointCardChargeInfo entity, List<string> termList, PointCardInfo pointCardInfo, SystemConfig systemConfig, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                #region 购卡前的检查
                // A null or empty term list is rejected before any other check.
                if (termList == null || termList.Count == 0)
                {
                    errorMsg = "必须选择至少一个购买期间！";
                    return false;
                }
                // checkedTerms collects the terms already seen, so a term listed twice is refused.
                // For example, ["A","B","A"] fails on the second "A", and an empty string fails at
                // once.
                List<string> checkedTerms = new List<string>();
                foreach (string term in termList)
                {
                    if (string.IsNullOrEmpty(term) || checkedTerms.Contains(term))
                    {
                        errorMsg = "购买期间[" + term + "]为空或重复！";
                        return false;
                    }
                    checkedTerms.Add(term);
                }
                if (pointCardInfo == null || string.IsNullOrEmpty(pointCardInfo.PointCard_ID))
                {
                    errorMsg = "该计次卡不存在或已删除！";
                    return false;
                }
                // Status is stored as text, so the enum's integer value is formatted as a decimal
                // string before comparing. Any status other than Enabled blocks the purchase.
                if (pointCardInfo.Status != ((int)PointCardStatus.Enabled).ToString("d"))
                {
                    errorMsg = "该计次卡已停用，不能购买！";
                    return false;
                }
                Member bllMember = new Member();
                // The member is read outside the transaction. The same bllMember instance is
                // reused below to update the totals inside it.
                MemberBasicInfo memberBasicInfo = bllMember.GetEntity(entity.MemberID);
                if (memberBasicInfo == null || string.IsNullOrEmpty(memberBasicInfo.MemberID))
                {
                    errorMsg = "MemberID为“" + entity.MemberID + "”的会员不存在或已丢失！";
                    return false;
                }
                // Only the Freezed status blocks buying here; any other member status is let
                // through.
                if (memberBasicInfo.Status == ((int)MemberStatus.Freezed).ToString("d"))
                {
                    errorMsg = "该会员已经挂失，不能购卡！";
                    return false;
                }
                #endregion

                using (TransactionWrapper wrapper = new TransactionWrapper())
                {
                    try
                    {
                        wrapper.BeginTrans();
                        // termList drives the loop, and after validation it holds distinct,
                        // non-empty terms.
                        foreach (string term in termList)
                        {
                            #region 记录 [购卡] 信息
                            // Each term starts from entity.Clone(), and the per-term fields below
                            // are set on that result.
                            PointCardChargeInfo chargeInfo = entity.Clone();
                            chargeInfo.PointCard_Term = term;
                            // The business number is requested through the transaction, using the
                            // purchase's Shop_Code and the POINTCARD_CHARGE type.
                            chargeInfo.BizNo = BizTransactionBillNoCreator.GetNewBillNo(chargeInfo.Shop_Code, BizTransactionType.POINTCARD_CHARGE, systemConfig, wrapper.Transaction);
                            // Every new purchase starts with a normal bill status and the normal
                            // bill type. BCX_BizNo and CX_BizNo are set to empty strings.
                            chargeInfo.Bill_Status = ((int)BillStatus.Normal).ToString("d");
                            chargeInfo.Bill_Type = ((int)BillType.NormalBill).ToString("d");
                            chargeInfo.BCX_BizNo = "";
                            chargeInfo.CX_BizNo = "";
                            // newId receives the inserted purchase's ID, which links the member
                            // card created next.
                            int newId = 0;
                            if (!dataObj.Insert(chargeInfo, wrapper.Transaction, out newId))
                            {
                                throw new Exception("添加购卡记录失败！");
                            }
                            #endregion

                            #region 会员计次卡
                            MemberPointCardInfo memberPointCard = new MemberPointCardInfo();
                            memberPointCard.PointCardCharge_ID = newId;
                            memberPointCard.MemberID = chargeInfo.MemberID;
                            memberPointCard.PointCard_ID = chargeInfo.PointCard_ID;
                            memberPointCard.PointCard_Type = chargeInfo.PointCard_Type;
                            memberPointCard.PointCard_Name = chargeInfo.PointCard_Name;
                            memberPointCard.PointCard_Price = chargeInfo.PointCard_Price;
                            memberPointCard.PointCard_SrvCount = chargeInfo.PointCard_SrvCount;
                            memberPointCard.PointCard_Begin_Date = chargeInfo.PointCard_Begin_Date;
                            memberPointCard.PointCard_End_Date = chargeInfo.PointCard_End_Date;
                            memberPointCard.PointCard_Term = term;
                            // A new card starts with its remaining count equal to the purchased
                            // service count. Its Got_Date is the purchase's Charge_Date.
                            memberPointCard.PointCard_RemainingCount = chargeInfo.PointCard_SrvCount;
                            memberPointCard.Got_Date = chargeInfo.Charge_Date;
                            memberPointCard.Status = ((int)PointCardStatus.Enabled).ToString("d");
                            if (!new PRINENOR.Modules.BrideDor.Core.DataAccess.PointCard.MemberPointCard().Insert(memberPointCard, wrapper.Transaction))
                            {
                                throw new Exception("添加会员计次卡失败！");
                            }
                            #endregion

                            #region 更新会员累计购卡金额
                            // The total grows by Pay_Amount once per term. For example, three
                            // terms with a Pay_Amount of 100 add 300 in all.
                            if (!bllMember.UpdateTotalPointCardChargeAmount(chargeInfo.MemberID, chargeInfo.Pay_Amount, wrapper.Transaction))
                            {
                                throw new Exception("更新会员累计购卡金额失败！");
                            }
                            #endregion

                            #region 更新单据序号
                            // The sequence is advanced at the end of every term, inside the same
                            // transaction, before the next term requests its number.
                            if (!BizTransactionBillNoCreator.UpdateSequenceNo(chargeInfo.Shop_Code, BizTransactionType.POINTCARD_CHARGE, wrapper.Transaction))
                            {
                                throw new Exception("更新单据序号失败！");
                            }
                            #endregion
                        }
                        wrapper.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        // Rollback covers every term already written. A failure on the third term
                        // therefore leaves no purchase, card or total change from the first two.
                        wrapper.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                // Validation failures return false and never reach here. Exceptions from the
                // member lookup or the transaction are wrapped.
                throw new Exception(CODE_PATH + "AddBatchlly(...):" + ex.Message);
            }
        }
    }
}
