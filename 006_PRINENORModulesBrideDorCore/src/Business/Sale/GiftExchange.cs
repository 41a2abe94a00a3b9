/*
 * Records member gift exchanges paid for with loyalty points, and reverses them. Add checks the
 * member and the point balance and gets bill numbers. Then, in one transaction, it writes the
 * master row and its detail rows, an optional stock-out bill for product gifts, a negative point
 * entry and the sequence update. CXBill loads a stored exchange and inserts a mirror bill with
 * negated points, quantities and amounts. It marks the original cancelled, links the two rows,
 * restores the points and, when the original had a stock bill, issues a matching stock bill. The
 * other methods pass through to the two data-access objects and wrap any exception's message with
 * CODE_PATH.
 */
using System;
using System.Data;
using System.Collections.Generic;

using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Consume;

namespace PRINENOR.Modules.BrideDor.Core.Business.Sale
{
    /// <summary>
    /// 会员兑换
    /// </summary>
    public class GiftExchange
    {
        /// <summary>
        /// Prefix put in front of every rethrown message, so a caller sees which business method
        /// failed, for example "Core.GiftExchange.GiftExchange.Add(...):" followed by the inner
        /// message.
        /// </summary>
        private const string CODE_PATH = "Core.GiftExchange.";
        
        /// <summary>
        /// Data-access object for the exchange master table, created once per instance and shared
        /// by every method. Add and CXBill use it for inserts and status, stock-number and CX_BizNo
        /// updates.
        /// </summary>
        DataAccess.Sale.GiftExchange giftExchangeObj;
        /// <summary>
        /// Data-access object for the exchange detail rows, which are tied to a master row through
        /// MasterID.
        /// </summary>
        DataAccess.Sale.GiftExchangeItem giftExchangeDetailObj;
        public GiftExchange()
        {
            // Both objects are built here, so every public method can use them at once without a
            // separate setup call.
            giftExchangeObj = new BrideDor.Core.DataAccess.Sale.GiftExchange();
            giftExchangeDetailObj = new BrideDor.Core.DataAccess.Sale.GiftExchangeItem();
        }

