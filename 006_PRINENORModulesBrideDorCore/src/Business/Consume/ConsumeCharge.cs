/*
 * Settles a consumption bill and reverses a settled one, keeping member accounts, vouchers, debts,
 * counted cards, package items, stock-out bills, material-cost rows, table orders and bill-number
 * sequences in step. Charge first validates the incoming bill with reads made outside any
 * transaction and returns false with a message when a business rule fails. It then writes every
 * effect inside one TransactionWrapper, so any thrown exception rolls all of them back. CXBill
 * loads a saved bill, checks that it can still be cancelled, negates its amounts and quantities in
 * place to form a reversal bill, and replays the same kinds of writes with opposite signs in its
 * own transaction. Both methods fail in one of two ways: a false return with errorMsg set, or an
 * Exception whose message starts with CODE_PATH and the method name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;
using PRINENOR.Modules.BrideDor.Core.Business;
using System.Data.Common;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Voucher;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Sale;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Voucher;
using PRINENOR.Modules.BrideDor.Core.Business.Customer;
using PRINENOR.Modules.BrideDor.Core.Model.Customer;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.Gift;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;

namespace PRINENOR.Modules.BrideDor.Core.Business.Consume
{
    /// <summary>
    /// 【业务类】消费收银
    /// </summary>
    public class ConsumeCharge
    {
        /// <summary>
        /// 代码路径
        /// </summary>
        private const string CODE_PATH = "Core.ConsumeCharge.";  

        /// <summary>
        /// 消费收银数据访问对象
        /// </summary>
        private DataAccess.Consume.ConsumeCharge chargeObj = null;

        /// <summary>
        /// 消费收银构造函数
        /// </summary>
        public ConsumeCharge()
        {
            // chargeObj is the only instance state, and it is used only for counted-card
            // consumption, in Charge and in CXBill. Every other business or data access object is
            // created inside the call that needs it.
            this.chargeObj = new DataAccess.Consume.ConsumeCharge();
        }

        #region 消费收银

        /// <summary>
        /// 消费收银
        /// </summary>
        /// <param name="chargeMasterInfo">消费收银信息</param>
        /// <param name="systemConfig">系统配置</param>
        /// <param name="chargeBizNo">生成的收银业务流水号（输出参数）</param>
        /// <param name="errorMsg">错误信息（输出参数）</param>
        /// <param name="args">备用参数</param>
        /// <returns>是否正常完成收银</returns>
        public bool Charge(ChargeMasterInfo chargeMasterInfo, SystemConfig systemConfig, out string chargeBizNo,out string errorMsg, params object[] args)
        {
            // Both out values are cleared first, so every early return below leaves them defined.
            // chargeBizNo gets a real value only after the master record has been inserted.
            chargeBizNo = null;
            errorMsg = null;
            // This outer try only turns any exception, whether from a validation read or from the
            // transactional part, into one whose message carries CODE_PATH and the method name.
            // Plain rule failures do not throw; they return false with errorMsg.
            try
            {
                // orderBiz and orderInfo are kept for the order close-out steps near the end of
                // the transaction. The order is therefore read once, before the transaction
                // starts, and that same object is later marked finished.
                MainBiz.Order orderBiz = new MainBiz.Order();
                OrderInfo orderInfo = null;
                if (!string.IsNullOrEmpty(chargeMasterInfo.Order_No))
                {
                    // GetEntity is called with false and its result is dereferenced right away. A
                    // non-empty Order_No must therefore name an order that still exists.
                    orderInfo = orderBiz.GetEntity(chargeMasterInfo.Order_No, false);
                    // Status and type codes are stored as strings, and int.ToString("d") gives the
                    // plain decimal digits of the enum value. So this compares against, for
                    // example, "2" when the enum value is 2.
                    if (orderInfo.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Canceled).ToString("d"))
                    {
                        errorMsg = "该单已取消，不能进行结账！";
                        return false;
                    }
                    else if (orderInfo.Order_Biz_Status == ((int)Enums.Order.OrderBizStatus.Finished).ToString("d"))
                    {
                        errorMsg = "该单已结过账，不能再次结账！";
                        return false;
                    }
                }

                // Cost_Points is reset so that only a point payment, checked further down, can set
                // a non-zero point cost. It stays 0 for free customers and for members who do not
                // pay with points, and the point deduction inside the transaction uses this value,
                // not the payment amount.
                chargeMasterInfo.Cost_Points = 0;

                //如果是会员的情况
                if (chargeMasterInfo.Customer_Type == ((int)Enums.ConsumeCharge.CustomerType.Member).ToString("d"))
                {
                    Business.Member member = new Member();
                    // The member is read fresh from storage rather than taken from the incoming
                    // bill. Its status, balance, points and the two verification codes drive every
                    // member check that follows.
                    PRINENOR.Modules.BrideDor.Core.Model.MemberBasicInfo memberInfo = member.GetEntity(chargeMasterInfo.MemberID);

                    //判断该会员是否存在
                    if (memberInfo == null || string.IsNullOrEmpty(memberInfo.MemberID))
                    {
                        errorMsg = "该会员不存在或已经删除!";
                        return false;
                    }

                    // Only the frozen status is refused here. Any other status value lets the
                    // member continue to the balance and point checks.
                    string memberStatus = memberInfo.Status;

                    //判断该会员是否已经挂失
                    if (memberStatus == ((int)Enums.MemberStatus.Freezed).ToString("d"))
                    {
                        errorMsg = "该会员已经挂失，不能消费！";
                        return false;
                    }

                    //判断账户余额是否足够支付
                    ChargePaymentInfo walletPayment = chargeMasterInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                        {
                            // List.Find returns only the first payment whose PayType_Code matches
                            // the wallet code. The same lookup is repeated inside the transaction
                            // when the deduction is written.
                            return payment.PayType_Code == ((int)Enums.PayType.Wallet).ToString("d");
                        });

                    // The balance is checked only when the bill has a wallet payment. The guard
                    // first checks the stored balance against its verification code, so a balance
                    // that fails verification is refused even if it would cover the payment.
                    if (walletPayment != null)
                    {
                        //检查账户余额是否被篡改（抑制篡改，减少损失）
                        if (!new DataAccess.Consume.MemberAccountGuard().CheckAccountBalance(chargeMasterInfo.MemberID,
                            memberInfo.Account_Balance, memberInfo.AccountBalance_Verification_Code, systemConfig))
                        {
                            errorMsg = "该会员账户余额异常，暂时不能使用账户余额进行消费！";
                            return false;
                        }

                        // Example: a balance of 80.00 against a wallet payment of 100.00 returns
                        // false with "80.00" in the message (format F2). A balance exactly equal
                        // to the payment passes.
                        if (memberInfo.Account_Balance < walletPayment.PayAmount)
                        {
                            errorMsg = "会员账户余额（" + memberInfo.Account_Balance.ToString("F2") + "）不足！";
                            return false;
                        }
                    }

                    //检查账户积分是否被篡改（抑制篡改，减少损失）
                    if (!new DataAccess.Consume.MemberAccountGuard().CheckAccountPoints(chargeMasterInfo.MemberID, 
                        memberInfo.Account_Points, memberInfo.AccountPoints_Verification_Code, systemConfig))
                    {
                        // Unlike the balance check, the point verification runs for every member
                        // charge, whether or not points are used to pay.
                        errorMsg = "该会员账户积分异常，暂时不能进行消费！";
                        return false;
                    }

                    //判断会员剩余积分是否足够抵扣
                    ChargePaymentInfo pointPayment = chargeMasterInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                    {
                        return payment.PayType_Code == ((int)Enums.PayType.Point).ToString("d");
                    });

                    // Point_XS_Equal_Money converts money into points. Convert.ToInt32 on the
                    // decimal product rounds to the nearest whole number, with ties going to the
                    // even one. Example: paying 12.50 at a factor of 10 needs 125 points, and
                    // paying 0.25 at 10 gives 2.5, which rounds to 2.
                    if (pointPayment != null)
                    {
                        //根据用户的积分支付金额，计算消费的单次掉得积分数
                        int pointPaid = Convert.ToInt32(pointPayment.PayAmount * systemConfig.BizConfigInfo.Point_XS_Equal_Money);

                        // Example: a member holding 100 points with 125 needed gets false, and the
                        // message shows both numbers. Holding exactly 125 passes.
                        if (memberInfo.Account_Points < pointPaid)
                        {
                            errorMsg = "会员剩余积分（" + memberInfo.Account_Points + "）不足，共需积分：" + pointPaid + "！";
                            return false;
                        }

                        // The point cost is stored on the bill so the transaction deducts exactly
                        // this number. CXBill later gives the same number back from the saved
                        // bill.
                        chargeMasterInfo.Cost_Points = pointPaid;
                    }
                }
                else if (chargeMasterInfo.Customer_Type == ((int)Enums.ConsumeCharge.CustomerType.FreeCustomer).ToString("d"))
                {
                    //判断支付方式
                    ChargePaymentInfo pointPayment = chargeMasterInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                    {
                        // For free customers only the point pay type is refused. The wallet,
                        // voucher and debt entries go through the shared checks below, and the
                        // wallet deduction in the transaction runs only for members.
                        return payment.PayType_Code == ((int)Enums.PayType.Point).ToString("d");
                    });

                    if (pointPayment != null)
                    {
                        errorMsg = "对于散客，支付方式不能为：" + pointPayment.PayType_Name + "！";
                        return false;
                    }
                }

                //判断代金券
                ChargePaymentInfo voucherPayment = chargeMasterInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                    {
                        // Voucher checks run for every customer type. The owner check further down
                        // covers only members and free customers, so any other customer type skips
                        // it.
                        return payment.PayType_Code == ((int)Enums.PayType.Voucher).ToString("d");
                    });
                VoucherInstanceInfo voucherInfo = null;

                if (voucherPayment != null)
                {
                    // The voucher is looked up by the certificate number on the payment.
                    // voucherInfo is kept so the transaction can mark the same voucher as used.
                    voucherInfo = new Business.Voucher.Voucher().GetVoucherInstanceEntity(voucherPayment.Certificate_No);
                    //判断该代金券是否存在
                    if (voucherInfo == null || string.IsNullOrEmpty(voucherInfo.VoucherNo))
                    {
                        errorMsg = "编号为" + voucherPayment.Certificate_No + "的代金券不存在或已删除!";
                        return false;
                    }

                    //判断代金券是否已经使用过了
                    if (voucherInfo.Using_Flag == ((int)Enums.Voucher.VoucherUsingFlag.Used).ToString("d"))
                    {
                        // The used flag is compared as a string enum code. CXBill sets it back to
                        // the no-use code when it cancels a bill, which makes the voucher usable
                        // again here.
                        errorMsg = "编号为" + voucherPayment.Certificate_No + "的代金券已经使用过，不能再次使用!";
                        return false;
                    }

                    //判断该代金券是否属于该用户
                    if (chargeMasterInfo.Customer_Type == ((int)Enums.ConsumeCharge.CustomerType.Member).ToString("d"))
                    {
                        // For a member bill, the voucher's MemberID must equal the bill's MemberID
                        // exactly. The message names the customer from the bill's Name field.
                        if (voucherInfo.MemberID != chargeMasterInfo.MemberID)
                        {
                            errorMsg = "编号为" + voucherPayment.Certificate_No + "的代金券的拥有者不是" + chargeMasterInfo.Name + "!";
                            return false;
                        }
                    }
                    else if (chargeMasterInfo.Customer_Type == ((int)Enums.ConsumeCharge.CustomerType.FreeCustomer).ToString("d"))
                    {
                        // A free customer may use only a voucher with no owner. A voucher bound to
                        // any member ID is refused, and that ID is shown in the message.
                        if (!string.IsNullOrEmpty(voucherInfo.MemberID))
                        {
                            errorMsg = "编号为" + voucherPayment.Certificate_No + "的代金券的拥有者不是散客，而是会员" + voucherInfo.MemberID;
                            return false;
                        }
                    }

                    //判断消费时间是否满足代金券使用时间
                    if (chargeMasterInfo.Operate_Date < voucherInfo.Voucher_TakeEffect_Date)
                    {
                        // Operate_Date comes from the caller, not from the clock. The window
                        // includes both ends, so a date equal to the take-effect date passes this
                        // check.
                        errorMsg = "该代金券尚未生效，暂不能使用！";
                        return false;
                    }
                    // A date equal to the expiry date still passes, because only a later date is
                    // refused.
                    if (chargeMasterInfo.Operate_Date > voucherInfo.Voucher_Expire_Date)
                    {
                        errorMsg = "该代金券已过期，不能再使用！";
                        return false;
                    }

                    //判断消费总额是否满足代金券每单最低消费额的限制
                    if (chargeMasterInfo.Charges < voucherInfo.VoucherDictInfo.Limit_MinConsumeAmount_PerBill)
                    {
                        // The minimum spend is compared with Charges, the bill total. Example: a
                        // minimum of 100.00 with charges of 99.99 is refused, while charges of
                        // exactly 100.00 pass.
                        errorMsg = "只有当消费总额多于" + voucherInfo.VoucherDictInfo.Limit_MinConsumeAmount_PerBill.ToString("F2") + "元时，才能使用该代金券！";
                        return false;
                    }
                }

                #region 判断该会员是否有足够的余量划次消费
                if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d"))
                {
                }
                else if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalPointConsumeCharge).ToString("d"))
                {
                    // This loads every package row the member holds, in RID order. Single quotes
                    // in the member ID are doubled before it goes into the filter string, and a
                    // null ID becomes an empty string.
                    DataTable chargeItemDt = new MemberChargeItem().GetDataList("MemberID='" + (chargeMasterInfo.MemberID ?? string.Empty).Replace("'", "''") + "'", "RID ASC");
                    //被选中的会员套餐划次项目
                    for (int j = 0; j < chargeMasterInfo.ChargeItems.Count; j++)
                    {
                        // Each charge line is checked on its own against every member package row
                        // whose Item_Code its own code ends with. The first row whose remaining
                        // quantity is too small stops the charge.
                        string addPointCardChargeItemCode_J = chargeMasterInfo.ChargeItems[j].Item_Code;
                        decimal Quantity_J = chargeMasterInfo.ChargeItems[j].Quantity;

                        //进件客户端的会员拥有的套餐划次项目
                        foreach (DataRow memberChargeItemRow in chargeItemDt.Rows)
                        {
                            string pointCardChargeItemCode_I = memberChargeItemRow["Item_Code"].ToString();
                            string memberChargeItemName = memberChargeItemRow["Item_Name"].ToString();
                            // The remaining quantity is bought minus consumed. Example: a row with
                            // Quantity 10 and Consumed_Quantity 8 leaves 2, so a line asking for 3
                            // is refused and a line asking for 2 passes.
                            decimal RestQuantity_I = Convert.ToDecimal(memberChargeItemRow["Quantity"]) - Convert.ToDecimal(memberChargeItemRow["Consumed_Quantity"]);
                            // Matching uses EndsWith, not equality. Example: a charge line coded
                            // "P001" matches a member row coded "001" and also one coded "1".
                            // Every row that matches must have enough left.
                            if (addPointCardChargeItemCode_J.EndsWith(pointCardChargeItemCode_I) && Quantity_J > RestQuantity_I)
                            {
                                errorMsg = "[" + memberChargeItemName + "]划次数量（" + Quantity_J.ToString("F2") + "）不能大于该会员剩余可消费数量（" + RestQuantity_I.ToString("F2") + "）！";
                                return false;
                            }
                        }
                    }
                }
                #endregion

                //事务包装类
                TransactionWrapper transWrapper = new TransactionWrapper();
                //开始消费收银数据库事务
                try
                {
                    // From here on, every write passes transWrapper.Transaction. A failure
                    // reported by a helper is raised as an exception, so the catch below rolls
                    // back everything written so far.
                    transWrapper.BeginTrans();

                    #region 收银操作

                    ChargeMaster masterObj = new ChargeMaster();
                    ChargeBookMaster chargeBookMasterObj = new ChargeBookMaster();

                    // Add fills in chargeID. It is later stored on each material-cost row and
                    // passed to Add_CheckedOut, linking both to the new master row.
                    int chargeID = 0;

                    // A new charge is always a normal bill with normal status and empty reversal
                    // links. CXBill reads exactly these fields to decide whether the bill may
                    // still be reversed.
                    chargeMasterInfo.Bill_Status = ((int)Enums.BillStatus.Normal).ToString("d");
                    chargeMasterInfo.Bill_Type = ((int)Enums.BillType.NormalBill).ToString("d");
                    chargeMasterInfo.BCX_BizNo = "";
                    chargeMasterInfo.CX_BizNo = "";

                    // The cast to int truncates the bill total before it is multiplied by the
                    // donate factor. Example: charges of 99.80 with a factor of 2 give 99 × 2 =
                    // 198 points, not 199.6.
                    chargeMasterInfo.Donate_Points = (int)(chargeMasterInfo.Charges) * systemConfig.BizConfigInfo.Point_XS_Consume_Donate;

                    #region 业务流水号 和 订单流水号
                    // The business number for this shop and sequence type "03" is read inside the
                    // transaction. The counter behind it is advanced only by UpdateSequenceNo at
                    // the end, so the number and the counter agree only if both happen in this
                    // same transaction.
                    chargeMasterInfo.BizNo = BizTransactionBillNoCreator.GetNewBillNo(chargeMasterInfo.Shop_Code, "03", systemConfig, transWrapper.Transaction);
                    // The date string is built once from today's date and reused when the order
                    // sequence is advanced at the end. Both calls therefore use the same day.
                    string dateStr = OrderSequenceNoCreator.GetOrderDateStr(DateTime.Today);
                    // Only a charge without a table order gets a new order sequence number. A bill
                    // that comes from an order keeps the sequence number it already has.
                    if (string.IsNullOrEmpty(chargeMasterInfo.Order_No))
                    {
                        chargeMasterInfo.Order_SequenceNo = OrderSequenceNoCreator.GetNewBillNo(chargeMasterInfo.Shop_Code, dateStr, systemConfig, transWrapper.Transaction);
                    }
                    #endregion

                    // A false return from Add is turned into an exception so the transaction rolls
                    // back. The caller then sees the wrapped exception text, not the errorMsg that
                    // Add filled in.
                    if (!masterObj.Add(chargeMasterInfo, transWrapper.Transaction, out chargeID, out errorMsg))
                    {
                        throw new Exception("添加收银记录失败！");
                    }
                    // The business number is published as soon as the master row exists, because
                    // every later record (account book remarks, debt, stock-out remark, point
                    // donation) refers to it.
                    chargeBizNo = chargeMasterInfo.BizNo;


                    #region  对于零售、 简单收银 则  (1) 账户扣款（会员）(2) 抵扣积分（会员）(3) 挂账 (4) 代金券消费（会员或者散客）

                    // Voucher validation runs for every bill type, but the voucher is marked used
                    // only in this branch, for normal and simple bills. The same is true of the
                    // wallet, point and debt writes.
                    if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d")
                        || chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.SimpleConsumeCharge).ToString("d"))
                    {
                        #region A. 对于会员相关的操作
                        if (chargeMasterInfo.Customer_Type == ((int)Enums.ConsumeCharge.CustomerType.Member).ToString("d"))
                        {
                            #region (1) 账户扣款
                            {
                                // The wallet payment is looked up again here. Its amount was
                                // already checked against the balance before the transaction
                                // started.
                                ChargePaymentInfo walletPayment = chargeMasterInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                                {
                                    return payment.PayType_Code == ((int)Enums.PayType.Wallet).ToString("d");
                                });

                                if (walletPayment != null)
                                {
                                    // The account book receives a negative amount to deduct the
                                    // payment. Example: a wallet payment of 35.00 writes −35.00.
                                    // CXBill later writes +35.00 for the same bill.
                                    decimal amount = walletPayment.PayAmount * -1;
                                    new Sale.MemberAccountBook().Add(chargeMasterInfo.MemberID, amount, chargeMasterInfo.Operate_Date, chargeMasterInfo.Operator_Code, chargeMasterInfo.Operator_Name,
                                        chargeMasterInfo.Shop_Code, chargeMasterInfo.Shop_Name, "消费扣款，消费单号：" + chargeMasterInfo.BizNo, systemConfig, transWrapper.Transaction);
                                }
                            }
                            #endregion

                            #region (2) 账户积分抵扣
                            {
                                ChargePaymentInfo pointPayment = chargeMasterInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                                {
                                    return payment.PayType_Code == ((int)Enums.PayType.Point).ToString("d");
                                });

                                if (pointPayment != null)
                                {
                                    // The deduction uses the Cost_Points worked out during
                                    // validation, not the money amount of the point payment.
                                    // Example: 125 points becomes −125 in the point book.
                                    int pointAmount = chargeMasterInfo.Cost_Points * -1;
                                    string remark = "消费抵扣，消费单号：" + chargeMasterInfo.BizNo;
                                    new Sale.MemberPointBook().Add(chargeMasterInfo.MemberID, pointAmount, chargeMasterInfo.Operate_Date, chargeMasterInfo.Operator_Code, chargeMasterInfo.Operator_Name,
                                        chargeMasterInfo.Shop_Code, chargeMasterInfo.Shop_Name, remark, systemConfig, transWrapper.Transaction);
                                }
                            }
                            #endregion
                        }
                        #endregion

                        #region B.1 挂账处理
                        {
                            ChargePaymentInfo qianfeiPayment = chargeMasterInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                            {
                                return payment.PayType_Code == ((int)Enums.PayType.Qianfeijizhang).ToString("d");
                            });
                            // A debt record is written for any customer type that has a debt
                            // payment. The name and mobile number come from the debt fields on the
                            // bill, and the record stores the business number so CXBill can find
                            // it again.
                            if (qianfeiPayment != null)
                            {
                                CustomerDebtInfo customerDebtInfo = new CustomerDebtInfo();
                                customerDebtInfo.Shop_Code = chargeMasterInfo.Shop_Code;
                                customerDebtInfo.Shop_Name = chargeMasterInfo.Shop_Name;
                                customerDebtInfo.Customer_Name = chargeMasterInfo.DebtCustomerName;
                                customerDebtInfo.MobileNo = chargeMasterInfo.DebtMobileNo;
                                customerDebtInfo.Consume_BizNo = chargeMasterInfo.BizNo;
                                customerDebtInfo.Consume_Date = chargeMasterInfo.Operate_Date;
                                customerDebtInfo.Consume_Operator_Code = chargeMasterInfo.Operator_Code;
                                customerDebtInfo.Consume_Operator_Name = chargeMasterInfo.Operator_Name;
                                customerDebtInfo.Consume_Amount = qianfeiPayment.PayAmount;
                                // New debts start as unpaid, with empty repay operator fields and
                                // DateHelper.NULL_DATE as the repay date. CXBill refuses to cancel
                                // the bill once this flag has been set to repaid.
                                customerDebtInfo.Is_Repaied = ((int)Enums.CustomerDebtIsRepaied.No).ToString("d");
                                customerDebtInfo.Repay_Operator_Code = string.Empty;
                                customerDebtInfo.Repay_Operator_Name = string.Empty;
                                customerDebtInfo.Repay_Date = DateHelper.NULL_DATE;
                                customerDebtInfo.Remark = string.Empty;
                                if (!new CustomerDebt().Add(customerDebtInfo, transWrapper.Transaction))
                                {
                                    throw new Exception("记录挂账信息失败！");
                                }
                            }
                        }
                        #endregion

                        #region (4) 代金券的相关操作（会员、散客都可以使用）
                        {
                            if (voucherPayment != null)
                            {
                                // The voucher is marked used with this shop and the operate date.
                                // A false return becomes an exception so the whole charge rolls
                                // back.
                                if (!new Business.Voucher.Voucher().ConsumeVoucher(voucherInfo, chargeMasterInfo.Shop_Code, chargeMasterInfo.Shop_Name,
                                    chargeMasterInfo.Operate_Date, ((int)Enums.Voucher.VoucherUsingFlag.Used).ToString("d"), transWrapper.Transaction))
                                {
                                    throw new Exception("代金券消费失败！");
                                }
                            }
                        }
                        #endregion

                    }
                    #endregion


                    #region  如果是计次卡消费的情况

                    else if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d"))
                    {
                        //计次卡划次
                        if (!this.chargeObj.PointCardConsume(chargeMasterInfo.Member_PointCardID,
                            chargeMasterInfo.PointCard_ConsumeQuantity, transWrapper.Transaction))
                        {
                            // The counted card is consumed using the card ID and quantity carried
                            // on the bill. CXBill makes the same call with the quantity negated.
                            throw new Exception("计次卡划次失败！");
                        }
                    }
                    #endregion


                    #region  划次

                    else if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalPointConsumeCharge).ToString("d"))
                    {
                        //会员套餐划次
                        MemberChargeItem memberChargeItemDAL = new MemberChargeItem();

                        //对每个套餐项目进行划次
                        foreach (ChargeItemInfo ci in chargeMasterInfo.ChargeItems)
                        {
                            // Each line's quantity is added to the consumed amount of the member's
                            // package item with that exact Item_Code. CXBill passes the negated
                            // quantity through the same method.
                            decimal quantity = ci.Quantity;
                            if (!memberChargeItemDAL.UpdateConsumedQuantity(chargeMasterInfo.MemberID, ci.Item_Code,
                                quantity, transWrapper.Transaction))
                            {
                                throw new Exception(ci.Item_Name + "划次失败！");
                            }
                        }

                    }
                    #endregion


                    #region  对于菜品收银，如果给会员增加额外积分
                    // Points and running totals apply to members only. Free-customer bills skip
                    // the whole section.
                    if (chargeMasterInfo.Customer_Type == ((int)Enums.ConsumeCharge.CustomerType.Member).ToString("d"))
                    {
                        // Points are granted for normal, simple and counted-card bills but not for
                        // package-item bills. The grant uses the Donate_Points worked out from the
                        // bill total before the master row was written.
                        if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d")
                            || chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.SimpleConsumeCharge).ToString("d")
                            || chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d"))
                        {
                            PointDonateInfo donateInfo = new PointDonateInfo();

                            donateInfo.Shop_Code = chargeMasterInfo.Shop_Code;
                            donateInfo.Shop_Name = chargeMasterInfo.Shop_Name;
                            donateInfo.CardNo = chargeMasterInfo.CardNo;
                            donateInfo.MemberID = chargeMasterInfo.MemberID;
                            donateInfo.Name = chargeMasterInfo.Name;
                            donateInfo.MobileNo = chargeMasterInfo.MobileNo;
                            donateInfo.Donate_Type = ((int)Enums.PointDonateType.ConsumeDonate).ToString("d");
                            // Donate_BizNo ties the donation to this charge. BizNo is left empty
                            // because PointDonate.Add generates the donation's own number.
                            donateInfo.Donate_BizNo = chargeMasterInfo.BizNo;
                            donateInfo.BizNo = string.Empty;//业务流水号由业务类在进行消费收银的后台赠送积分时自动生成
                            donateInfo.Donate_Points = chargeMasterInfo.Donate_Points;
                            donateInfo.Bill_Status = ((int)Enums.BillStatus.Normal).ToString("d");
                            donateInfo.Bill_Type = ((int)Enums.BillType.NormalBill).ToString("d");
                            donateInfo.BCX_BizNo = "";
                            donateInfo.CX_BizNo = "";
                            donateInfo.Remark = string.Empty;
                            donateInfo.Operate_Date = chargeMasterInfo.Operate_Date;
                            donateInfo.Operator_Code = chargeMasterInfo.Operator_Code;
                            donateInfo.Operator_Name = chargeMasterInfo.Operator_Name;

                            //赠送积分
                            string tmp;
                            // The out value from Add is not used here. A false return becomes an
                            // exception and rolls back the charge.
                            if (!new PRINENOR.Modules.BrideDor.Core.Business.Sale.PointDonate().Add(donateInfo, systemConfig, out tmp, transWrapper.Transaction))
                            {
                                throw new Exception("记录积分赠送日志失败！");
                            }
                        }

                        #region 更新会员累计消费额或者累计划次额
                        // Each bill type updates a different running total, always by the bill's
                        // Charges. Example: a normal bill of 99.80 adds 99.80 to the total consume
                        // amount, and CXBill later passes −99.80.
                        if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d")
                            || chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.SimpleConsumeCharge).ToString("d"))
                        {
                            if (!new Member().UpdateTotalConsumeAmount(chargeMasterInfo.MemberID, chargeMasterInfo.Charges, transWrapper.Transaction))
                            {
                                throw new Exception("更新会员累计消费金额失败!");
                            }
                        }
                        else if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d"))
                        {
                            //更新会员累计计次额
                            if (!new Member().UpdateTotalPointCardConsumeAmount(chargeMasterInfo.MemberID,
                                chargeMasterInfo.Charges, transWrapper.Transaction))
                            {
                                throw new Exception("更新会员累计划次金额失败！");
                            }
                        }
                        else if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalPointConsumeCharge).ToString("d"))
                        {
                            //更新累计划次额
                            if (!new Member().UpdateTotalDonatedConsumeAmount(chargeMasterInfo.MemberID,
                                chargeMasterInfo.Charges, transWrapper.Transaction))
                            {
                                throw new Exception("更新会员累计赠品划次金额失败！");
                            }
                        }
                        #endregion
                    }
                    #endregion


                    #region 对于菜品收银，收银项目中涉及到的需要出库的项目自动生成出库记录
                    // Stock-out bills are produced only for normal and counted-card bills; simple
                    // bills and package-item bills skip this. chargeItemDictDataTable stays null
                    // for the other types.
                    DataTable chargeItemDictDataTable = null;
                    //菜品生成出库单
                    if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d")
                        || chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d"))
                    {
                        List<string> chargeItemCodeList = new List<string>();
                        foreach (ChargeItemInfo ci in chargeMasterInfo.ChargeItems)
                        {
                            // Each code is wrapped in single quotes, with inner quotes doubled and
                            // null treated as empty, to build one IN filter for all lines.
                            // Example: codes A1 and B'2 become 'A1','B''2'.
                            chargeItemCodeList.Add("'" + (ci.Item_Code ?? string.Empty).Replace("'", "''") + "'");
                        }
                        string chargeItemCodeStr = string.Join(",", chargeItemCodeList.ToArray());
                        string colName = "Item_Code IN (" + chargeItemCodeStr + ")";
                        chargeItemDictDataTable = new ChargeItemDict().GetDataListForOrderPost(colName, "RID ASC", transWrapper.Transaction);


                        List<BillItemInfo> outBillItemInfoList = new List<BillItemInfo>();
                        BillItemInfo itemInfo = null;
                        //计算出库单价和出库金额
                        decimal totalAmount = 0;
                        for (int p = 0; p < chargeMasterInfo.ChargeItems.Count; p++)
                        {
                            string stockManage = string.Empty;
                            //描述类型、类目、名称、代码、计量单位、单价、出库数量、出库金额
                            string itemType = chargeMasterInfo.ChargeItems[p].Item_Type;
                            string itemCategory = chargeMasterInfo.ChargeItems[p].Item_Category;
                            string itemName = chargeMasterInfo.ChargeItems[p].Item_Name;
                            string itemCode = chargeMasterInfo.ChargeItems[p].Item_Code;
                            string unit = chargeMasterInfo.ChargeItems[p].Unit;

                            //从DataTable中判断是否启动了库存管理
                            if (chargeItemDictDataTable != null && chargeItemDictDataTable.Rows.Count > 0)
                            {
                                // Only the first dictionary row for the code is read. A code with
                                // no dictionary row leaves stockManage empty, so that line
                                // produces no stock-out item.
                                DataRow[] rows = chargeItemDictDataTable.Select("Item_Code='" + itemCode + "'");
                                if (rows != null && rows.Length > 0)
                                {
                                    stockManage = rows[0]["Is_StockManage"].ToString();
                                }
                            }

                            // The unit price is the line total divided by its quantity, so a zero
                            // Quantity throws and rolls back the whole charge. Example: 10.00 over
                            // 3 gives 3.3333333333333333333333333333, and multiplied back by 3
                            // that gives 9.9999999999999999999999999999.
                            decimal price = chargeMasterInfo.ChargeItems[p].Charges / chargeMasterInfo.ChargeItems[p].Quantity;
                            decimal quantity = chargeMasterInfo.ChargeItems[p].Quantity;
                            decimal amount = chargeMasterInfo.ChargeItems[p].Charges;

                            // Only lines whose item has stock management switched on become
                            // stock-out items. totalAmount adds up just those recomputed amounts.
                            if (stockManage == ((int)Enums.ChargeItemStockManage.Yes).ToString("d"))
                            {
                                itemInfo = new BillItemInfo();
                                itemInfo.Item_Type = itemType;
                                itemInfo.Item_Category = itemCategory;
                                itemInfo.Item_Name = itemName;
                                itemInfo.Item_Code = itemCode;
                                itemInfo.Unit = unit;
                                itemInfo.Price = price;
                                itemInfo.Quantity = quantity;
                                itemInfo.Amount = itemInfo.Price * itemInfo.Quantity;
                                totalAmount += itemInfo.Amount;
                                outBillItemInfoList.Add(itemInfo);
                            }
                        }

                        if (outBillItemInfoList.Count > 0)
                        {
                            // One header is filled in first and then copied for every split bill.
                            // The bill is created already checked, with the cashier as both
                            // registrar and checker and the member as receiver.
                            OutBillInfo outBillInfo = new OutBillInfo();
                            outBillInfo.Bill_No = string.Empty;
                            outBillInfo.In_Bill_No = "";
                            outBillInfo.Storage_Code = "";
                            outBillInfo.Storage_Name = "";
                            outBillInfo.Out_Class_Code = "01";
                            outBillInfo.Out_Class_Name = "销售出库";
                            outBillInfo.Receiver_Code = chargeMasterInfo.MemberID;
                            outBillInfo.Receiver_Name = chargeMasterInfo.Name;
                            outBillInfo.Receiver_Type = "2";
                            outBillInfo.Register_Code = chargeMasterInfo.Operator_Code;
                            outBillInfo.Register_Name = chargeMasterInfo.Operator_Name;
                            outBillInfo.Register_Date = chargeMasterInfo.Operate_Date;
                            outBillInfo.Checker_Code = chargeMasterInfo.Operator_Code;
                            outBillInfo.Checker_Name = chargeMasterInfo.Operator_Name;
                            outBillInfo.Check_Date = chargeMasterInfo.Operate_Date;
                            outBillInfo.Bill_Amount = totalAmount;
                            outBillInfo.Print_Count = 0;
                            outBillInfo.Last_Print_Date = DateHelper.NULL_DATE;
                            outBillInfo.Status = ((int)Enums.ChargeItemBillStatus.Checked).ToString("d");
                            outBillInfo.Remark = "收银单号：" + chargeMasterInfo.BizNo;
                            outBillInfo.Shop_Code = chargeMasterInfo.Shop_Code;
                            outBillInfo.Shop_Name = chargeMasterInfo.Shop_Name;
                            outBillInfo.Items = outBillItemInfoList;

                            //开始分单，控制每个单据中的项目的数量，防止明细数量过多
                            List<OutBillInfo> originOutBillList = new List<OutBillInfo>();
                            //控制每个单据的项目数
                            int itemCountPerBill = systemConfig.BizConfigInfo.Item_Count_PerBill;
                            //计算需要的单据数量
                            int sum = (outBillInfo.Items.Count % itemCountPerBill == 0) ? (outBillInfo.Items.Count / itemCountPerBill) : (outBillInfo.Items.Count / itemCountPerBill + 1);
                            // sum is the ceiling of items divided by Item_Count_PerBill. Example:
                            // 25 items at 10 per bill give bills of 10, 10 and 5, so sum is 3,
                            // while 20 items give 2. A per-bill count of 0 makes the modulo throw
                            // and rolls back the charge.
                            int itemPos = 0;
                            for (int sum_I = 0; sum_I < sum; sum_I++)
                            {
                                // Each split bill starts from Clone(false) of the header. The
                                // inner loop then adds cloned items until it reaches the per-bill
                                // limit or runs out of items, so only the last bill can be short.
                                OutBillInfo newBill = outBillInfo.Clone(false);
                                for (int item_I = 0; item_I < itemCountPerBill; item_I++)
                                {
                                    if (itemPos < outBillInfo.Items.Count)
                                    {
                                        BillItemInfo newItem = outBillInfo.Items[itemPos].Clone();
                                        newBill.Items.Add(newItem);
                                        itemPos++;
                                    }
                                }
                                originOutBillList.Add(newBill);
                            }

                            BillNoHelper billNoHelper = new BillNoHelper();
                            //对每个单据进行处理
                            OutBill outBillDAL = new OutBill();
                            foreach (OutBillInfo outBill in originOutBillList)
                            {
                                // Each split bill takes its own number with bill type "2" inside
                                // the transaction, one after another.
                                outBill.Bill_No = billNoHelper.GetNewBillNo(outBill.Shop_Code, "2", systemConfig, transWrapper.Transaction);
                                //插入对应的数据
                                if (!outBillDAL.ChargeItemOut(outBill, transWrapper.Transaction, out errorMsg))
                                {
                                    // This failure path rolls back explicitly and returns false,
                                    // with errorMsg from ChargeItemOut, instead of throwing. The
                                    // caller gets false rather than an exception, and finally
                                    // still disposes the wrapper.
                                    transWrapper.Rollback();
                                    return false;
                                }
                            }

                            //记录关联
                            foreach (OutBillInfo outBill in originOutBillList)
                            {
                                // One link row is written per stock-out bill, keyed by the
                                // charge's business number. CXBill uses TryGetChargeItemOutBillNo
                                // with that same number to find the bills it must reverse.
                                if (!new DataAccess.Consume.ChargeExtend().Insert_ChargeItem_VS_Stock(chargeMasterInfo.BizNo, outBill.Bill_No, transWrapper.Transaction))
                                {
                                    throw new Exception("创建消费收银记录与商品出库记录的对照关系失败！");
                                }
                            }
                        }
                    }
                    #endregion


                    #region 计算并记录原料消费记录
                    // Material-cost rows are recorded for the same two bill types as stock-out.
                    // They break dishes down into their sub-items at purchase price.
                    if (chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d")
                        || chargeMasterInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d"))
                    {
                        DataTable materialCostDataTable = null;
                        //将消费的收银项目中的菜、套餐 ，如果在“套餐子菜项目表”中有对应的子菜，则需要展开插入相应的数据到原料目录表
                        //注：原料消费记录不能反映真实的成本

                        //step1, 首先过滤出所有中餐菜、套餐的商品代码并放入List变量中
                        DataTable subItemDT = null;
                        List<string> foodItemCodeList = new List<string>();
                        {
                            // Step 1 collects the distinct codes of food lines, so the sub-item
                            // query in step 2 asks for each dish only once.
                            for (int j = 0; j < chargeMasterInfo.ChargeItems.Count; j++)
                            {
                                //描述类型、代码和数量
                                string itemType = chargeMasterInfo.ChargeItems[j].Item_Type;
                                string itemCode = chargeMasterInfo.ChargeItems[j].Item_Code;
                                decimal quantity = chargeMasterInfo.ChargeItems[j].Quantity;
                                //如果是菜品
                                if (itemType == ((int)Enums.ChargeItemType.Food).ToString("d")
                                    && !foodItemCodeList.Contains(itemCode))
                                {
                                    foodItemCodeList.Add(itemCode);
                                }
                            }
                        }

                        //step2, 创建Like结构的DataTable
                        {
                            for (int j = 0; j < foodItemCodeList.Count; j++)
                            {
                                // Quoting overwrites the list entries in place. After step 2 the
                                // list is used only for the filter string.
                                foodItemCodeList[j] = "'" + (foodItemCodeList[j] ?? string.Empty).Replace("'", "''") + "'";
                            }
                            // The working table and the sub-item query exist only when the bill
                            // has at least one food line. Otherwise both stay null, and steps 3
                            // and 4 do nothing.
                            if (foodItemCodeList.Count > 0)
                            {
                                materialCostDataTable = new DataTable();
                                // The in-memory table holds the expanded rows with an
                                // auto-increment RID and no amount column. Step 4 works out each
                                // amount from Price and Quantity.
                                materialCostDataTable.Columns.Add(new DataColumn()
                                {
                                    AutoIncrement = true,
                                    ColumnName = "RID",
                                    DataType = typeof(int),
                                });
                                materialCostDataTable.Columns.Add("Master_Item_Code", typeof(string));
                                materialCostDataTable.Columns.Add("Master_Item_Name", typeof(string));
                                materialCostDataTable.Columns.Add("Item_Type", typeof(string));
                                materialCostDataTable.Columns.Add("Item_Category", typeof(string));
                                materialCostDataTable.Columns.Add("Item_Code", typeof(string));
                                materialCostDataTable.Columns.Add("Item_Name", typeof(string));
                                materialCostDataTable.Columns.Add("Unit", typeof(string));
                                materialCostDataTable.Columns.Add("Price", typeof(decimal));
                                materialCostDataTable.Columns.Add("Quantity", typeof(decimal));

                                string colNameStr = "Master_Item_Code IN(" + string.Join(",", foodItemCodeList.ToArray()) + ")";
                                // The sub-item rows for all the dishes come back in one query.
                                // Step 3 then filters them per charge line with DataTable.Select.
                                subItemDT = new DataAccess.Goods.ChargeItemSubItem().GetDataList_By_Order(colNameStr, "Item_Code ASC", transWrapper.Transaction);
                            }
                        }

                        //step3, 将需要展开的菜品项目插入到新的DataTable中（主菜除外）
                        {
                            // Expansion works per charge line, not per distinct dish. A dish on
                            // two lines adds its sub-items twice, each time scaled by that line's
                            // own quantity.
                            for (int j = 0; j < chargeMasterInfo.ChargeItems.Count; j++)
                            {
                                //描述类型、代码、名称和数量
                                string itemType = chargeMasterInfo.ChargeItems[j].Item_Type;
                                string itemCode = chargeMasterInfo.ChargeItems[j].Item_Code;
                                string itemName = chargeMasterInfo.ChargeItems[j].Item_Name;
                                decimal quantity = chargeMasterInfo.ChargeItems[j].Quantity;
                                //如果是菜品
                                if (itemType == ((int)Enums.ChargeItemType.Food).ToString("d"))
                                {
                                    if (subItemDT != null)
                                    {
                                        DataRow[] rows = subItemDT.Select("Master_Item_Code='" + itemCode + "'");
                                        if (rows != null && rows.Length > 0)
                                        {
                                            // CopyToDataTable throws on an empty sequence, which
                                            // the Length check above prevents. The copy keeps the
                                            // column names used below.
                                            DataTable subCIDT = rows.CopyToDataTable();

                                            foreach (DataRow row in subCIDT.Rows)
                                            {
                                                string masterItemCode = row["Master_Item_Code"].ToString();
                                                string chItemType = row["Item_Type"].ToString();
                                                string chItemCategory = row["Item_Category"].ToString();
                                                string subItemCode = row["Item_Code"].ToString();
                                                string subItemName = row["Item_Name"].ToString();
                                                string subUnit = row["Unit"].ToString();
                                                //子项目价格 = 项目采购价格
                                                decimal purchasePrice = Convert.ToDecimal(row["Purchase_Price"]);
                                                //子项目组合数量
                                                decimal subItemQuantity = Convert.ToDecimal(row["Quantity"]);
                                                //小计金额
                                                decimal amount = purchasePrice * quantity;

                                                // Each sub-item row gets the dish name from the
                                                // charge line. Its quantity is the recipe quantity
                                                // times the line quantity. Example: a recipe
                                                // quantity of 0.2 with 3 dishes ordered gives 0.6.
                                                DataRow nRow = materialCostDataTable.NewRow();
                                                nRow["Master_Item_Code"] = masterItemCode;
                                                nRow["Master_Item_Name"] = itemName;
                                                nRow["Item_Type"] = chItemType;
                                                nRow["Item_Category"] = chItemCategory;
                                                nRow["Item_Code"] = subItemCode;
                                                nRow["Item_Name"] = subItemName;
                                                nRow["Unit"] = subUnit;
                                                // Price is the sub-item's purchase price, not the
                                                // dish's selling price.
                                                nRow["Price"] = purchasePrice;
                                                nRow["Quantity"] = subItemQuantity * quantity;
                                                materialCostDataTable.Rows.Add(nRow);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //step4,将新的Data中的数据插入到数据库中
                        if (materialCostDataTable != null && materialCostDataTable.Rows.Count > 0)
                        {
                            //消费原料表
                            PRINENOR.Modules.BrideDor.Core.DataAccess.Consume.MaterialCost matercialCostDAL = new Core.DataAccess.Consume.MaterialCost();
                            foreach (DataRow row in materialCostDataTable.Rows)
                            {
                                //主项目代码和名称
                                string m_ItemCode = row["Master_Item_Code"].ToString();
                                string m_ItemName = row["Master_Item_Name"].ToString();
                                //描述类型、类目、名称、代码、计量单位、单价和子项目数量
                                string itemType = row["Item_Type"].ToString();
                                string itemCategory = row["Item_Category"].ToString();
                                string itemCode = row["Item_Code"].ToString();
                                string itemName = row["Item_Name"].ToString();
                                string unit = row["Unit"].ToString();
                                //子项目价格
                                decimal price = Convert.ToDecimal(row["Price"]);
                                //子项目数量 = 组合数量 * 当前收银项目数量
                                decimal subItemQuantity = Convert.ToDecimal(row["Quantity"]);
                                //小计金额
                                decimal amount = price * subItemQuantity;
                                //插入
                                MaterialCostInfo info = new MaterialCostInfo();
                                // Charge_ID ties each row to the master row inserted earlier.
                                // CXBill reads these rows back by that ID to write their
                                // negatives.
                                info.Shop_Code = chargeMasterInfo.Shop_Code;
                                info.Charge_BizNo = chargeMasterInfo.BizNo;
                                info.Charge_ID = chargeID;
                                info.Master_Item_Code = m_ItemCode;
                                info.Master_Item_Name = m_ItemName;
                                info.Item_Type = itemType;
                                info.Item_Category = itemCategory;
                                info.Item_Name = itemName;
                                info.Item_Code = itemCode;
                                info.Unit = unit;
                                info.Price = price;
                                info.Quantity = subItemQuantity;
                                // Amount is price times expanded quantity. Example: a purchase
                                // price of 5.00 and a quantity of 0.6 give 3.00.
                                info.Amount = amount;
                                info.Cost_Date = chargeMasterInfo.Operate_Date;
                                if (!matercialCostDAL.Insert(info, transWrapper.Transaction))
                                {
                                    throw new Exception("记录配料消耗信息失败！");
                                }
                            }
                        }
                    }
                    #endregion


                    #region 如果该单据的来自餐桌订单，则做如下操作：（1）从表va_Orders到表va_Orders_CheckedOut（2）释放占用的餐台（3）解除餐台之间的关联关系
                    // The order loaded before the transaction is marked finished in memory, copied
                    // into the checked-out store with chargeID, and then deleted from the open
                    // orders. CXBill reverses this pair with Add_By_CxSettle followed by
                    // Delete_CheckedOut.
                    if (!string.IsNullOrEmpty(chargeMasterInfo.Order_No))
                    {
                        //1.自动提交该订单
                        orderInfo.Order_Biz_Status = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d");
                        //插入订单信息到checkedOut表中
                        if (!orderBiz.Add_CheckedOut(orderInfo, chargeID, chargeMasterInfo.Operate_Date, transWrapper.Transaction))
                        {
                            throw new Exception("插入订单信息到表va_Orders_CheckedOut中失败！");
                        }
                        //从订单表中删除订单
                        if (!orderBiz.Delete(orderInfo.Order_No,out errorMsg, transWrapper.Transaction))
                        {
                            throw new Exception("从表va_Orders中删除订单失败！");
                        }

                        // Only dine-in orders hold tables, so only they release the main table,
                        // release each sub-table and drop the table links.
                        if (chargeMasterInfo.Order_Type == ((int)Enums.Order.OrderType.Dianneixiaofei).ToString("d"))
                        {
                            string shopCode = chargeMasterInfo.Shop_Code;
                            string tableNo = chargeMasterInfo.Table_No;

                            //2.开始释放占用的餐台
                            if (!orderBiz.ReleaseTable(shopCode, tableNo, transWrapper.Transaction))
                            {
                                throw new Exception("释放主餐台失败！");
                            }

                            if (!string.IsNullOrEmpty(chargeMasterInfo.Sub_Table_Nos))
                            {
                                // Sub_Table_Nos is split on commas with no trimming. "A,B" gives
                                // "A" and "B", and a space after a comma stays part of the next
                                // table number.
                                string[] subTableNos = chargeMasterInfo.Sub_Table_Nos.Split(',');
                                foreach (string s in subTableNos)
                                {
                                    if (!orderBiz.ReleaseTable(shopCode, s, transWrapper.Transaction))
                                    {
                                        throw new Exception("释放子餐台失败！");
                                    }
                                }

                                //3.开始解除餐台之间的关联关系（只需要解除子台和主台，不需要子台之间互相解除）
                                foreach (string s in subTableNos)
                                {
                                    // Each link is dropped from a sub-table only. Sub-tables were
                                    // linked to the main table, not to each other.
                                    if (!orderBiz.DropTableRelationShip(shopCode, s, transWrapper.Transaction))
                                    {
                                        throw new Exception("撤销餐台关联失败！");
                                    }
                                }
                            }
                        }
                    }
                    #endregion


                    #region 增加单据项目的人气度（人气度=点菜次数）
                    // Popularity rises by 1 for each food line whatever its quantity. Five of a
                    // dish on one line add 1, while the same dish on two lines adds 2.
                    ChargeItemDict chargeItemDictDAL = new ChargeItemDict();
                    for (int i = 0; i < chargeMasterInfo.ChargeItems.Count; i++)
                    {
                        //描述类型、代码和名称
                        string itemType = chargeMasterInfo.ChargeItems[i].Item_Type;
                        string itemCode = chargeMasterInfo.ChargeItems[i].Item_Code;
                        string itemName = chargeMasterInfo.ChargeItems[i].Item_Name;
                        if (itemType == ((int)Enums.ChargeItemType.Food).ToString("d"))
                        {
                            if (!chargeItemDictDAL.UpdateOrderCount(itemCode, 1, transWrapper.Transaction))
                            {
                                throw new Exception("更新“" + itemName + "”人气值失败！");
                            }
                        }
                    }
                    #endregion


                    #region 如果该单据的来自餐桌订单，则：（4）清空催单信息，以防做撤单处理时会打印出催单信息
                    // This runs for every charge, including ones without an order, with Order_No
                    // passed as given, which can be null or empty. A false return rolls back the
                    // whole charge.
                    if (!new MainBiz.OrderRemindMsg().DeleteByOrderNo(chargeMasterInfo.Order_No, transWrapper.Transaction))
                    {
                        throw new Exception("删除催单信息失败！");
                    }
                    #endregion

                    #region 如果该单据的来自餐桌订单，则：（5）清空菜单变更记录
                    // The dish-change records are deleted the same way, by order number, for every
                    // charge.
                    if (!new MainBiz.OrderChange().DeleteByOrderNo(chargeMasterInfo.Order_No, transWrapper.Transaction))
                    {
                        throw new Exception("删除菜单变更记录失败！");
                    }
                    #endregion


                    #region 更新单据的序号
                    // The business sequence for type "03" is advanced only now, after every other
                    // write has succeeded, to match the number taken when the master row was
                    // built.
                    if (!BizTransactionBillNoCreator.UpdateSequenceNo(chargeMasterInfo.Shop_Code, "03", transWrapper.Transaction))
                    {
                        throw new Exception("更新单据序号失败！");
                    }

                    // Only charges without an order took a new order sequence number, so only they
                    // advance that counter, using the same date string as before.
                    if (string.IsNullOrEmpty(chargeMasterInfo.Order_No))
                    {
                        //注：如果不是餐桌订单传递过来的结账，才需要更新下单序列号
                        if (!OrderSequenceNoCreator.UpdateSequenceNo(chargeMasterInfo.Shop_Code, dateStr, transWrapper.Transaction))
                        {
                            throw new Exception("更新单据序号失败！");
                        }
                    }
                    #endregion

                    #endregion

                    //提交收银事务
                    transWrapper.Complete();
                    // Complete commits the transaction. The method reports success only after
                    // this.
                    return true;

                }
                catch (Exception)
                {
                    // Any exception from the transactional part rolls everything back. The bare
                    // throw keeps the original exception, which the outer catch then wraps.
                    transWrapper.Rollback();
                    throw;
                }
                finally
                {
                    // Dispose runs after a commit, after a rollback, and after the early return
                    // when stock-out insertion fails.
                    transWrapper.Dispose();
                }
            }
            catch (Exception e1)
            {
                // Only the inner message is carried into the new exception; the inner exception
                // object is not attached. Callers must therefore rely on the message text.
                throw new Exception(CODE_PATH + "ConsumeCharge.Charge(...):" + e1.Message);
            }
        }
        #endregion


        #region 冲账或退次
        /// <summary>
        /// 冲账或退次
        /// </summary>
        /// <param name="chargeID">要冲账的ChargeID（传进来的是需要冲的记录的ID）</param>
        /// <param name="operatorCode">操作者Code</param>
        /// <param name="operatorName">操作者Name</param>
        /// <param name="shopCode">ShopCode</param>
        /// <param name="reason">冲账理由</param>
        /// <param name="systemConfig">系统配置</param>
        /// <param name="cxBillNo">生成的冲账单号（输出参数）</param>
        /// <param name="errorMsg">错误信息（输出参数）</param>
        /// <param name="args">备用参数</param>
        /// <returns>是否成功</returns>
        public bool CXBill(int chargeID, string operatorCode, string operatorName, string shopCode, 
            string reason, SystemConfig systemConfig, out string cxBillNo,out string errorMsg,params object[] args)
        {
            // Both out values start as null, so every early return leaves them defined. cxBillNo
            // is set once the reversal number has been built.
            cxBillNo = null;
            errorMsg = null;
            try
            {
                ChargeMaster chargeDAL = new ChargeMaster();
                ChargeBookMaster chargeBookMasterObj = new ChargeBookMaster();
                //1.查找到该单据
                ChargeMasterInfo chargeInfo = chargeDAL.GetEntity(chargeID);
                //2.检查单据是否存在、是否已经冲账过了
                if (chargeInfo == null || chargeInfo.Charge_ID == 0)
                {
                    // A missing bill shows up either as a null result or as a Charge_ID of 0.
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }
                // Each bill can be reversed only once. The original is set to canceled inside the
                // transaction below, and the reversal row itself carries the reversal bill type,
                // which the next check rejects.
                if (chargeInfo.Bill_Status == ((int)Enums.BillStatus.Canceled).ToString("d"))
                {
                    errorMsg = "该单已经撤销过，不能再次撤销！";
                    return false;
                }
                if (chargeInfo.Bill_Type == ((int)Enums.BillType.CXBill).ToString("d"))
                {
                    errorMsg = "该单为撤单记录，不能撤销！";
                    return false;
                }
                // The shop passed in must match the bill's shop. That same shopCode is later used
                // to lock the tables again.
                if (shopCode != chargeInfo.Shop_Code)
                {
                    errorMsg = "不能跨店撤单！";
                    return false;
                }

                //判断撤单时限
                if (systemConfig.BizConfigInfo.ConsumeCharge_Cx_TimeLimit != 0)
                {
                    // A limit of 0 turns the time check off. Otherwise the hours since the stored
                    // Operate_Date are compared with DateTime.Now. Example: with a limit of 24, a
                    // bill 30.5 hours old is refused, and one exactly 24 hours old passes.
                    TimeSpan ts = DateTime.Now - chargeInfo.Operate_Date;
                    double cha = ts.TotalHours;
                    if (cha > systemConfig.BizConfigInfo.ConsumeCharge_Cx_TimeLimit)
                    {
                        errorMsg = "已超过撤单时限（撤单时限：" + systemConfig.BizConfigInfo.ConsumeCharge_Cx_TimeLimit.ToString() + "小时）！";
                        return false;
                    }
                }

                #region 判断代金券是否存在
                // Items and payments are loaded onto the bill object because every later step,
                // including the reversal rows, is built from them.
                chargeInfo.ChargeItems = chargeDAL.GetChargeItems(chargeID);
                chargeInfo.Payments = chargeDAL.GetChargePayments(chargeID);
                ChargePaymentInfo voucherPayment = chargeInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                {
                    return payment.PayType_Code == ((int)Enums.PayType.Voucher).ToString("d");
                });
                VoucherInstanceInfo voucherInfo = null;
                if (voucherPayment != null)
                {
                    // For a reversal the voucher must only exist. Whether it is used and who owns
                    // it are not checked, because it is about to be marked unused again.
                    voucherInfo = new Business.Voucher.Voucher().GetVoucherInstanceEntity(voucherPayment.Certificate_No);
                    //判断该代金券是否存在
                    if (voucherInfo == null || string.IsNullOrEmpty(voucherInfo.VoucherNo))
                    {
                        errorMsg = "编号为" + voucherPayment.Certificate_No + "的代金券不存在或已删除!";
                        return false;
                    }
                }
                #endregion


                #region 判断会员是否存在，账户积分是否足够

                // donatePoints stays 0 for free customers and for package-item bills. Otherwise it
                // is the number of points the original charge granted, which must be taken back.
                int donatePoints = 0;
                if (chargeInfo.Customer_Type == ((int)Enums.ConsumeCharge.CustomerType.Member).ToString("d"))
                {
                    if (chargeInfo.Charge_Biz_Type != ((int)Enums.ConsumeCharge.ChargeBizType.NormalPointConsumeCharge).ToString("d"))
                    {
                        donatePoints = chargeInfo.Donate_Points;
                    }
                    //1.检查会员信息是否存在
                    PRINENOR.Modules.BrideDor.Core.Model.MemberBasicInfo memberBasicInfo 
                        = new Member().GetEntity(chargeInfo.MemberID);
                    if (memberBasicInfo == null || String.IsNullOrEmpty(memberBasicInfo.MemberID))
                    {
                        errorMsg = "会员信息不存在或已经丢失，不能撤单！";
                        return false;
                    }

                    //2.如果是曾经增加过积分的
                    if (memberBasicInfo.Account_Points < Math.Abs(donatePoints))
                    {
                        // Example: if the original charge granted 198 points and the member now
                        // holds 150, the reversal is refused because it could not take the points
                        // back.
                        errorMsg = "该会员当前积分不足，不能满足撤单后积分回收的要求！\n注：该会员当前积分为：" + memberBasicInfo.Account_Points
                            + "，撤单要求收回积分：" + Math.Abs(donatePoints);
                        return false;
                    }

                    //检查账户积分是否被篡改（抑制篡改，减少损失）
                    if (!new DataAccess.Consume.MemberAccountGuard().CheckAccountPoints(chargeInfo.MemberID,
                        memberBasicInfo.Account_Points, memberBasicInfo.AccountPoints_Verification_Code, systemConfig))
                    {
                        // The point verification runs for every member bill. A failed check stops
                        // the reversal before anything is written.
                        errorMsg = "该会员账户积分异常，暂时不能撤单！";
                        return false;
                    }

                    //检查账户余额是否被篡改（抑制篡改，减少损失）
                    ChargePaymentInfo walletPayment = chargeInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                    {
                        return payment.PayType_Code == ((int)Enums.PayType.Wallet).ToString("d");
                    });
                    // The balance verification runs only when the bill was paid partly from the
                    // wallet, and it uses the overload that takes only the member ID and the
                    // configuration.
                    if (walletPayment != null
                        && !new DataAccess.Consume.MemberAccountGuard().CheckAccountBalance(chargeInfo.MemberID, systemConfig))
                    {
                        errorMsg = "该会员账户余额异常，暂时不能进行撤单！";
                        return false;
                    }
                }
                #endregion

                #region 餐桌营销的相关初步收银判断
                MainBiz.Order orderBiz = new MainBiz.Order();
                CheckedOutOrderInfo checkoutInfo = null;
                if (!string.IsNullOrEmpty(chargeInfo.Order_No))
                {
                    //针对一张餐桌订单进行冲账处理，需要全部重新删除，重新添加，除了添加记账单的操作外，还需要锁定餐台，关联餐台等
                    //1.检查该餐台是否正在使用
                    TableInfo tableInfo = new Table().GetEntity(chargeInfo.Shop_Code, chargeInfo.Table_No);
                    // The main table must not be in use, because the reversal locks it for the
                    // reopened order. The result of GetEntity is dereferenced right away.
                    if (tableInfo.Table_Biz_Status == ((int)Enums.TableBizStatus.InUsing).ToString("d"))
                    {
                        errorMsg = chargeInfo.Table_No + " 号台正在使用中，无法撤单（注：" + chargeInfo.Table_No
                            + " 号台必须处于空闲状态才能撤销本次结账）！";
                        return false;
                    }
                    if (!string.IsNullOrEmpty(chargeInfo.Sub_Table_Nos))
                    {
                        // Every sub-table is checked the same way. The first busy one stops the
                        // reversal and is named in the message.
                        string[] subTableNoList = chargeInfo.Sub_Table_Nos.Split(',');
                        foreach (string subTableNo_I in subTableNoList)
                        {
                            tableInfo = new PRINENOR.Modules.BrideDor.Core.Business.Basic.Table().GetEntity(chargeInfo.Shop_Code, subTableNo_I);
                            if (tableInfo.Table_Biz_Status == ((int)Enums.TableBizStatus.InUsing).ToString("d"))
                            {
                                errorMsg = subTableNo_I + " 号台正在使用中，无法撤单（注：" + subTableNo_I
                                    + " 号台必须处于空闲状态才能撤销本次结账）！";
                                return false;
                            }
                        }
                    }

                    //2.检查该订单是否存在
                    checkoutInfo = orderBiz.GetEntity_CheckedOut(chargeInfo.Order_No, false);
                    // The checked-out order must still exist, because its OrderInfo is inserted
                    // back into the open orders inside the transaction.
                    if (checkoutInfo == null || checkoutInfo.OrderInfo == null || string.IsNullOrEmpty(checkoutInfo.OrderInfo.Order_No))
                    {
                        errorMsg = "该单不存在或已删除！";
                        return false;
                    }
                }
                #endregion


                #region 1.准备待插入的退次单据
                //1.计次卡消费数量取反
                chargeInfo.PointCard_ConsumeQuantity = chargeInfo.PointCard_ConsumeQuantity * -1;
                //2.消费成本
                chargeInfo.Costs = chargeInfo.Costs * -1;
                //3.消费总计
                chargeInfo.Charges = chargeInfo.Charges * -1;
                //4.总折扣
                chargeInfo.Discounts = chargeInfo.Discounts * -1;
                //5.待收总计
                chargeInfo.PayAmount = chargeInfo.PayAmount * -1;
                //7.抵消积分
                chargeInfo.Cost_Points = chargeInfo.Cost_Points * -1;
                //8.赠送积分
                chargeInfo.Donate_Points = chargeInfo.Donate_Points * -1;
                //10.是否冲帐
                chargeInfo.Bill_Status = ((int)Enums.BillStatus.Normal).ToString("d");
                // Together with the sign flips just before it, this turns the loaded bill into its
                // reversal. The new row is a normal-status bill of the reversal type, so the
                // bill-type check at the top of CXBill stops it from being reversed in turn.
                chargeInfo.Bill_Type = ((int)Enums.BillType.CXBill).ToString("d");
                #region 多支付方式情况下改变逻辑
                // The received and change amounts are negated too, so every money total on the
                // reversal row is the negative of the original.
                chargeInfo.SK_Amount = chargeInfo.SK_Amount * new decimal(-1);
                chargeInfo.ZL_Amount = chargeInfo.ZL_Amount * new decimal(-1);
                #endregion
                //11.重新赋值几个参数
                chargeInfo.Operate_Date = DateTime.Now;
                // The reversal is dated now and credited to the cancelling operator. The reason
                // becomes the remark, and the row is flagged as not yet settled.
                chargeInfo.Operator_Code = operatorCode;
                chargeInfo.Operator_Name = operatorName;
                chargeInfo.Remark = reason;
                chargeInfo.Settle_Account_Flag = ((int)Enums.OperatorSettleAccountFlag.NotSettleAccount).ToString("d");
                // BCX_BizNo keeps the original business number. The debt lookup, the stock-out
                // link lookup and the original-bill update all depend on it.
                chargeInfo.BCX_BizNo = chargeInfo.BizNo;
                // The reversal number replaces the normal prefix with the reversal prefix.
                // Example: with prefix lengths of 1, "N0001" becomes the reversal prefix followed
                // by "0001". The original number must be at least as long as the normal prefix, or
                // Remove throws.
                chargeInfo.BizNo = systemConfig.BizConfigInfo.CXBillNo_Prefix + chargeInfo.BCX_BizNo.Remove(0, systemConfig.BizConfigInfo.NormalBillNo_Prefix.Length);
                cxBillNo = chargeInfo.BizNo;

                //明细项目转换
                foreach (ChargeItemInfo ci in chargeInfo.ChargeItems)
                {
                    //1.数量
                    ci.Quantity = ci.Quantity * -1;
                    //2.计算总计
                    ci.Costs = ci.Costs * -1;
                    // Each item's quantity and money fields are negated. The package-item update
                    // and the popularity step below read these negated lines.
                    ci.Charges = ci.Charges * -1;
                    ci.Discounts = ci.Discounts * -1;
                }


                //支付方式
                //原单据的支付金额全部为正数，退单时取反即可
                foreach (ChargePaymentInfo cp in chargeInfo.Payments)
                {
                    // Payments are negated here, so the refund code below multiplies by −1 again
                    // to get positive amounts back into the account books.
                    cp.PayAmount = cp.PayAmount * -1;
                }
                string payType_Desc = "";
                foreach (ChargePaymentInfo cp in chargeInfo.Payments)
                {
                    // The description lists each payment with its negated amount, and the leading
                    // comma is removed afterwards. Example: wallet 35.00 and cash 10.00 give
                    // "Wallet(-35.00),Cash(-10.00)".
                    payType_Desc = payType_Desc + "," + cp.PayType_Name + "(" + cp.PayAmount.ToString("F2") + ")";
                }
                if (payType_Desc.StartsWith(","))
                {
                    payType_Desc = payType_Desc.Remove(0, 1);
                }
                #endregion
                chargeInfo.PayType_Desc = payType_Desc;

                #region 原来的原料信息
                PRINENOR.Modules.BrideDor.Core.DataAccess.Consume.MaterialCost materialCostDAL = new Core.DataAccess.Consume.MaterialCost();
                // The original material-cost rows are read by the original Charge_ID before the
                // transaction starts. Charge_ID is not changed when the bill becomes a reversal.
                DataTable materialCostDataTable = materialCostDAL.GetDataList("Charge_ID=" + chargeInfo.Charge_ID, "RID ASC");
                #endregion

                //事务包装类
                TransactionWrapper tranWrapper = new TransactionWrapper();
                try
                {
                    // Everything from here on runs in one transaction. An exception rolls back
                    // both the reversal row and the update to the original bill.
                    tranWrapper.BeginTrans();

                    #region 退次操作
                    //3.插入退单记录
                    int chargeCXID = 0;
                    // The reversal is inserted as a new master row, and chargeCXID is kept so the
                    // reversed material-cost rows point to it.
                    if (!chargeDAL.Add(chargeInfo, tranWrapper.Transaction, out chargeCXID, out errorMsg))
                    {
                        throw new Exception("添加收银记录失败！");
                    }

                    //4.更改原始单的Bill_Status和CX_BizNo
                    if (!chargeDAL.UpdateBillStatus(chargeID, ((int)Enums.BillStatus.Canceled).ToString("d"), tranWrapper.Transaction))
                    {
                        // The original is marked canceled and given the reversal number as its
                        // CX_BizNo, which blocks a second reversal.
                        throw new Exception("更新原单据Bill_Status失败！");
                    }
                    if (!chargeDAL.UpdateCXBizNo(chargeID, chargeInfo.BizNo, tranWrapper.Transaction))
                    {
                        throw new Exception("更新原单据的CX_BizNo失败！");
                    }


                    #region  对于零售、简单收银的退单  则  (1) 账户返回（会员）(2) 抵扣积分返回（会员）(3) 挂账删除 (4) 代金券返回（会员或者散客）

                    // As in Charge, wallet, point, debt and voucher undo happens only for normal
                    // and simple bills.
                    if (chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d")
                        || chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.SimpleConsumeCharge).ToString("d"))
                    {
                        #region (1) 账户扣款
                        {
                            ChargePaymentInfo walletPayment = chargeInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                            {
                                return payment.PayType_Code == ((int)Enums.PayType.Wallet).ToString("d");
                            });

                            if (walletPayment != null)
                            {
                                // The negated payment is flipped back, so the account gets the
                                // money again. Example: an original wallet payment of 35.00, now
                                // −35.00, writes +35.00.
                                decimal amount = walletPayment.PayAmount * -1;
                                new Sale.MemberAccountBook().Add(chargeInfo.MemberID, amount, chargeInfo.Operate_Date, chargeInfo.Operator_Code, chargeInfo.Operator_Name,
                                    chargeInfo.Shop_Code, chargeInfo.Shop_Name, "撤单返还，消费单号：" + chargeInfo.BizNo, systemConfig, tranWrapper.Transaction);
                            }
                        }
                        #endregion

                        #region (2) 账户积分抵扣
                        {
                            ChargePaymentInfo pointPayment = chargeInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                            {
                                return payment.PayType_Code == ((int)Enums.PayType.Point).ToString("d");
                            });

                            if (pointPayment != null)
                            {
                                // Cost_Points was negated earlier, so flipping it again returns
                                // the original number. Example: 125 points spent writes +125.
                                int pointAmount = chargeInfo.Cost_Points * -1;
                                string remark = "撤单返还，消费单号：" + chargeInfo.BizNo;
                                new Sale.MemberPointBook().Add(chargeInfo.MemberID, pointAmount, chargeInfo.Operate_Date, chargeInfo.Operator_Code, chargeInfo.Operator_Name,
                                    chargeInfo.Shop_Code, chargeInfo.Shop_Name, remark, systemConfig, tranWrapper.Transaction);
                            }
                        }
                        #endregion

                        #region B.1 挂账处理
                        {
                            ChargePaymentInfo qianfeiPayment = chargeInfo.Payments.Find(delegate(ChargePaymentInfo payment)
                            {
                                return payment.PayType_Code == ((int)Enums.PayType.Qianfeijizhang).ToString("d");
                            });
                            if (qianfeiPayment != null)
                            {
                                CustomerDebt customerDebt = new CustomerDebt();
                                // The debt is found by the original business number. If there is
                                // none (null or RID 0) nothing is deleted and the reversal
                                // continues.
                                CustomerDebtInfo customerDebtInfo = customerDebt.GetEntityByBizNo(chargeInfo.BCX_BizNo, tranWrapper.Transaction);
                                //1.如果找不到之前的挂账信息，则不需要删除
                                //2.如果找到了之前的挂账信息，且该挂账信息已经结账了，则提示需要先撤销挂账结账
                                if (customerDebtInfo != null && customerDebtInfo.RID != 0)
                                {
                                    // A debt that has already been repaid stops the reversal with
                                    // an exception, and everything written so far is rolled back.
                                    if (customerDebtInfo.Is_Repaied == ((int)Enums.CustomerDebtIsRepaied.Yes).ToString("d"))
                                    {
                                        throw new Exception("挂账信息已结账，如需撤销本笔交易，请先撤销挂账结账信息！");
                                    }
                                    //删除之前的挂账单
                                    if (!customerDebt.DeleteByConsumeBizNo(chargeInfo.BCX_BizNo, tranWrapper.Transaction))
                                    {
                                        throw new Exception("删除挂账信息失败！");
                                    }
                                }
                            }
                        }
                        #endregion

                        #region (4) 代金券的相关操作（撤单 ）
                        {
                            // voucherInfo is set only when the original bill had a voucher
                            // payment. The voucher is reset to the no-use flag with a blank shop
                            // and DateHelper.NULL_DATE.
                            if (voucherInfo != null)
                            {
                                if (!new Business.Voucher.Voucher().ConsumeVoucher(voucherInfo, string.Empty, string.Empty,
                                    DateHelper.NULL_DATE, ((int)Enums.Voucher.VoucherUsingFlag.NoUse).ToString("d"), tranWrapper.Transaction))
                                {
                                    throw new Exception("撤销代金券消费失败！");
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion


                    #region  如果是计次卡退单的情况

                    else if (chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d"))
                    {
                        // This is the same counted-card call as in Charge, with the quantity
                        // negated earlier.
                        if (!this.chargeObj.PointCardConsume(chargeInfo.Member_PointCardID, chargeInfo.PointCard_ConsumeQuantity, tranWrapper.Transaction))
                        {
                            throw new Exception("返还计次卡划次数量失败！");
                        }
                    }
                    #endregion


                    #region 划次

                    else if (chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalPointConsumeCharge).ToString("d"))
                    {
                        //会员套餐划次
                        MemberChargeItem memberChargeItemDAL = new MemberChargeItem();

                        //对每个套餐项目进行划次
                        foreach (ChargeItemInfo ci in chargeInfo.ChargeItems)
                        {
                            // Each line quantity is already negative here, so the same update used
                            // by Charge lowers the member's consumed amount.
                            decimal quantity = ci.Quantity;
                            if (!memberChargeItemDAL.UpdateConsumedQuantity(chargeInfo.MemberID, ci.Item_Code,
                                quantity, tranWrapper.Transaction))
                            {
                                throw new Exception("返回\"" + ci.Item_Name + "\"划次消费数量失败！ ");
                            }
                        }
                    }
                    #endregion


                    #region 如果是收银业务，则在撤单的同时对增加积分的减去积分
                    // Points are reclaimed for the same member bill types that received them in
                    // Charge.
                    if (chargeInfo.Customer_Type == ((int)Enums.ConsumeCharge.CustomerType.Member).ToString("d"))
                    {
                        if (chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d")
                            || chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.SimpleConsumeCharge).ToString("d")
                            || chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d"))
                        {
                            PointDonateInfo donateInfo = new PointDonateInfo();

                            donateInfo.Shop_Code = chargeInfo.Shop_Code;
                            donateInfo.Shop_Name = chargeInfo.Shop_Name;
                            donateInfo.CardNo = chargeInfo.CardNo;
                            donateInfo.MemberID = chargeInfo.MemberID;
                            donateInfo.Name = chargeInfo.Name;
                            donateInfo.MobileNo = chargeInfo.MobileNo;
                            donateInfo.Donate_Type = ((int)Enums.PointDonateType.ConsumeDonate).ToString("d");
                            donateInfo.Donate_BizNo = chargeInfo.BizNo;
                            donateInfo.BizNo = string.Empty;//业务流水号由业务类在进行消费收银的后台赠送积分时自动生成
                            // The donation amount is taken from donatePoints, not from the already
                            // negated bill field. Example: 198 points granted become a −198
                            // donation.
                            donateInfo.Donate_Points = donatePoints * -1;
                            donateInfo.Bill_Status = ((int)Enums.BillStatus.Normal).ToString("d");
                            donateInfo.Bill_Type = ((int)Enums.BillType.NormalBill).ToString("d");
                            donateInfo.BCX_BizNo = "";
                            donateInfo.CX_BizNo = "";
                            donateInfo.Operate_Date = chargeInfo.Operate_Date;
                            donateInfo.Operator_Code = chargeInfo.Operator_Code;
                            donateInfo.Operator_Name = chargeInfo.Operator_Name;
                            donateInfo.Remark = "消费撤单，收回积分。";

                            //赠送积分
                            string tmp;
                            if (!new PRINENOR.Modules.BrideDor.Core.Business.Sale.PointDonate().Add(donateInfo, systemConfig, out tmp, tranWrapper.Transaction))
                            {
                                throw new Exception("消费撤单后回收赠送给会员的积分失败！");
                            }
                        }

                        #region 更新会员累计消费额或者累计划次额
                        if (chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d")
                            || chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.SimpleConsumeCharge).ToString("d"))
                        {
                            // Charges is already negated, so each running total drops by the
                            // original bill amount. Example: a bill of 99.80 passes −99.80.
                            if (!new Member().UpdateTotalConsumeAmount(chargeInfo.MemberID, chargeInfo.Charges, tranWrapper.Transaction))
                            {
                                throw new Exception("更新会员累计消费金额失败!");
                            }
                        }
                        else if (chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d"))
                        {
                            if (!new Member().UpdateTotalPointCardConsumeAmount(chargeInfo.MemberID, chargeInfo.Charges, tranWrapper.Transaction))
                            {
                                throw new Exception("更新会员累计划次金额失败！");
                            }
                        }
                        else if (chargeInfo.Charge_Biz_Type == ((int)Enums.ConsumeCharge.ChargeBizType.NormalPointConsumeCharge).ToString("d"))
                        {
                            if (!new Member().UpdateTotalDonatedConsumeAmount(chargeInfo.MemberID, chargeInfo.Charges, tranWrapper.Transaction))
                            {
                                throw new Exception("更新会员累计赠品划次金额失败！");
                            }
                        }
                        #endregion
                    }
                    #endregion


                    #region 对于菜品退单，则看看该收银记录是否有生成出库单，如果有，则根据收银记录找到出库单，对于每个出库单，进行一次冲账操作

                    DataAccess.Consume.ChargeExtend chargeExtend = new DataAccess.Consume.ChargeExtend();
                    List<string> outBillList;
                    // The stock-out bills are found through the links written by Charge under the
                    // original business number. When the lookup returns false, this step is
                    // skipped.
                    if (chargeExtend.TryGetChargeItemOutBillNo(chargeInfo.BCX_BizNo, out outBillList, tranWrapper.Transaction))
                    {
                        //所要插入的新的出库单
                        List<OutBillInfo> outBillNewList = new List<OutBillInfo>();

                        OutBill outbillObj = new OutBill();
                        foreach (string str in outBillList)
                        {
                            //初始化要被插入的对象（根据原本的出库单生成的对象并转换成负数来插入）
                            OutBillInfo outBill = outbillObj.GetEntityByBillNo(str, true, tranWrapper.Transaction);
                            //转换金额或者数量等
                            outBill.Bill_Amount = outBill.Bill_Amount * new decimal(-1);
                            //重新赋值系统日期
                            outBill.Register_Code = chargeInfo.Operator_Code;
                            // Each original bill is loaded with its items and turned into a
                            // negative copy dated now under the cancelling operator. Its remark
                            // points to the reversal number.
                            outBill.Register_Name = chargeInfo.Operator_Name;
                            outBill.Register_Date = chargeInfo.Operate_Date;
                            outBill.Checker_Code = chargeInfo.Operator_Code;
                            outBill.Checker_Name = chargeInfo.Operator_Name;
                            outBill.Check_Date = chargeInfo.Operate_Date;
                            outBill.Remark = "收银单号：" + chargeInfo.BizNo;
                            outBill.Shop_Code = chargeInfo.Shop_Code;
                            outBill.Shop_Name = chargeInfo.Shop_Name;


                            foreach (BillItemInfo item in outBill.Items)
                            {
                                // Quantity and Amount are negated while Price is kept. Example: 2
                                // × 3.50 becomes −2 at 3.50, with an amount of −7.00.
                                item.Quantity = item.Quantity * new decimal(-1);
                                item.Amount = item.Amount * new decimal(-1);
                            }

                            outBillNewList.Add(outBill);
                        }

                        BillNoHelper billNoHelper = new BillNoHelper();
                        OutBill outBillDAL = new OutBill();
                        foreach (OutBillInfo outBill in outBillNewList)
                        {
                            // Each negative copy gets a new bill number of type "2", and its old
                            // number is overwritten before it is inserted.
                            outBill.Bill_No = billNoHelper.GetNewBillNo(outBill.Shop_Code, "2", systemConfig, tranWrapper.Transaction);
                            //插入对应的数据
                            if (!outBillDAL.ChargeItemOut(outBill, tranWrapper.Transaction, out errorMsg))
                            {
                                // As in Charge, a failed stock-out insert rolls back and returns
                                // false with errorMsg from ChargeItemOut instead of throwing.
                                tranWrapper.Rollback();
                                return false;
                            }
                        }
                    }
                    #endregion


                    #region 计算并记录原料消费记录

                    if (materialCostDataTable != null && materialCostDataTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in materialCostDataTable.Rows)
                        {
                            //主项目代码和名称
                            string m_ItemCode = row["Master_Item_Code"].ToString();
                            string m_ItemName = row["Master_Item_Name"].ToString();
                            //描述类型、类目、名称、代码、计量单位、单价和子项目数量
                            string itemType = row["Item_Type"].ToString();
                            string itemCategory = row["Item_Category"].ToString();
                            string itemCode = row["Item_Code"].ToString();
                            string itemName = row["Item_Name"].ToString();
                            string unit = row["Unit"].ToString();
                            //子项目价格
                            decimal price = Convert.ToDecimal(row["Price"]);
                            //子项目数量
                            decimal subItemQuantity = Convert.ToDecimal(row["Quantity"]);
                            //小计金额
                            decimal amount = Convert.ToDecimal(row["Amount"]);
                            //插入
                            MaterialCostInfo info = new MaterialCostInfo();
                            // Amount comes from the stored column. The in-memory table in Charge
                            // had none, but the saved rows do.
                            info.Shop_Code = chargeInfo.Shop_Code;
                            // The reversed rows point to the reversal's master row and number, and
                            // their quantity and amount are negated.
                            info.Charge_ID = chargeCXID;
                            info.Charge_BizNo = chargeInfo.BizNo;
                            info.Master_Item_Code = m_ItemCode;
                            info.Master_Item_Name = m_ItemName;
                            info.Item_Type = itemType;
                            info.Item_Category = itemCategory;
                            info.Item_Name = itemName;
                            info.Item_Code = itemCode;
                            info.Unit = unit;
                            info.Price = price;
                            // Example: a stored row with a quantity of 0.6 and an amount of 3.00
                            // is written as −0.6 and −3.00 at the same price.
                            info.Quantity = subItemQuantity * -1;
                            info.Amount = amount * -1;
                            info.Cost_Date = chargeInfo.Operate_Date;
                            if (!materialCostDAL.Insert(info, tranWrapper.Transaction))
                            {
                                throw new Exception("记录配料消耗信息失败！");
                            }
                        }
                    }
                    #endregion


                    #region 如果该单据的来自餐桌订单，则做如下操作：（1）从表va_Orders_CheckedOut到表va_Orders（2）锁定收银的餐台（3）关联餐台
                    // The checked-out order goes back into the open orders with the prepared
                    // status and is then removed from the checked-out store. This is the reverse
                    // of the close-out in Charge.
                    if (!string.IsNullOrEmpty(chargeInfo.Order_No))
                    {
                        //1.自动重新启动该订单（删除掉对应的CheckedOut中的订单，添加回原始订单到原始订单表
                        checkoutInfo.OrderInfo.Order_Biz_Status = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Prepared).ToString("d");
                        if (!orderBiz.Add_By_CxSettle(checkoutInfo.OrderInfo, tranWrapper.Transaction))
                        {
                            throw new Exception("插入订单信息到表va_Orders中失败！");
                        }
                        if (!orderBiz.Delete_CheckedOut(checkoutInfo.OrderInfo.Order_No,out errorMsg, tranWrapper.Transaction))
                        {
                            throw new Exception("从表va_Orders_CheckedOut中删除订单失败！");
                        }

                        string orderNo = chargeInfo.Order_No;
                        string tableNo = chargeInfo.Table_No;

                        // Only dine-in orders lock tables again: first the main table, then each
                        // sub-table, all under the same order number. shopCode equals the bill's
                        // shop because of the earlier check.
                        if (chargeInfo.Order_Type == ((int)Enums.Order.OrderType.Dianneixiaofei).ToString("d"))
                        {
                            //2.锁定收银的餐台
                            if (!orderBiz.LockTable(shopCode, tableNo, orderNo, tranWrapper.Transaction))
                            {
                                throw new Exception("锁定主餐台失败！");
                            }
                            if (!string.IsNullOrEmpty(chargeInfo.Sub_Table_Nos))
                            {
                                string[] subTableNos = chargeInfo.Sub_Table_Nos.Split(',');
                                foreach (string s in subTableNos)
                                {
                                    if (!orderBiz.LockTable(shopCode, s, orderNo, tranWrapper.Transaction))
                                    {
                                        throw new Exception("锁定子餐台失败！");
                                    }
                                }

                                //3.开始关联餐台（只需要关联子台和主台，不需要子台之间互相关联）
                                foreach (string s in subTableNos)
                                {
                                    // Each sub-table is linked back to the main table. Sub-tables
                                    // are not linked to each other.
                                    if (!orderBiz.BuildTableRelationShip(shopCode, s, tableNo, tranWrapper.Transaction))
                                    {
                                        throw new Exception("关联餐台失败！");
                                    }
                                }
                            }
                        }
                    }
                    #endregion


                    #region 减少单据项目的人气度（人气度=点菜次数）
                    // Popularity drops by 1 for each food line, mirroring the +1 that Charge
                    // added.
                    ChargeItemDict chargeItemDictDAL = new ChargeItemDict();
                    for (int i = 0; i < chargeInfo.ChargeItems.Count; i++)
                    {
                        //描述类型、代码和名称
                        string itemType = chargeInfo.ChargeItems[i].Item_Type;
                        string itemCode = chargeInfo.ChargeItems[i].Item_Code;
                        string itemName = chargeInfo.ChargeItems[i].Item_Name;
                        if (itemType == ((int)Enums.ChargeItemType.Food).ToString("d"))
                        {
                            if (!chargeItemDictDAL.UpdateOrderCount(itemCode, -1, tranWrapper.Transaction))
                            {
                                throw new Exception("更新“" + itemName + "”人气值失败！");
                            }
                        }
                    }
                    #endregion

                    #endregion

                    // Commits the reversal. Only then does the method return true.
                    tranWrapper.Complete();
                    return true;
                }
                catch (Exception)
                {
                    // Any exception rolls back every write of the reversal and is rethrown for the
                    // outer catch to wrap.
                    tranWrapper.Rollback();
                    throw;
                }
                finally
                {
                    // The wrapper is disposed after a commit, after a rollback, and after the
                    // early return when the stock-out insert fails.
                    tranWrapper.Dispose();
                }
            }
            catch (Exception e1)
            {
                // As in Charge, only the message survives the wrapping, prefixed with CODE_PATH
                // and the method name.
                throw new Exception(CODE_PATH + "ConsumeCharge.CXBill(...):" + e1.Message);
            }
        }
        #endregion
    }
}
