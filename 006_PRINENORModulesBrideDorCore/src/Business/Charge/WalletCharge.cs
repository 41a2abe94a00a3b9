/*
 * Records wallet top-ups for members and reverses them, and reads stored top-up records back as
 * tables, counts, totals or entity lists. Add and CXBill both check their rules first and return
 * false with errorMsg when one fails. They then write the bill, a ledger entry through
 * MemberAccountBook and the member's total-charge figure inside one TransactionWrapper, so the
 * writes commit together or roll back together. A reversal does not change the original bill: the
 * original is reloaded, its amounts are negated and it is inserted as a new bill of the reversal
 * type, while the original row is only flagged Canceled and linked to the new one. Database
 * failures surface as exceptions whose message starts with CODE_PATH and the method name.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Charge;
using PRINENOR.Modules.BrideDor.Core.Model.Charge;
using PRINENOR.Modules.BrideDor.Core.DataAccess;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Business.Sale;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Consume;

namespace PRINENOR.Modules.BrideDor.Core.Business.Charge
{
    /// <summary>
    /// 钱包充值 业务层
    /// </summary>
    public class WalletCharge
    {
        /// <summary>
        /// Prefix put in front of every wrapped exception message in this class, followed by the
        /// class and method name, so a message shows which business method failed.
        /// </summary>
        private const string CODE_PATH = "Core.WalletCharge.";

        /// <summary>
        /// Data-access object whose simple name matches this class, so inside the class it must be
        /// written with its full namespace; it is created once per instance, and every method here
        /// hands its database work to it.
        /// </summary>
        private PRINENOR.Modules.BrideDor.Core.DataAccess.Charge.WalletCharge walletChargeObj;

        public WalletCharge()
        {
            this.walletChargeObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Charge.WalletCharge();
        }

        /// <summary>
        /// 充值
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="systemConfig"></param>
        /// <param name="chargeBizNo"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args">...</param>
        /// <returns></returns>
        public bool Add(WalletChargeInfo entity, SystemConfig systemConfig, out string chargeBizNo, out string errorMsg, params object[] args)
        {
            // Out values are cleared first, so every early return of false leaves chargeBizNo null
            // and only errorMsg set.
            chargeBizNo = null;
            errorMsg = null;
            try
            {
                // Starts at zero and is replaced once the member's current balance is known.
                decimal new_Account_Balance = 0.0M;

                #region 获取会员的余额
                // The member lookup and all checks run before any transaction opens, so a refusal
                // writes nothing; bllMember is kept for the total-charge update further down.
                Member bllMember = new Member();
                MemberBasicInfo memberBasicInfo = bllMember.GetEntity(entity.MemberID);
                // A missing member may come back as null or as an entity with an empty MemberID,
                // and both are refused.
                if (memberBasicInfo == null || string.IsNullOrEmpty(memberBasicInfo.MemberID))
                {
                    errorMsg = "MemberID为“" + entity.MemberID + "”的会员不存在或已丢失！";
                    return false;
                }
                string member_Status = memberBasicInfo.Status;
                // Status is stored as a numeric string, so the enum is cast to int and formatted
                // before comparing; a member in the Freezed status cannot be topped up.
                if (member_Status == ((int)MemberStatus.Freezed).ToString("d"))
                {
                    errorMsg = "该会员已经挂失，不能充值！";
                    return false;
                }
                //检查账户余额验证码
                if (!new MemberAccountGuard().CheckAccountBalance(entity.MemberID, memberBasicInfo.Account_Balance, memberBasicInfo.AccountBalance_Verification_Code, systemConfig))
                {
                    errorMsg = "该会员账户余额异常，暂时不能充值！";
                    return false;
                }

                // The balance after this top-up is the current balance plus Charge_Amount, for
                // example 100.00 + 50.00 gives 150.00; it is stored on the bill as
                // Account_Balance.
                new_Account_Balance = memberBasicInfo.Account_Balance + entity.Charge_Amount;
                #endregion

                //创建充值单号
                entity.BizNo = BizTransactionBillNoCreator.GetNewBillNo(entity.Shop_Code, "01", systemConfig);

                // The bill number was taken before the transaction from the shop's sequence for
                // code "01". The matching UpdateSequenceNo call below runs on this transaction, so
                // it is undone with the other writes on rollback, and both calls must use the same
                // code.
                using (TransactionWrapper wrapper = new TransactionWrapper())
                {
                    try
                    {
                        wrapper.BeginTrans();

                        int newId = 0;
                        #region 记录 [钱包充值] 信息
                        {
                            entity.Account_Balance = new_Account_Balance;//充值后钱包的余额
                            // A fresh bill is Normal and of the normal type, with empty BCX_BizNo
                            // and CX_BizNo; CXBill later uses these fields to tell originals from
                            // reversals and to link the two.
                            entity.Bill_Status = ((int)BillStatus.Normal).ToString("d");
                            entity.Bill_Type = ((int)BillType.NormalBill).ToString("d");
                            entity.BCX_BizNo = "";
                            entity.CX_BizNo = "";

                            // A failed insert throws instead of returning false, so the catch
                            // below rolls the transaction back.
                            if (!this.walletChargeObj.Insert(entity, wrapper.Transaction, out newId))
                            {
                                throw new Exception("添加充值记录失败！");
                            }
                            chargeBizNo = entity.BizNo;//作为返回值
                        }
                        #endregion

                        #region 添加账务
                        // The ledger entry posts Charge_Amount on the same transaction, with a
                        // remark that names the new bill number.
                        new MemberAccountBook().Add(entity.MemberID, entity.Charge_Amount, entity.Charge_Date, entity.Operator_Code, entity.Operator_Name, entity.Shop_Code, entity.Shop_Name, "充值，充值单号：" + entity.BizNo, systemConfig, wrapper.Transaction);
                        #endregion

                        #region 更新会员累计充值金额
                        // The member's running total is updated with Pay_Amount, not
                        // Charge_Amount, so the two amounts can differ on one bill while the
                        // balance above uses Charge_Amount.
                        if (!bllMember.UpdateTotalChargeAmount(entity.MemberID, entity.Pay_Amount, wrapper.Transaction))
                        {
                            throw new Exception("更新会员累计充值金额失败！");
                        }
                        #endregion

                        #region 更新单据序号
                        // Advancing the sequence is the last write; any earlier throw skips it.
                        if (!BizTransactionBillNoCreator.UpdateSequenceNo(entity.Shop_Code, "01", wrapper.Transaction))
                        {
                            throw new Exception("更新单据序号失败！");
                        }
                        #endregion

                        // Complete marks the work for commit, and returning true here is the only
                        // success path.
                        wrapper.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        // Any failure inside the transaction is rolled back and rethrown unchanged
                        // to the outer handler, which adds the CODE_PATH prefix.
                        wrapper.Rollback();
                        throw;
                    }
                    finally
                    {
                        wrapper.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, whether from the lookups before the transaction or from the
                // writes, leaves as a new Exception carrying only the prefixed message; callers
                // therefore see false for a broken rule and an exception for anything else.
                throw new Exception(CODE_PATH + "WalletCharge.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="key">钱包充值表中的字段 - 自动编号</param>
        /// <param name="operatorCode"></param>
        /// <param name="operatorName"></param>
        /// <param name="shopCode"></param>
        /// <param name="reason">撤单理由</param>
        /// <param name="systemConfig">系统配置</param>
        /// <param name="cxBillNo">冲正单的单号</param>
        /// <param name="errorMsg"></param>
        /// <param name="args">...</param>
        /// <returns></returns>
        public bool CXBill(int key/*钱包充值表中的 - 自动编号*/, string operatorCode, string operatorName, string shopCode, string reason, SystemConfig systemConfig, out string cxBillNo, out string errorMsg, params object[] args)
        {
            // As in Add, out values start null, so each refusal returns false with only errorMsg
            // filled.
            cxBillNo = null;
            errorMsg = null;

            try
            {
                #region 撤单前的检查工作
                // key is the bill's auto-number (RID); an RID of 0 on the returned entity is
                // treated the same as no record.
                WalletChargeInfo entityOld = this.GetEntity(key);
                if (entityOld == null || entityOld.RID == 0)
                {
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }
                // A bill already marked Canceled is refused here, and so is a reversal bill itself,
                // which has Normal status but the reversal type.
                if (entityOld.Bill_Status == ((int)BillStatus.Canceled).ToString("d") || entityOld.Bill_Type == ((int)BillType.CXBill).ToString("d"))
                {
                    errorMsg = "该单已经撤销过，不能再次撤销！";
                    return false;
                }
                // Reversal is only allowed from the shop that took the original top-up; the string
                // comparison is exact and case-sensitive.
                if (shopCode !=entityOld.Shop_Code)
                {
                    errorMsg = "不能跨店撤单！";
                    return false;
                }
                // A limit of 0 turns the time check off. Otherwise the limit is in hours since
                // Charge_Date: with a 24-hour limit, a bill charged 30 hours ago gives a diff of
                // 30 and is refused.
                if (systemConfig.BizConfigInfo.WalletCharge_Cx_TimeLimit != 0)
                {
                    double diff = (DateTime.Now - entityOld.Charge_Date).TotalHours;
                    if (diff > systemConfig.BizConfigInfo.WalletCharge_Cx_TimeLimit)
                    {
                        errorMsg = "已超过撤单时限（撤单时限：" + systemConfig.BizConfigInfo.WalletCharge_Cx_TimeLimit + "小时）！";
                        return false;
                    }
                }

                // The member is loaded again to get the current balance; the Account_Balance
                // stored on the original bill is not used.
                MemberBasicInfo memberBasicInfo = new Member().GetEntity(entityOld.MemberID);
                if (memberBasicInfo == null || string.IsNullOrEmpty(memberBasicInfo.MemberID))
                {
                    //记录不存在
                    errorMsg = "MemberID为“" + entityOld.MemberID + "”的会员不存在或已丢失！";
                    return false;
                }
                // The wallet must still hold the whole amount being reversed, so the balance left
                // after reversal is zero or more. A balance of 80.00 against a 100.00 top-up is
                // refused.
                if (memberBasicInfo.Account_Balance < entityOld.Charge_Amount)
                {
                    errorMsg = "会员账户余额不足，无法撤单！ \n注：会员账户当前余额为：" + memberBasicInfo.Account_Balance.ToString("F2") + "，撤单需要从会员账户中扣除：" + entityOld.Charge_Amount.ToString("F2");
                    return false;
                }
                //检查账户余额验证码
                if (!new MemberAccountGuard().CheckAccountBalance(entityOld.MemberID, memberBasicInfo.Account_Balance, memberBasicInfo.AccountBalance_Verification_Code, systemConfig))
                {
                    errorMsg = "该会员账户余额异常，暂时不能撤单！";
                    return false;
                }
                #endregion

                //源单转回为新单
                entityOld.Charge_Amount = entityOld.Charge_Amount * (-1);
                // All amounts are negated, so the reversal bill, the ledger entry and the
                // total-charge update below work with the opposite sign of the original; for
                // example a Charge_Amount of 50.00 becomes -50.00.
                entityOld.Donate_Amount = entityOld.Donate_Amount * (-1);
                entityOld.Pay_Amount = entityOld.Pay_Amount * (-1);
                // The loaded entity becomes the reversal record. It has Normal status and the
                // reversal type, which the check above refuses to reverse again, and it is dated
                // now, under the current operator, with the reason as its remark.
                entityOld.Bill_Status = ((int)BillStatus.Normal).ToString("d");
                entityOld.Bill_Type = ((int)BillType.CXBill).ToString("d");//标记为“冲正单”
                entityOld.Charge_Date = DateTime.Now;
                entityOld.Operator_Code = operatorCode;
                entityOld.Operator_Name = operatorName;
                entityOld.Remark = reason;
                // The reversal starts as not settled for the operator, whatever flag the original
                // had.
                entityOld.Settle_Account_Flag = ((int)OperatorSettleAccountFlag.NotSettleAccount).ToString("d");
                entityOld.BCX_BizNo = entityOld.BizNo;//源单的BizNo
                // The reversal number swaps prefixes by dropping as many leading characters as the
                // normal prefix has: with prefixes "N" and "C", "N0001" becomes "C0001". Unlike
                // Add, no sequence number is used.
                entityOld.BizNo = systemConfig.BizConfigInfo.CXBillNo_Prefix + entityOld.BCX_BizNo.Remove(0, systemConfig.BizConfigInfo.NormalBillNo_Prefix.Length);//生成冲正单的单号
                cxBillNo = entityOld.BizNo;

                // Adding the now negative Charge_Amount lowers the balance, for example 150.00 +
                // (-50.00) gives 100.00.
                decimal new_Account_Balance = memberBasicInfo.Account_Balance + entityOld.Charge_Amount;//撤单后钱包的余额
                entityOld.Account_Balance = new_Account_Balance;//撤单后钱包的余额

                using (TransactionWrapper wrapper = new TransactionWrapper())
                {
                    try
                    {
                        wrapper.BeginTrans();

                        int newId = 0;
                        #region 记录 [钱包充值] 信息
                        {
                            // The reversal is inserted as a new row. The original row, found by
                            // key, is then flagged Canceled and given the reversal's number in
                            // CX_BizNo, so the pair is linked both ways through BCX_BizNo and
                            // CX_BizNo.
                            if (!this.walletChargeObj.Insert(entityOld, wrapper.Transaction, out newId))
                            {
                                throw new Exception("添加充值记录失败！");
                            }
                            #region 更新源单的Bill_Status、CX_BizNo
                            if (!this.walletChargeObj.UpdateBillStatus(key, ((int)BillStatus.Canceled).ToString("d"), wrapper.Transaction))
                            {
                                throw new Exception("更新原单据的Bill_Status失败！");
                            }

                            if (!this.walletChargeObj.UpdateCXBizNo(key, entityOld.BizNo, wrapper.Transaction))
                            {
                                throw new Exception("更新原单据的CX_BizNo失败！");
                            }
                            #endregion
                        }
                        #endregion

                        #region 添加账务
                        // The ledger entry carries the negative amount and the reversal's number.
                        new MemberAccountBook().Add(entityOld.MemberID, entityOld.Charge_Amount, entityOld.Charge_Date, entityOld.Operator_Code, entityOld.Operator_Name, entityOld.Shop_Code, entityOld.Shop_Name, "充值，充值单号：" + entityOld.BizNo, systemConfig, wrapper.Transaction);
                        #endregion

                        #region 更新会员累计充值金额
                        // The negated Pay_Amount is passed here, in the same call that Add makes
                        // with a positive one.
                        if (!new Member().UpdateTotalChargeAmount(entityOld.MemberID, entityOld.Pay_Amount, wrapper.Transaction))
                        {
                            throw new Exception("更新会员累计充值金额失败！");
                        }
                        #endregion

                        wrapper.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        wrapper.Rollback();
                        throw;
                    }
                    finally
                    {
                        wrapper.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据自动编号获取实体
        /// </summary>
        /// <param name="RID"></param>
        /// <returns></returns>
        public WalletChargeInfo GetEntity(int RID)
        {
            try
            {
                // The data layer's result is returned as is; CXBill treats null or an RID of 0 as
                // not found.
                return this.walletChargeObj.GetEntity(RID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据 BizNo 获取 实体
        /// </summary>
        /// <param name="bizNo"></param>
        /// <returns></returns>
        public WalletChargeInfo GetEntityByBizNo(string bizNo)
        {
            try
            {
                return this.walletChargeObj.GetEntityByBizNo(bizNo);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetEntityByBizNo(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据筛选条件获取数据集
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return this.walletChargeObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        ///  获取一页的钱包充值 记录
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="sqlFilter">筛选条件</param>
        /// <param name="orderBy">排序的字段名</param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Paging is done by the data layer, and currPage and pageSize are passed as given.
                return this.walletChargeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取数据集中的记录总数
        /// </summary>
        /// <param name="sqlFilter">筛选条件</param>
        /// <returns>int</returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return this.walletChargeObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 汇总查询条件过滤后的记录：总额度、总赠送额度
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="totalCharges">out 总额度</param>
        /// <param name="totalDonate">out 总赠送额度</param>
        public void GetTotalCharges(string sqlFilter, out decimal totalCharges, out decimal totalDonate)
        {
            try
            {
                // Both totals are assigned by the data layer; if it throws, the exception is
                // wrapped and the caller gets no totals.
                this.walletChargeObj.GetTotalCharges(sqlFilter, out totalCharges, out totalDonate);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetTotalCharges(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取 [钱包充值]列表
        /// </summary>
        /// <param name="sqlCondition">筛选条件</param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<WalletChargeInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                //实例化DataTable
                DataTable dtb = this.walletChargeObj.GetDataList(sqlCondition, orderBy);
                // An empty table gives an empty list.
                List<WalletChargeInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取一页的 [钱包充值]列表
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="sqlFilter">筛选条件</param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<WalletChargeInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                //实例化DataTable
                DataTable dtb = this.walletChargeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<WalletChargeInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 将 DataTable 类型转换为  List<T> 类型
        /// </summary>
        /// <param name="dtb"></param>
        /// <returns></returns>
        private List<WalletChargeInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            // Each row is mapped to a new entity. Every column named below must exist in the
            // table, since the DataRow indexer throws for an unknown column name, while a DBNull
            // value only leaves that property at the entity's default.
            List<WalletChargeInfo> list = new List<WalletChargeInfo>();
            WalletChargeInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new WalletChargeInfo();
                DataRow dr = dtb.Rows[i];
                if (dr["RID"] != System.DBNull.Value)
                {
                    entity.RID = Convert.ToInt32(dr["RID"]);
                }
                if (dr["CardNo"] != System.DBNull.Value)
                {
                    entity.CardNo = dr["CardNo"].ToString();
                }
                if (dr["MemberID"] != System.DBNull.Value)
                {
                    entity.MemberID = dr["MemberID"].ToString();
                }
                if (dr["Name"] != System.DBNull.Value)
                {
                    entity.Name = dr["Name"].ToString();
                }
                if (dr["Sex"] != System.DBNull.Value)
                {
                    entity.Sex = dr["Sex"].ToString();
                }
                if (dr["MobileNo"] != System.DBNull.Value)
                {
                    entity.MobileNo = dr["MobileNo"].ToString();
                }
                if (dr["BizNo"] != System.DBNull.Value)
                {
                    entity.BizNo = dr["BizNo"].ToString();
                }
                if (dr["Charge_Date"] != System.DBNull.Value)
                {
                    // Dates and amounts go through Convert, which converts values stored in
                    // another type and throws for a value it cannot convert.
                    entity.Charge_Date = Convert.ToDateTime(dr["Charge_Date"]);
                }
                if (dr["Operator_Code"] != System.DBNull.Value)
                {
                    entity.Operator_Code = dr["Operator_Code"].ToString();
                }
                if (dr["Operator_Name"] != System.DBNull.Value)
                {
                    entity.Operator_Name = dr["Operator_Name"].ToString();
                }
                if (dr["Shop_Code"] != System.DBNull.Value)
                {
                    entity.Shop_Code = dr["Shop_Code"].ToString();
                }
                if (dr["PayType_Code"] != System.DBNull.Value)
                {
                    entity.PayType_Code = dr["PayType_Code"].ToString();
                }
                if (dr["PayType_Name"] != System.DBNull.Value)
                {
                    entity.PayType_Name = dr["PayType_Name"].ToString();
                }
                if (dr["Pay_Amount"] != System.DBNull.Value)
                {
                    entity.Pay_Amount = Convert.ToDecimal(dr["Pay_Amount"]);
                }
                if (dr["Charge_Type"] != System.DBNull.Value)
                {
                    entity.Charge_Type = dr["Charge_Type"].ToString();
                }
                if (dr["Donate_Amount"] != System.DBNull.Value)
                {
                    entity.Donate_Amount = Convert.ToDecimal(dr["Donate_Amount"]);
                }
                if (dr["Charge_Amount"] != System.DBNull.Value)
                {
                    entity.Charge_Amount = Convert.ToDecimal(dr["Charge_Amount"]);
                }
                if (dr["Account_Balance"] != System.DBNull.Value)
                {
                    entity.Account_Balance = Convert.ToDecimal(dr["Account_Balance"]);
                }
                if (dr["Remark"] != System.DBNull.Value)
                {
                    entity.Remark = dr["Remark"].ToString();
                }
                if (dr["Bill_Status"] != System.DBNull.Value)
                {
                    entity.Bill_Status = dr["Bill_Status"].ToString();
                }
                if (dr["Bill_Type"] != System.DBNull.Value)
                {
                    entity.Bill_Type = dr["Bill_Type"].ToString();
                }
                if (dr["BCX_BizNo"] != System.DBNull.Value)
                {
                    entity.BCX_BizNo = dr["BCX_BizNo"].ToString();
                }
                if (dr["CX_BizNo"] != System.DBNull.Value)
                {
                    entity.CX_BizNo = dr["CX_BizNo"].ToString();
                }
                if (dr["Settle_Account_Flag"] != System.DBNull.Value)
                {
                    entity.Settle_Account_Flag = dr["Settle_Account_Flag"].ToString();
                }

                list.Add(entity);
            }
            return list;
        }
    }
}