        /// <summary>
        /// 会员兑换
        /// </summary>
        public bool Add(Model.Sale.GiftExchangeInfo entity, SystemConfig systemConfig,
            out string bizNo, out string errorMsg, params object[] args)
        {
            // The out values start as null, so a caller that gets false because validation failed
            // receives no bill number.
            bizNo = null;
            errorMsg = null; 
            // The per-bill line limit applies only when stock management is on, and it counts gift
            // lines, not quantities. For example, with a limit of 10, eleven lines are rejected
            // here before any database access.
            if (systemConfig.BizConfigInfo.Gift_Apply_StockManage 
                && entity.Gifts.Count > systemConfig.BizConfigInfo.Item_Count_PerBill)
            {
                errorMsg = "每次操作兑换的礼品不能超过" + systemConfig.BizConfigInfo.Item_Count_PerBill.ToString()
                    + "种，请分成多次兑换！";
                return  false;
            }
            // Failures inside this block surface as exceptions, while rule violations return false
            // with errorMsg set, so callers must handle both.
            try
            {
                #region 检查会员积分
                Business.Member member = new Member();
                // The member record is the source of the point balance and status used by the next
                // checks; a null result or an empty MemberID counts as not found.
                Model.MemberBasicInfo memberInfo = member.GetEntity(entity.MemberID);
                if (memberInfo == null
                    || string.IsNullOrEmpty(memberInfo.MemberID))
                {
                    errorMsg = "MemberID为“" + entity.MemberID + "”的会员不存在或已丢失！";
                    return false;
                }

                string status = memberInfo.Status;
                // Status is stored as text, so the enum is turned into its decimal string before
                // the comparison; a frozen member cannot exchange gifts.
                if (status == ((int)MemberStatus.Freezed).ToString("d"))
                {
                    errorMsg = "该会员已经挂失，暂时不能进行礼品兑换！";
                    return false;
                }

                MemberAccountGuard guard = new MemberAccountGuard();
                // The guard gets the stored balance together with its verification code; if it
                // returns false, the exchange stops before any write.
                if (!guard.CheckAccountPoints(entity.MemberID, memberInfo.Account_Points,
                    memberInfo.AccountPoints_Verification_Code, systemConfig))
                {
                    errorMsg = "该会员账户积分异常，暂时不能进行礼品兑换！";
                    return false;
                }

                // Only a cost strictly above the balance is refused. A balance of 300 pays for a
                // 300-point exchange, but a 301-point exchange fails.
                if (entity.Cost_Points > memberInfo.Account_Points)
                {
                    errorMsg = "该会员账户积分不足，暂时不能进行礼品兑换！";
                    return false;
                }
                #endregion

                // The exchange number is drawn with type "09" before the transaction starts; the
                // matching sequence advance runs inside the transaction only after every other
                // write succeeds.
                entity.BizNo = BizTransactionBillNoCreator.GetNewBillNo(entity.Shop_Code, "09",
                    systemConfig);

                //新单据编号
                string newBillNo = new PRINENOR.Modules.BrideDor.Core.Business.Gift.BillNoHelper().GetNewBillNo(
                    entity.Shop_Code, "2", systemConfig);

                // Every write below shares tranWrapper.Transaction, so the master row, the
                // details, the stock bill, the point entry and the sequence update commit
                // together. The stock bill number in newBillNo is fetched beforehand, whether or
                // not a stock bill is written.
                using (TransactionWrapper tranWrapper = new TransactionWrapper())
                {
                    try
                    {
                        tranWrapper.BeginTrans();
                        
                        // Receives the key of the new master row from Insert; it becomes MasterID
                        // for each detail and the target row of UpdateStockBillNo.
                        int maxBillKey = 0;
                        //单据状态
                        entity.Bill_Status = ((int)BillStatus.Normal).ToString("d");
                        //单据类型
                        entity.Bill_Type = ((int)BillType.NormalBill).ToString("d");
                        //红冲/重打单号
                        entity.BCX_BizNo = "";
                        // A new exchange starts as a normal bill with both reversal links empty;
                        // CXBill later fills CX_BizNo on this row when it is reversed.
                        entity.CX_BizNo = "";

                        // A false return is turned into an exception, so the catch below rolls
                        // back and the caller gets a wrapped exception instead of false.
                        if (!giftExchangeObj.Insert(entity, tranWrapper.Transaction, out maxBillKey))
                        {
                            throw new Exception("添加礼品兑换主记录失败！");
                        }

                        // The out number is set only once the master row exists inside the
                        // transaction.
                        bizNo = entity.BizNo;

                        foreach (Model.Sale.GiftExchangeItemInfo giftInfo in entity.Gifts)
                        {
                            // Each detail is tied to the master row just inserted; the detail
                            // insert must come after the master insert for this key to exist.
                            giftInfo.MasterID = maxBillKey;

                            if (!giftExchangeDetailObj.Insert(giftInfo, tranWrapper.Transaction))
                            {
                                throw new Exception("插入明细记录失败！");
                            }
                        }

                        //如果本单位有库存管理，则创建一张出库单
                        if (systemConfig.BizConfigInfo.Gift_Apply_StockManage)
                        {
                            // Builds the stock-out lines from product-type gifts only; other gift
                            // types are recorded in the exchange but do not move stock.
                            List<Model.Gift.BillItemInfo> items = new List<Model.Gift.BillItemInfo>();
                            Model.Gift.BillItemInfo itemInfo = null;

                            decimal totalItemAmount = 0;

                            string item_Name;
                            string item_Code;
                            string unit;
                            decimal price;
                            decimal quantity;
                            decimal amount;
                            for (int i = 0; i < entity.Gifts.Count; i++)
                            {
                                // Only product-type gifts go on the stock-out bill.
                                if (entity.Gifts[i].Item_Type != ((int)ChargeItemType.Product).ToString("d"))
                                {
                                    continue;
                                }
                                item_Name = entity.Gifts[i].Item_Name;
                                item_Code = entity.Gifts[i].Item_Code;
                                unit = entity.Gifts[i].Unit;
                                price = entity.Gifts[i].Price;
                                quantity = entity.Gifts[i].Quantity;
                                amount = entity.Gifts[i].Amount;

                                itemInfo = new Model.Gift.BillItemInfo();
                                itemInfo.Item_Name = item_Name;
                                itemInfo.Item_Code = item_Code;
                                itemInfo.Unit = unit;
                                itemInfo.Price = price;
                                itemInfo.Quantity = quantity;
                                // The line amount is computed here as price times quantity. For
                                // example, price 12.5 and quantity 2 give 25, which is also added
                                // to the bill total.
                                itemInfo.Amount = itemInfo.Price * itemInfo.Quantity;

                                //单品累计总售价
                                totalItemAmount += itemInfo.Amount;

                                items.Add(itemInfo);
                            }

                            // When no gift is a product, no stock bill is written and no stock
                            // bill number is recorded on the exchange, so CXBill later skips its
                            // stock step for it.
                            if (items.Count > 0)
                            {
                                // Builds the stock-out bill for the member as receiver. The
                                // operator is both register and checker and the status is already
                                // Checked, so the bill needs no separate approval.
                                Model.Gift.OutBillInfo gOutBill = new Model.Gift.OutBillInfo();
                                gOutBill.Bill_No = newBillNo;
                                gOutBill.In_Bill_No = "";
                                gOutBill.Storage_Code = "";
                                gOutBill.Storage_Name = "";
                                gOutBill.Out_Class_Code = "01";//兑换出库
                                gOutBill.Out_Class_Name = "兑换出库";
                                gOutBill.Receiver_Code = entity.MemberID;
                                gOutBill.Receiver_Name = entity.Name;
                                gOutBill.Receiver_Type = "2";
                                gOutBill.Register_Code = entity.Operator_Code;
                                gOutBill.Register_Name = entity.Operator_Name;
                                gOutBill.Register_Date = entity.Operate_Date;
                                gOutBill.Checker_Code = entity.Operator_Code;
                                gOutBill.Checker_Name = entity.Operator_Name;
                                gOutBill.Check_Date = entity.Operate_Date;
                                // The bill amount is the sum of the product line amounts computed
                                // above. For example, lines of 25 and 40 give 65.
                                gOutBill.Bill_Amount = totalItemAmount;
                                gOutBill.Print_Count = 0;
                                gOutBill.Last_Print_Date = DateHelper.NULL_DATE;
                                gOutBill.Status = ((int)ChargeItemBillStatus.Checked).ToString("d");
                                // The remark ties the stock bill back to the exchange number for
                                // later lookup.
                                gOutBill.Remark = "兑换单号：" + entity.BizNo;
                                gOutBill.Shop_Code = entity.Shop_Code;
                                gOutBill.Shop_Name = entity.Shop_Name;
                                gOutBill.Items = items;

                                PRINENOR.Modules.BrideDor.Core.Business.Gift.OutBill outBill 
                                    = new PRINENOR.Modules.BrideDor.Core.Business.Gift.OutBill();
                                // The stock-out runs on the same transaction. On failure its
                                // message goes to the caller through errorMsg, the transaction is
                                // rolled back and false is returned instead of an exception.
                                if (!outBill.ChargeItemOut(gOutBill, tranWrapper.Transaction, out errorMsg))
                                {
                                    tranWrapper.Rollback();
                                    return false;
                                }

                                // Records the stock bill number on the master row keyed by
                                // maxBillKey; a false result aborts the whole exchange.
                                if (!giftExchangeObj.UpdateStockBillNo(newBillNo, maxBillKey, tranWrapper.Transaction))
                                {
                                    throw new Exception("记录出库单号失败！");
                                }

                            }
                        }

                        //更新会员兑换时扣减积分
                        string remark = "";
                        // The remark quotes the exchange number so the point entry can be traced
                        // back to this bill.
                        remark = "礼品兑换，兑换单号：" + entity.BizNo;
                        // Points are deducted by posting the cost as a negative entry in the same
                        // transaction. For example, a 500-point exchange posts -500.
                        new MemberPointBook().Add(entity.MemberID,
                            entity.Cost_Points * -1,
                            entity.Operate_Date,
                            entity.Operator_Code,
                            entity.Operator_Name,
                            entity.Shop_Code,
                            entity.Shop_Name,
                            remark,
                            systemConfig,
                            tranWrapper.Transaction);

                        // Advances the "09" sequence used for the exchange number at the top,
                        // after all other writes have succeeded.
                        if (!BizTransactionBillNoCreator.UpdateSequenceNo(entity.Shop_Code, "09",
                            tranWrapper.Transaction))
                        {
                            throw new Exception("更新单据序号失败！");
                        }

                        // Commits the transaction; only after this does the method report success.
                        tranWrapper.Complete();

                        return true;
                    }
                    catch (Exception)
                    {
                        // Any failure inside the transaction is rolled back and rethrown to the
                        // outer catch.
                        tranWrapper.Rollback();

                        throw;
                    }
                    finally
                    {
                        tranWrapper.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // The rethrown exception carries only CODE_PATH, the method name and the inner
                // message, not the inner exception object.
                throw new Exception(CODE_PATH + "GiftExchange.Add(...):" + e.Message);
            }
        }

        #region 红冲

        /// <summary>
        /// 撤单
        /// </summary>
        public bool CXBill(int key, string operatorCode, string operatorName, string shopCode, string reason,
            SystemConfig systemConfig,
            out string cxBillNo, out string errorMsg, params object[] args)
        {
            // As in Add, the out values start as null, so a refusal returns no reversal number.
            cxBillNo = null;
            errorMsg = null;

            try
            {
                // Loads the bill to reverse; a null result or an RID of 0 counts as missing.
                Model.Sale.GiftExchangeInfo giftExchangeInfo = GetEntity(key);
                if (giftExchangeInfo == null || giftExchangeInfo.RID == 0)
                {
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }

                // The shop code must match exactly, so a bill can only be reversed by the shop
                // that issued it.
                if (shopCode != giftExchangeInfo.Shop_Code)
                {
                    errorMsg = "不能跨店撤单！";
                    return false;
                }

                // A bill that is already cancelled, or is itself a reversal, cannot be reversed.
                if (giftExchangeInfo.Bill_Status == ((int)BillStatus.Canceled).ToString("d")
                    || giftExchangeInfo.Bill_Type == ((int)BillType.CXBill).ToString("d"))
                {
                    errorMsg = "该单据已经撤单或本身为撤单，不能再次撤单！";
                    return false;
                }

                // The loaded entity is reused as the reversal record. Its cost is negated, so a
                // 500-point exchange becomes -500 here.
                giftExchangeInfo.Cost_Points = giftExchangeInfo.Cost_Points * -1;
                // The reversal is stored as a normal-status bill of the reversal type, with
                // BCX_BizNo pointing at the original number; the type is what blocks reversing it
                // again.
                giftExchangeInfo.Bill_Status = ((int)BillStatus.Normal).ToString("d");
                giftExchangeInfo.Bill_Type = ((int)BillType.CXBill).ToString("d");
                giftExchangeInfo.BCX_BizNo = giftExchangeInfo.BizNo;
                giftExchangeInfo.CX_BizNo = "";
                // Operator, date and remark now describe the reversal, and the settle flag is
                // reset to not settled, so the reversal counts in the current settlement.
                giftExchangeInfo.Operate_Date = System.DateTime.Now;
                giftExchangeInfo.Operator_Code = operatorCode;
                giftExchangeInfo.Operator_Name = operatorName;
                giftExchangeInfo.Remark = reason;
                giftExchangeInfo.Settle_Account_Flag = ((int)OperatorSettleAccountFlag.NotSettleAccount).ToString("d");

                // The reversal number is the reversal prefix plus the original number without its
                // normal prefix. For example, with a two-character normal prefix, "XS0001" becomes
                // the reversal prefix followed by "0001". If the original is shorter than that
                // prefix, Remove throws and the outer catch wraps the error.
                giftExchangeInfo.BizNo = systemConfig.BizConfigInfo.CXBillNo_Prefix
                    + giftExchangeInfo.BCX_BizNo.Remove(0, systemConfig.BizConfigInfo.NormalBillNo_Prefix.Length);

                // The reversal number is derived from the original and not drawn from a sequence,
                // so this method advances no sequence.
                cxBillNo = giftExchangeInfo.BizNo;

                //填充赠送明细
                System.Collections.Generic.List<BrideDor.Core.Model.Sale.GiftExchangeItemInfo> listGiftItems
                    = GetGifts(key);

                // Each original line is negated: quantity 2 and amount 25 become -2 and -25, while
                // the price stays as it was.
                foreach (Model.Sale.GiftExchangeItemInfo giItemInfo in listGiftItems)
                {
                    giItemInfo.Quantity = giItemInfo.Quantity * -1;
                    giItemInfo.Amount = giItemInfo.Amount * -1;
                }

                giftExchangeInfo.Gifts = listGiftItems;

                // Keeps the original row's key so that, after the new row is inserted,
                // UpdateCXBizNo can still reach the original.
                int masterID = giftExchangeInfo.RID;

                //新单据编号
                string newBillNo = new PRINENOR.Modules.BrideDor.Core.Business.Gift.BillNoHelper().GetNewBillNo(
                    giftExchangeInfo.Shop_Code, "2", systemConfig);

                // As in Add, all reversal writes share one transaction and commit only together.
                using (TransactionWrapper tranWrapper = new TransactionWrapper())
                {
                    try
                    {
                        tranWrapper.BeginTrans();

                        int newMasterID = 0;

                        // Inserts the reversal as a new master row; newMasterID receives its key
                        // for the details and the stock bill number.
                        if (!giftExchangeObj.Insert(giftExchangeInfo, tranWrapper.Transaction, out newMasterID))
                        {
                            throw new Exception("添加礼品兑换主记录失败！");
                        }

                        foreach (Model.Sale.GiftExchangeItemInfo itemInfo in giftExchangeInfo.Gifts)
                        {
                            // Moves each negated line onto the new master row so the original's
                            // details stay unchanged.
                            itemInfo.MasterID = newMasterID;
                            giftExchangeDetailObj.Insert(itemInfo, tranWrapper.Transaction);
                        }

                        //更改原单据状态
                        if (!giftExchangeObj.UpdateBillStatus(key, ((int)BillStatus.Canceled).ToString("d"),
                            tranWrapper.Transaction))
                        {
                            throw new Exception("更新原单据状态失败！");
                        }

                        //更新CX_BizNo
                        if (!giftExchangeObj.UpdateCXBizNo(masterID, giftExchangeInfo.BizNo,
                            tranWrapper.Transaction))
                        {
                            throw new Exception("更新原单据的CX_BizNo失败！");
                        }
                        string Remark = "";
                        Remark = "礼品兑换撤单，兑换单号：" + giftExchangeInfo.BizNo;

                        // The cost is already negative here, so multiplying by -1 posts a positive
                        // entry. A 500-point exchange was posted as -500 and is now restored with
                        // +500.
                        new MemberPointBook().Add(giftExchangeInfo.MemberID,
                            giftExchangeInfo.Cost_Points * -1,
                            giftExchangeInfo.Operate_Date,
                            giftExchangeInfo.Operator_Code,
                            giftExchangeInfo.Operator_Name,
                            giftExchangeInfo.Shop_Code,
                            giftExchangeInfo.Shop_Name,
                            Remark,
                            systemConfig,
                            tranWrapper.Transaction);

                        #region    礼品兑换退货生成出库单
                        // A stock bill is issued only when the original exchange recorded one.
                        if (!string.IsNullOrEmpty(giftExchangeInfo.Stock_Bill_No))
                        {
                            List<Model.Gift.BillItemInfo> items = new List<Model.Gift.BillItemInfo>();
                            Model.Gift.BillItemInfo itemInfo = null;
                            decimal totalItemAmount = 0;
                            string item_Type;
                            string item_Name;
                            string item_Code;
                            string unit;
                            decimal price;
                            decimal quantity;
                            decimal amount;

                            // Builds lines only for product-type gifts, copying the already
                            // negated quantity and amount, so the bill total comes out negative,
                            // for example -2 units at 12.5 giving -25.
                            for (int i = 0; i < giftExchangeInfo.Gifts.Count; i++)
                            {
                                item_Type = giftExchangeInfo.Gifts[i].Item_Type;
                                item_Name = giftExchangeInfo.Gifts[i].Item_Name;
                                item_Code = giftExchangeInfo.Gifts[i].Item_Code;
                                unit = giftExchangeInfo.Gifts[i].Unit;
                                price = giftExchangeInfo.Gifts[i].Price;
                                quantity = giftExchangeInfo.Gifts[i].Quantity;
                                amount = giftExchangeInfo.Gifts[i].Amount;

                                if (item_Type == ((int)ChargeItemType.Product).ToString("d"))
                                {
                                    itemInfo = new Model.Gift.BillItemInfo();
                                    itemInfo.Item_Name = item_Name;
                                    itemInfo.Item_Code = item_Code;
                                    itemInfo.Unit = unit;
                                    itemInfo.Price = price;
                                    itemInfo.Quantity = quantity;
                                    itemInfo.Amount = amount;
                                    //单品累计总售价
                                    totalItemAmount += itemInfo.Amount;
                                    items.Add(itemInfo);
                                }
                            }

                            if (items.Count > 0)
                            {
                                // Same layout as the stock bill in Add, with the negated lines and
                                // a remark that quotes the reversal number.
                                Model.Gift.OutBillInfo gOutBill = new Model.Gift.OutBillInfo();
                                gOutBill.Bill_No = newBillNo;
                                gOutBill.In_Bill_No = "";
                                gOutBill.Storage_Code = "";
                                gOutBill.Storage_Name = "";
                                gOutBill.Out_Class_Code = "01";//兑换出库
                                gOutBill.Out_Class_Name = "兑换出库";
                                gOutBill.Receiver_Code = giftExchangeInfo.MemberID;
                                gOutBill.Receiver_Name = giftExchangeInfo.Name;
                                gOutBill.Receiver_Type = "2";
                                gOutBill.Register_Code = giftExchangeInfo.Operator_Code;
                                gOutBill.Register_Name = giftExchangeInfo.Operator_Name;
                                gOutBill.Register_Date = giftExchangeInfo.Operate_Date;
                                gOutBill.Checker_Code = giftExchangeInfo.Operator_Code;
                                gOutBill.Checker_Name = giftExchangeInfo.Operator_Name;
                                gOutBill.Check_Date = giftExchangeInfo.Operate_Date;
                                gOutBill.Bill_Amount = totalItemAmount;
                                gOutBill.Print_Count = 0;
                                gOutBill.Last_Print_Date = DateHelper.NULL_DATE;
                                gOutBill.Status = ((int)ChargeItemBillStatus.Checked).ToString("d");
                                gOutBill.Remark = "兑换单号：" + giftExchangeInfo.BizNo;
                                gOutBill.Shop_Code = giftExchangeInfo.Shop_Code;
                                gOutBill.Shop_Name = giftExchangeInfo.Shop_Name;
                                gOutBill.Items = items;

                                PRINENOR.Modules.BrideDor.Core.Business.Gift.OutBill outBill = new PRINENOR.Modules.BrideDor.Core.Business.Gift.OutBill();
                                // On failure the stock module's message is returned through
                                // errorMsg, the transaction is rolled back and false is returned.
                                if (!outBill.ChargeItemOut(gOutBill, tranWrapper.Transaction, out errorMsg))
                                {
                                    tranWrapper.Rollback();
                                    return false;
                                }
                                // Records the new stock bill number on the reversal row, not on
                                // the original.
                                if (!giftExchangeObj.UpdateStockBillNo(newBillNo,newMasterID, tranWrapper.Transaction))
                                {
                                    throw new Exception("记录出库单号失败！");
                                }

                            }
                        }
                        #endregion
                        // Commits the reversal row, the status and link updates, the point restore
                        // and any stock bill together.
                        tranWrapper.Complete();

                        return true;
                    }
                    catch (Exception)
                    {
                        // Any exception undoes all reversal writes before it is rethrown and
                        // wrapped below.
                        tranWrapper.Rollback();

                        throw;
                    }
                    finally
                    {
                        tranWrapper.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.CXBill(...):" + e.Message);
            }
        }

        #endregion

        /// <summary>
        /// 礼品兑换删除
        /// </summary>
        /// <param name="rID">主键</param>
        /// <param name="args">参数</param>
        public bool Delete(int rID, out string errorMsg,
            params object[] args)
        {
            // errorMsg is never set by this method, so a false result comes only from the
            // data-access call.
            errorMsg = null;
            try
            {
                // Deletes by key directly, with no check of bill status or reversal links.
                return giftExchangeObj.Delete(rID);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.Delete(...):" + e.Message);
            }
        }


        /// <summary>
        /// 礼品兑换记录更新
        /// </summary>
        /// <param name="entity">礼品兑换记录</param>
        /// <param name="args">其他参数</param>
        /// <returns></returns>
        public bool Update(Model.Sale.GiftExchangeInfo entity, string oldName, out string errorMsg,
            params object[] args)
        {
            errorMsg = null;
            try
            {
                // The name check runs only when Shop_Name differs from oldName, so saving a record
                // with its name unchanged skips the duplicate lookup.
                if (entity.Shop_Name != oldName)
                {
                    if (ExistsByName(entity.Shop_Name))
                    {
                        errorMsg = "系统中已经存在名称为[" + entity.Shop_Name + "]的礼品兑换！";

                        return false;
                    }
                }

                // When no duplicate is found, the whole entity is handed to the data-access
                // update, and its result is returned as is.
                return giftExchangeObj.Update(entity);
                
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.Update(...):" + e.Message);
            }
        }

        /// <summary>
        /// 礼品兑换记录是否存在？
        /// </summary>
        /// <param name="rID">主键</param>
        /// <returns>true/false</returns>
        public bool ExistsByID(int rID)
        {
            try
            {
                // Straight existence check by key; errors are wrapped with the method name.
                return giftExchangeObj.ExistsByID(rID);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.ExistsByID(...):" + e.Message);
            }
        }


        /// <summary>
        /// 门店名称是否存在？
        /// </summary>
        /// <param name="shop_Name">门店名称</param>
        /// <returns>true/false</returns>
        public bool ExistsByName(string shop_Name)
        {
            try
            {
                // Existence check by Shop_Name, used by Update to refuse a duplicate name.
                return giftExchangeObj.ExistsByName(shop_Name);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.ExistsByName(...):" + e.Message);
            }
        }

        /// <summary>
        /// 根据主键获取一个礼品兑换记录
        /// </summary>
        /// <param name="rID">主键</param>
        /// <returns>一个礼品兑换记录</returns>
        public Model.Sale.GiftExchangeInfo GetEntity(int rID)
        {
            try
            {
                // Returns whatever the data-access layer yields; CXBill treats null or RID 0 as
                // not found.
                return giftExchangeObj.GetEntity(rID);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.GetEntity(...):" + e.Message);
            }
        }


        /// <summary>
        /// 根据兑换单号获取一个礼品兑换记录
        /// </summary>
        /// <param name="bizNo">兑换单号</param>
        /// <returns>一个礼品兑换记录</returns>
        public Model.Sale.GiftExchangeInfo GetEntityByBizNo(string bizNo)
        {
            try
            {
                // Lookup by exchange number, for example the number returned from Add or CXBill.
                return giftExchangeObj.GetEntityByBizNo(bizNo);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchangeMaster.GetEntityByBizNo(...):" + e.Message);
            }
        }



        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns>符合条件的DataTable</returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // The filter and order strings are passed to the data-access layer unchanged.
                return giftExchangeObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.GetDataList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="currPage">当前页</param>
        /// <param name="pageSize">页尺寸</param>
        /// <param name="sqlFilter">查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns>符合条件的DataTable</returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Paged form of the list query; page number and size go to the data-access layer
                // unchanged.
                return giftExchangeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.GetDataList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取记录条数
        /// </summary>
        /// <param name="sqlFilter">查询条件</param>
        /// <returns>符合条件的记录条数</returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Counts the rows that match the same filter, for use with the paged query.
                return giftExchangeObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.GetDataListCnt(...):" + e.Message);
            }
        }

        /// <summary>
        /// 根据查询条件和排序字段获取礼品兑换记录业务实体
        /// </summary>
        /// <param name="sqlCondition">查询条件</param>
        /// <param name="orderBy">排序条件</param>   
        public List<Model.Sale.GiftExchangeInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Same query as GetDataList, turned into entities through
                // ConvertDataTableToEntityList.
                DataTable dt = giftExchangeObj.GetDataList(sqlCondition, orderBy);
                List<Model.Sale.GiftExchangeInfo> listItems
                    = ConvertDataTableToEntityList(dt);
                return listItems;
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.GetList(...):" + e.Message);
            }
        }


        /// <summary>
        /// 根据查询条件和排序字段获取礼品兑换记录业务实体
        /// </summary>
        /// <param name="currPage">当前页</param>
        /// <param name="pageSize">页尺寸</param>
        /// <param name="sqlFilter">查询条件</param>
        /// <param name="orderBy">排序条件</param>   
        public List<Model.Sale.GiftExchangeInfo> GetList(int currPage, int pageSize,
            string sqlFilter, string orderBy)
        {
            try
            {
                // Paged query turned into entities; an empty page gives an empty list.
                DataTable dt = giftExchangeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<Model.Sale.GiftExchangeInfo> listItems
                    = ConvertDataTableToEntityList(dt);
                return listItems;
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.GetList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 从DataTable中获取业务实体集
        /// </summary>
        /// <param name="dtb">数据表</param>
        /// <returns>业务实体集</returns>
        private List<Model.Sale.GiftExchangeInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            // Turns each row into an entity. A DBNull column leaves the property at its default,
            // and an empty table gives an empty list. Every column read here must exist in the
            // table, or the DataRow indexer throws. Detail lines are not loaded, so callers
            // needing them use GetGifts.
            List<Model.Sale.GiftExchangeInfo> listItems = new List<Model.Sale.GiftExchangeInfo>();
            Model.Sale.GiftExchangeInfo itemInfo = null;

            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                itemInfo = new Model.Sale.GiftExchangeInfo();

                DataRow row = dtb.Rows[i];
                if (row["RID"] != DBNull.Value)
                {
                    itemInfo.RID = Convert.ToInt32(row["RID"]);
                }

                if (row["Shop_Code"] != DBNull.Value)
                {
                    itemInfo.Shop_Code = row["Shop_Code"].ToString();
                }

                if (row["Shop_Name"] != DBNull.Value)
                {
                    itemInfo.Shop_Name = row["Shop_Name"].ToString();
                }

                if (row["CardNo"] != DBNull.Value)
                {
                    itemInfo.CardNo = row["CardNo"].ToString();
                }

                if (row["MemberID"] != DBNull.Value)
                {
                    itemInfo.MemberID = row["MemberID"].ToString();
                }
                if (row["Name"] != DBNull.Value)
                {
                    itemInfo.Name = row["Name"].ToString();
                }
                if (row["MobileNo"] != DBNull.Value)
                {
                    itemInfo.MobileNo = row["MobileNo"].ToString();
                }

                if (row["BizNo"] != DBNull.Value)
                {
                    itemInfo.BizNo = row["BizNo"].ToString();
                }

                if (row["Cost_Points"] != DBNull.Value)
                {
                    // Points are read as a 32-bit integer, matching how Add and CXBill treat
                    // Cost_Points.
                    itemInfo.Cost_Points = Convert.ToInt32(row["Cost_Points"]);
                }

                if (row["Bill_Status"] != DBNull.Value)
                {
                    itemInfo.Bill_Status = row["Bill_Status"].ToString();
                }

                if (row["Bill_Type"] != DBNull.Value)
                {
                    itemInfo.Bill_Type = row["Bill_Type"].ToString();
                }

                if (row["BCX_BizNo"] != DBNull.Value)
                {
                    itemInfo.BCX_BizNo = row["BCX_BizNo"].ToString();
                }

                if (row["CX_BizNo"] != DBNull.Value)
                {
                    itemInfo.CX_BizNo = row["CX_BizNo"].ToString();
                }

                if (row["Operate_Date"] != DBNull.Value)
                {
                    // A null date column leaves Operate_Date at its default value.
                    itemInfo.Operate_Date = Convert.ToDateTime(row["Operate_Date"]);
                }

                if (row["Operator_Code"] != DBNull.Value)
                {
                    itemInfo.Operator_Code = row["Operator_Code"].ToString();
                }

                if (row["Operator_Name"] != DBNull.Value)
                {
                    itemInfo.Operator_Name = row["Operator_Name"].ToString();
                }

                if (row["Settle_Account_Flag"] != DBNull.Value)
                {
                    itemInfo.Settle_Account_Flag = row["Settle_Account_Flag"].ToString();
                }
                listItems.Add(itemInfo);
            }

            return listItems;
        }




        #region GiftExchangeDetail

        /// <summary>
        /// 根据礼品兑换获取一组礼品兑换明细信息列表
        /// </summary>
        /// <param name="key">礼品兑换</param>
        /// <returns>礼品兑换明细信息列表</returns>
        public List<Model.Sale.GiftExchangeItemInfo> GetGifts(int key)
        {
            try
            {
                // Reads the detail rows of one master row, ordered by detail RID ascending. CXBill
                // relies on this to rebuild the original lines.
                DataTable dt = giftExchangeDetailObj.GetDataList("MasterID=" + key.ToString(),
                    "d.RID ASC");

                List<Model.Sale.GiftExchangeItemInfo> listItems = new List<Model.Sale.GiftExchangeItemInfo>();
                Model.Sale.GiftExchangeItemInfo itemInfo = null;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each row becomes a new item; a DBNull column leaves that field at its
                    // default, so a null Quantity reads as 0.
                    itemInfo = new Model.Sale.GiftExchangeItemInfo();

                    DataRow row = dt.Rows[i];

                    if (row["RID"] != DBNull.Value)
                    {
                        itemInfo.RID = Convert.ToInt32(row["RID"]);
                    }

                    if (row["MasterID"] != DBNull.Value)
                    {
                        itemInfo.MasterID = Convert.ToInt32(row["MasterID"]);
                    }
                    if (row["Item_Type"] != DBNull.Value)
                    {
                        itemInfo.Item_Type = row["Item_Type"].ToString();
                    }
                    if (row["Item_Code"] != DBNull.Value)
                    {
                        itemInfo.Item_Code = row["Item_Code"].ToString();
                    }

                    if (row["Item_Name"] != DBNull.Value)
                    {
                        itemInfo.Item_Name = row["Item_Name"].ToString();
                    }
                    if (row["Unit"] != DBNull.Value)
                    {
                        itemInfo.Unit = row["Unit"].ToString();
                    }
                    if (row["Price"] != DBNull.Value)
                    {
                        itemInfo.Price = Convert.ToDecimal(row["Price"]);
                    }
                    if (row["Quantity"] != DBNull.Value)
                    {
                        // Quantity and Amount are read as decimal; CXBill negates them after
                        // loading.
                        itemInfo.Quantity = Convert.ToDecimal(row["Quantity"]);
                    }

                    if (row["Amount"] != DBNull.Value)
                    {
                        itemInfo.Amount = Convert.ToDecimal(row["Amount"]);
                    }
                    listItems.Add(itemInfo);
                }

                // An empty list is returned when the master row has no details.
                return listItems;
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "ChargekMaster.GetChargeItems(...):" + e.Message);
            }
        }



        /// <summary>
        /// 根据主记录ID获取礼品兑换明细列表
        /// </summary>
        /// <param name="masterID">主记录ID</param>
        /// <returns>礼品兑换明细列表</returns>
        public DataTable GetGiftDataList(int masterID, string sqlFilter, string orderBy)
        {
            try
            {
                // Restricts the filter to one master row. With an empty filter the result is
                // "MasterID=12"; a filter "Price>0" becomes "Price>0 AND MasterID=12".
                if (string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "MasterID=" + masterID.ToString();
                }
                else
                {
                    sqlFilter = sqlFilter + " AND MasterID=" + masterID.ToString();
                }

                // The combined filter and the order string go straight to the detail data-access
                // query.
                return giftExchangeDetailObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchange.GetGiftDataList(...):" + e.Message);
            }
        }


        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns>符合条件的DataTable</returns>
        public DataTable GetDataListForExchange(string sqlFilter, string orderBy)
        {
            try
            {
                // Passes the filter and order straight to the data-access layer's exchange query.
                return giftExchangeObj.GetDataListForExchange(sqlFilter, orderBy);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchangeMaster.GetDataListForExchange(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns>符合条件的DataTable</returns>
        public DataTable GetExchangeDetailDataList(int masterID, string sqlFilter, string orderBy)
        {
            try
            {
                // Restricts the filter to one master row. An empty filter gives "MasterID=12",
                // while "Price>0" becomes "Price>0 AND MasterID='12'" with the key in quotes.
                if (string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "MasterID=" + masterID.ToString();
                }
                else
                {
                    sqlFilter = sqlFilter + " AND MasterID='" + masterID.ToString() + "'";
                }

                return giftExchangeDetailObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftDonate.GetExchangeDetailDataList(...):" + e.Message);
            }
        }


        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="currPage">当前页</param>
        /// <param name="pageSize">页尺寸</param>
        /// <param name="sqlFilter">查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns>符合条件的DataTable</returns>
        public DataTable GetExchangeDetailDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Paged detail query that adds no master restriction; any such condition must
                // already be in sqlFilter.
                return giftExchangeDetailObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchangeMaster.GetExchangeDetailDataList(...):" + e.Message);
            }
        }

        /// <summary>
        /// 获取记录条数
        /// </summary>
        /// <param name="sqlFilter">查询条件</param>
        /// <returns>符合条件的记录条数</returns>
        public int GetExchangeDetailDataListCnt(string sqlFilter)
        {
            try
            {
                // Counts the detail rows that match the filter, for use with the paged detail
                // query.
                return giftExchangeDetailObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception e)
            {
                throw new Exception(CODE_PATH + "GiftExchangeMaster.GetExchangeDetailDataListCnt(...):" + e.Message);
            }
        }

        #endregion
    }
}
