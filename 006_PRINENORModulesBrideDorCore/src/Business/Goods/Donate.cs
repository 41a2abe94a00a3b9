/*
 * Business layer for gift ("donate") bills that give goods or service items to a customer, built
 * on the Goods data-access classes. Add saves a new bill in one transaction: the master row, its
 * items, an optional stock out bill for product items, the member charge-item balances and, last,
 * the business bill sequence. CXBill reverses an existing bill in one transaction. It inserts a
 * reversal row with negated item quantities, marks the original Canceled, and undoes the stock and
 * member balances. The other methods pass calls through to the data-access objects and rethrow
 * failures as a new Exception prefixed with CODE_PATH and a method label.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using PRINENOR.Utils;

using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.DataAccess;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Goods;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.Gift;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;
using CustomerType = PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge.CustomerType;

namespace PRINENOR.Modules.BrideDor.Core.Business.Goods
{
    /// <summary>
    /// Add and CXBill each open their own TransactionWrapper, so separate calls on one instance
    /// never share a transaction; the only state kept between calls is the two data-access objects.
    /// </summary>
    public class Donate
    {
        /// <summary>
        /// Master-row data access, used for inserts, status and number updates, stock bill linking
        /// and every master query.
        /// </summary>
        private DataAccess.Goods.Donate donateObj;
        /// <summary>
        /// Item-row data access; item rows are tied to their master only through MasterID.
        /// </summary>
        private DataAccess.Goods.DonateItem donateItemObj;

        /// <summary>
        /// Start of every wrapped exception message; for example, a failure in Delete surfaces as
        /// "Core.Donate.Donate.Delete(...):" followed by the inner message.
        /// </summary>
        private const string CODE_PATH = "Core.Donate.";

        #region 构造函数

        /// <summary>
        /// Both data-access objects are created once here and reused by every method of this
        /// instance.
        /// </summary>
        public Donate()
        {
            donateObj = new DataAccess.Goods.Donate();
            donateItemObj = new DataAccess.Goods.DonateItem();
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 赠送商品/服务
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="systemConfig"></param>
        /// <param name="bizNo">完整的单据号</param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Add(DonateInfo entity, SystemConfig systemConfig, out string bizNo, out string errorMsg, params object[] args)
        {
            // Both out values are cleared first so every early return leaves them defined; bizNo
            // is filled only after the master row has been inserted.
            bizNo = null;
            errorMsg = null;

            #region 前期数据检查

            // The product-count limit applies only when stock management is on, and service items
            // are not counted. Example: with Item_Count_PerBill at 5, a bill with 6 products is
            // rejected before any database work, however many services it has.
            if (systemConfig.BizConfigInfo.ChargeItem_Apply_StockManage)
            {
                int productItemCount = 0;
                for (int i = 0; i < entity.DonateItems.Count; i++)
                {
                    // Item_Type is a string, so it is compared with the integer text of the enum
                    // value.
                    if (entity.DonateItems[i].Item_Type == ((int)ChargeItemType.Product).ToString())//是商品
                    {
                        productItemCount++;
                    }
                }

                //检查能否操作（能否按拆零销售进行出库控制）
                if (productItemCount > systemConfig.BizConfigInfo.Item_Count_PerBill)
                {
                    errorMsg = "每次操作赠送的商品（不含服务项目）不能超过" + systemConfig.BizConfigInfo.Item_Count_PerBill.ToString() + "种，请分成多次赠送！";
                    return false;
                }
            }

            #endregion

            try
            {
                // Both numbers are obtained before the transaction starts. The "04" business
                // sequence is advanced only by UpdateSequenceNo near the end, inside the
                // transaction. The out bill number is requested even when stock management is off
                // or the bill has no products.
                entity.BizNo = BizTransactionBillNoCreator.GetNewBillNo(entity.Shop_Code, "04", systemConfig);
                string outBillNo = new BillNoHelper().GetNewBillNo(entity.Shop_Code, "2", systemConfig);

                using (TransactionWrapper transactionWrapper = new TransactionWrapper())
                {
                    try
                    {
                        // Every insert and update below passes transactionWrapper.Transaction, so
                        // the writes are grouped until Complete is reached at the end.
                        transactionWrapper.BeginTrans();

                        #region 插入主记录

                        int insertedRID = 0;
                        // A false result and a zero RID are both treated as failure; either one
                        // throws, and the inner catch then rolls back.
                        if (!donateObj.Insert(entity, transactionWrapper.Transaction, out insertedRID))
                        {
                            throw new Exception("插入主记录失败！");
                        }
                        if (insertedRID == 0)
                        {
                            throw new Exception("插入主记录失败！");
                        }

                        //返回“业务单号”参数（业务单号由存储过程产生，可在“插入主记录”后返回，因此，可认为插入过程数据库方无异常）
                        bizNo = entity.BizNo;

                        #region 更新所有明细记录的MasterID字段

                        // Each item receives the new master RID just before its insert, so all
                        // item rows point at this bill.
                        for (int i = 0; i < entity.DonateItems.Count; i++)
                        {
                            entity.DonateItems[i].MasterID = insertedRID;
                            donateItemObj.Insert(entity.DonateItems[i], transactionWrapper.Transaction);
                        }

                        #endregion

                        #endregion

                        //处理库存
                        #region 出库处理

                        if (systemConfig.BizConfigInfo.ChargeItem_Apply_StockManage)
                        {
                            // Builds the stock out bill from the product items only; service items
                            // never touch stock.
                            List<BillItemInfo> outBillItems = new List<BillItemInfo>();
                            BillItemInfo billItem = null;
                            decimal totalBillAmount = 0.0M;

                            #region 构造明细实体数据层

                            for (int i = 0; i < entity.DonateItems.Count; i++)
                            {
                                string itemType = entity.DonateItems[i].Item_Type;
                                string itemName = entity.DonateItems[i].Item_Name;
                                string itemCode = entity.DonateItems[i].Item_Code;
                                string unit = entity.DonateItems[i].Unit;
                                decimal price = entity.DonateItems[i].Price;
                                decimal quantity = entity.DonateItems[i].Quantity;
                                decimal amount = entity.DonateItems[i].Amount;

                                if (itemType == ((int)ChargeItemType.Product).ToString())//是商品
                                {
                                    billItem = new BillItemInfo();
                                    billItem.Item_Name = itemName;
                                    billItem.Item_Code = itemCode;
                                    billItem.Unit = unit;
                                    billItem.Price = price;
                                    billItem.Quantity = quantity;
                                    // The out bill amount is recalculated as Price × Quantity
                                    // rather than copied from the item's Amount. For example,
                                    // price 12.50 and quantity 4 give 50.00, which is added to
                                    // totalBillAmount.
                                    billItem.Amount = billItem.Price * billItem.Quantity;
                                    totalBillAmount += billItem.Amount;

                                    outBillItems.Add(billItem);
                                }
                            }

                            #endregion

                            // When the bill has only service items, no out bill is written and
                            // UpdateStockBillNo is not called; CXBill later uses an empty
                            // Stock_Bill_No to skip the stock reversal.
                            if (outBillItems.Count > 0)
                            {
                                OutBillInfo outBill = new OutBillInfo();
                                outBill.Bill_No = outBillNo;
                                outBill.In_Bill_No = "";
                                outBill.Storage_Code = "";
                                outBill.Storage_Name = "";
                                // Gift stock-outs use class "05" with receiver type "2". The
                                // operator is recorded as both registrant and checker, and the
                                // bill is created already in Checked status.
                                outBill.Out_Class_Code = "05";
                                outBill.Out_Class_Name = "赠送出库";
                                outBill.Receiver_Code = entity.MemberID;
                                outBill.Receiver_Name = entity.Name;
                                outBill.Receiver_Type = "2";
                                outBill.Register_Code = entity.Operator_Code;
                                outBill.Register_Name = entity.Operator_Name;
                                outBill.Register_Date = entity.Operate_Date;
                                outBill.Checker_Code = entity.Operator_Code;
                                outBill.Checker_Name = entity.Operator_Name;
                                outBill.Check_Date = entity.Operate_Date;
                                outBill.Bill_Amount = totalBillAmount;
                                outBill.Print_Count = 0;
                                outBill.Last_Print_Date = DateHelper.NULL_DATE;
                                outBill.Status = ((int)ChargeItemBillStatus.Checked).ToString();
                                outBill.Remark = "赠送单号：" + entity.BizNo;
                                outBill.Shop_Code = entity.Shop_Code;
                                outBill.Shop_Name = entity.Shop_Name;
                                outBill.Items = outBillItems;

                                OutBill outBillObj = new OutBill();
                                // On failure, errorMsg comes from ChargeItemOut; the transaction
                                // is rolled back and false is returned instead of throwing.
                                if (!outBillObj.ChargeItemOut(outBill, transactionWrapper.Transaction, out errorMsg))
                                {
                                    transactionWrapper.Rollback();
                                    return false;
                                }

                                // Stores the out bill number on the master row just inserted,
                                // linking the gift to its stock movement.
                                if (!donateObj.UpdateStockBillNo(outBillNo, insertedRID, transactionWrapper.Transaction))
                                {
                                    throw new Exception("记录出库单号失败！");
                                }
                            }
                        }

                        #endregion

                        #region 会员收费项目余额更新

                        // Only member customers keep per-item gift balances and a cumulative
                        // received amount.
                        if (entity.Customer_Type == ((int)CustomerType.Member).ToString())
                        {
                            decimal totalDonateAmount = 0.0M;
                            MemberChargeItem memberChargeItemObj = new MemberChargeItem();
                            MemberChargeItemInfo memberChargeItem = null;

                            foreach (DonateItemInfo item in entity.DonateItems)
                            {
                                totalDonateAmount += item.Amount;

                                // A false result from UpdateDonateQuantity is handled by adding a
                                // new charge-item row for this member and item code, with the
                                // gifted quantity and zero consumed.
                                if (!memberChargeItemObj.UpdateDonateQuantity(entity.MemberID, item.Item_Code, item.Quantity, transactionWrapper.Transaction))
                                {
                                    memberChargeItem = new MemberChargeItemInfo();
                                    memberChargeItem.MemberID = entity.MemberID;
                                    memberChargeItem.Item_Type = item.Item_Type;
                                    memberChargeItem.Item_Code = item.Item_Code;
                                    memberChargeItem.Item_Name = item.Item_Name;
                                    memberChargeItem.Unit = item.Unit;
                                    memberChargeItem.Quantity = item.Quantity;
                                    memberChargeItem.Consumed_Quantity = 0.0M;
                                    // If Add fails, its errorMsg is returned with false.
                                    if (!memberChargeItemObj.Add(memberChargeItem, transactionWrapper.Transaction, out errorMsg))
                                    {
                                        return false;
                                    }
                                }
                            }

                            // The total sums the Amount of every item, products and services
                            // alike. For example, items of 30 and 20 add 50 to the member's
                            // cumulative received amount.
                            if (!new Member().UpdateTotalBeDonatedAmount(entity.MemberID, totalDonateAmount, transactionWrapper.Transaction))
                            {
                                throw new Exception("更新会员累计受赠金额失败！");
                            }
                        }

                        #endregion

                        #region 更新单据序号值

                        // The bill sequence is advanced as the last write before Complete, in the
                        // same transaction as the inserts.
                        if (!BizTransactionBillNoCreator.UpdateSequenceNo(entity.Shop_Code, "04", transactionWrapper.Transaction))
                        {
                            throw new Exception("更新单据序号失败！");
                        }

                        #endregion

                        transactionWrapper.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        // Any exception rolls back all writes, then reaches the outer catch, which
                        // rewraps it with the method label.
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
                // Failures in bill-number generation or in the transaction arrive here and are
                // rethrown with CODE_PATH and the method label prepended.
                throw new Exception(CODE_PATH + "Donate.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 撤销赠送（作废）
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="systemConfig"></param>
        /// <param name="bizNo">完整的单据号</param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool DonateCX(DonateInfo entity, SystemConfig systemConfig, out string bizNo, out string errorMsg, params object[] args)
        {
            // This entry point always throws; reversals are done through CXBill.
            throw new Exception("该方法已作废！");
        }

        /// <summary>
        /// 撤单单据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="operatorCode"></param>
        /// <param name="operatorName"></param>
        /// <param name="shopCode"></param>
        /// <param name="reason"></param>
        /// <param name="systemConfig"></param>
        /// <param name="cxBillNo"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool CXBill(int key,
            string operatorCode,
            string operatorName,
            string shopCode,
            string reason,
            SystemConfig systemConfig,
            out string cxBillNo,
            out string errorMsg,
            params object[] args)
        {
            // Both out values are cleared so every validation failure returns with them defined.
            cxBillNo = null;
            errorMsg = null;

            try
            {
                // The original bill is loaded by key; a missing record is caught by the check
                // below.
                DonateInfo masterBill = GetEntity(key);

                #region 前期数据检查

                // A zero RID is treated the same as no record.
                if (masterBill == null || masterBill.RID == 0)
                {
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }

                // A bill already marked Canceled cannot be reversed a second time, and neither can
                // the reversal row itself, which is saved with Normal status but the reversal type.
                if (masterBill.Bill_Status == ((int)BillStatus.Canceled).ToString() || masterBill.Bill_Type == ((int)BillType.CXBill).ToString())
                {
                    errorMsg = "该单已经撤销过，不能再次撤销！";
                    return false;
                }

                //跨店数据操作
                if (shopCode != masterBill.Shop_Code)
                {
                    errorMsg = "不能跨店撤单！";
                    return false;
                }

                // The same MemberChargeItem object serves the consumption check here and the
                // balance updates inside the transaction.
                MemberChargeItem memberChargeItemObj = new MemberChargeItem();
                DataTable dtbMemberChargeItems = null;
                if (masterBill.Customer_Type == ((int)CustomerType.Member).ToString())
                {
                    // Loads only this member's service-item rows with a positive quantity. Single
                    // quotes in MemberID are doubled for the SQL literal, and a null MemberID
                    // becomes an empty string.
                    dtbMemberChargeItems = memberChargeItemObj.GetDataList("MemberID='" + (masterBill.MemberID ?? "").Replace("'", "''") + "' " +
                        "AND Item_Type='" + ((int)ChargeItemType.ServiceItem).ToString() + "' " +
                        "AND Quantity>0", "RID ASC");
                }

                List<DonateItemInfo> donateItems = new List<DonateItemInfo>();
                List<string> consumedServiceItemNameList = new List<string>();

                // Reads the original item rows in RID order; they become the items of the
                // reversal.
                DataTable dtbItems = donateItemObj.GetDataList("MasterID=" + masterBill.RID.ToString(), "i.RID ASC");
                foreach (DataRow rowItem in dtbItems.Rows)
                {
                    #region 构造明细实体数据层

                    string itemType = rowItem["Item_Type"].ToString();
                    string itemCode = rowItem["Item_Code"].ToString();
                    string itemName = rowItem["Item_Name"].ToString();
                    //反计量单位
                    decimal quantity = Convert.ToDecimal(rowItem["Quantity"]);

                    // Each stored item is copied into a new entity; its quantity and amount are
                    // negated later, inside the transaction.
                    DonateItemInfo itemEntity = new DonateItemInfo();
                    itemEntity.MasterID = Convert.ToInt32(rowItem["MasterID"]);
                    itemEntity.Item_Type = rowItem["Item_Type"].ToString();
                    itemEntity.Item_Code = rowItem["Item_Code"].ToString();
                    itemEntity.Item_Name = rowItem["Item_Name"].ToString();
                    itemEntity.Unit = rowItem["Unit"].ToString();
                    itemEntity.Price = Convert.ToDecimal(rowItem["Price"]);
                    itemEntity.Quantity = Convert.ToDecimal(rowItem["Quantity"]);//撤单数量跟原单保持一致
                    itemEntity.Amount = Convert.ToDecimal(rowItem["Amount"]);
                    donateItems.Add(itemEntity);


                    // The consumption check applies only to service items of member bills.
                    if (masterBill.Customer_Type == ((int)CustomerType.Member).ToString())
                    {
                        if (itemType == ((int)ChargeItemType.ServiceItem).ToString())//是服务项目
                        {
                            // used becomes true when any member row with the same code has
                            // Consumed_Quantity of zero. Otherwise the item name is collected and
                            // blocks the reversal. Example: code X whose only row shows 2
                            // consumed, or with no row of positive quantity, is listed.
                            bool used = false;
                            foreach (DataRow rowMCI in dtbMemberChargeItems.Rows)
                            {
                                string code = rowMCI["Item_Code"].ToString();
                                decimal totalQty = Convert.ToDecimal(rowMCI["Quantity"]);
                                decimal consumedQty = Convert.ToDecimal(rowMCI["Consumed_Quantity"]);
                                if (itemCode == code)
                                {
                                    if (consumedQty == 0.0M)//未消费
                                    {
                                        used = true;
                                        break;
                                    }
                                }
                            }

                            if (!used)
                            {
                                consumedServiceItemNameList.Add(itemName);
                            }
                        }
                    }

                    #endregion
                }

                //检查服务项目消费情况
                if (masterBill.Customer_Type == ((int)CustomerType.Member).ToString() && consumedServiceItemNameList.Count > 0)
                {
                    // All blocking service names are reported together, comma-separated.
                    string names = string.Join(",", consumedServiceItemNameList.ToArray());
                    errorMsg = "赠送给会员的服务项目（" + names + "）已经消费，无法撤单！";
                    return false;
                }

                #endregion

                #region 更新状态

                // The loaded original entity is reused as the reversal record: its items are
                // replaced, and it is stamped with the current time and operator, with the reason
                // in Remark.
                masterBill.DonateItems = donateItems; //最新的所有赠送项目（包括商品、服务项目）

                // Normal status together with the CXBill type marks this row as a reversal, and
                // the earlier check refuses to reverse such a row.
                masterBill.Bill_Status = ((int)BillStatus.Normal).ToString();
                masterBill.Bill_Type = ((int)BillType.CXBill).ToString();
                masterBill.Operate_Date = DateTime.Now;
                masterBill.Operator_Code = operatorCode;
                masterBill.Operator_Name = operatorName;
                masterBill.Remark = reason;

                //便于本系统查询和对账：将“赠送”单的状态变为“撤单”，将 CXBills 表中记录的 BCX_BizNo 字段设置成原单业务号
                masterBill.BCX_BizNo = masterBill.BizNo;

                //更新撤单记录的单据号
                masterBill.BizNo = systemConfig.BizConfigInfo.CXBillNo_Prefix +
                    masterBill.BCX_BizNo.Remove(0,
                    systemConfig.BizConfigInfo.NormalBillNo_Prefix.Length);

                // The reversal number replaces the normal prefix with the reversal prefix. With
                // illustrative prefixes "N" and "C", "N0123" becomes "C0123". Remove throws if the
                // stored number is shorter than the normal prefix, and the outer catch wraps that
                // exception.
                cxBillNo = masterBill.BizNo;


                // Requested before the transaction; it is used only if a stock reversal is
                // written.
                string outBillNo = new BillNoHelper().GetNewBillNo(masterBill.Shop_Code, "2", systemConfig);

                #endregion


                #region //执行插入数据库 ---> 插入“赠送”单的撤单：Insert

                using (TransactionWrapper transactionWrapper = new TransactionWrapper())
                {
                    try
                    {
                        transactionWrapper.BeginTrans();

                        #region 插入主记录

                        int insertedRID = 0;
                        // The reversal is inserted as a new master row with its own RID; the
                        // original row is kept and only updated below.
                        if (!donateObj.Insert(masterBill, transactionWrapper.Transaction, out insertedRID))
                        {
                            throw new Exception("插入主记录失败！");
                        }
                        if (insertedRID == 0)
                        {
                            throw new Exception("插入主记录失败！");
                        }

                        //【新增 针对原单更新的】
                        if (!donateObj.UpdateBillStatus(key,
                            ((int)BillStatus.Canceled).ToString(),
                            transactionWrapper.Transaction))
                        {
                            throw new Exception("更新原单据状态失败！");
                        }

                        // After the original is marked Canceled, its CX_BizNo is set to the
                        // reversal number. The reversal's BCX_BizNo points back to the original,
                        // so the pair is linked both ways.
                        if (!donateObj.UpdateCXBizNo(key,
                           masterBill.BizNo,
                           transactionWrapper.Transaction))
                        {
                            throw new Exception("更新原单据的CX_BizNo字段失败！");
                        }

                        #region 更新所有明细记录的MasterID字段

                        // Negation happens in place on masterBill.DonateItems, so the stock and
                        // member steps below see negative values. Example: quantity 3 and amount
                        // 45 are stored and processed as -3 and -45.
                        foreach (DonateItemInfo item in masterBill.DonateItems)
                        {
                            item.Quantity = item.Quantity * (-1);

                            item.Amount = item.Amount * (-1);
                            item.MasterID = insertedRID;

                            //插入撤单操作的【明细记录】
                            donateItemObj.Insert(item, transactionWrapper.Transaction);
                        }

                        #endregion

                        #endregion

                        //处理库存
                        #region "赠送出库"单

                        if (!string.IsNullOrEmpty(masterBill.Stock_Bill_No))
                        {
                            // Stock is reversed only when the original recorded an out bill
                            // number, whatever the current stock-management setting is.
                            List<BillItemInfo> outBillItems = new List<BillItemInfo>();
                            BillItemInfo billItem = null;
                            decimal totalBillAmount = 0.0M;

                            #region 构造明细实体数据层

                            for (int i = 0; i < masterBill.DonateItems.Count; i++)
                            {
                                string itemType = masterBill.DonateItems[i].Item_Type;
                                string itemName = masterBill.DonateItems[i].Item_Name;
                                string itemCode = masterBill.DonateItems[i].Item_Code;
                                string unit = masterBill.DonateItems[i].Unit;
                                decimal price = masterBill.DonateItems[i].Price;
                                decimal quantity = masterBill.DonateItems[i].Quantity;
                                decimal amount = masterBill.DonateItems[i].Amount;

                                if (itemType == ((int)ChargeItemType.Product).ToString())//是商品
                                {
                                    billItem = new BillItemInfo();
                                    billItem.Item_Name = itemName;
                                    billItem.Item_Code = itemCode;
                                    billItem.Unit = unit;
                                    billItem.Price = price;
                                    billItem.Quantity = quantity;
                                    // Unlike Add, the already negated stored Amount is copied as
                                    // it is, so the out bill carries negative quantities and a
                                    // negative Bill_Amount under the same class "05".
                                    billItem.Amount = amount;
                                    totalBillAmount += billItem.Amount;

                                    outBillItems.Add(billItem);
                                }
                            }

                            #endregion

                            if (outBillItems.Count > 0)
                            {
                                OutBillInfo outBill = new OutBillInfo();
                                outBill.Bill_No = outBillNo;
                                outBill.In_Bill_No = "";
                                outBill.Storage_Code = "";
                                outBill.Storage_Name = "";
                                outBill.Out_Class_Code = "05";
                                outBill.Out_Class_Name = "赠送出库";
                                outBill.Receiver_Code = masterBill.MemberID;
                                outBill.Receiver_Name = masterBill.Name;
                                outBill.Receiver_Type = "2";
                                outBill.Register_Code = masterBill.Operator_Code;
                                outBill.Register_Name = masterBill.Operator_Name;
                                outBill.Register_Date = masterBill.Operate_Date;
                                outBill.Checker_Code = masterBill.Operator_Code;
                                outBill.Checker_Name = masterBill.Operator_Name;
                                outBill.Check_Date = masterBill.Operate_Date;
                                outBill.Bill_Amount = totalBillAmount;
                                outBill.Print_Count = 0;
                                outBill.Last_Print_Date = DateHelper.NULL_DATE;
                                outBill.Status = ((int)ChargeItemBillStatus.Checked).ToString();
                                // The remark carries the reversal number, not the original one.
                                outBill.Remark = "赠送单号：" + masterBill.BizNo;
                                outBill.Shop_Code = masterBill.Shop_Code;
                                outBill.Shop_Name = masterBill.Shop_Name;
                                outBill.Items = outBillItems;

                                OutBill outBillObj = new OutBill();
                                // Same failure handling as in Add: roll back, then return false
                                // with the out bill's errorMsg.
                                if (!outBillObj.ChargeItemOut(outBill, transactionWrapper.Transaction, out errorMsg))
                                {
                                    transactionWrapper.Rollback();
                                    return false;
                                }

                                // The new out bill number is recorded on the reversal row, not on
                                // the original.
                                if (!donateObj.UpdateStockBillNo(outBillNo, insertedRID, transactionWrapper.Transaction))
                                {
                                    throw new Exception("记录出库单号失败！");
                                }
                            }
                        }

                        #endregion

                        #region 会员收费项目余额更新

                        // Member balances are undone with the negated item values.
                        if (masterBill.Customer_Type == ((int)CustomerType.Member).ToString())
                        {
                            decimal totalDonateAmount = 0.0M;

                            foreach (DonateItemInfo item in masterBill.DonateItems)
                            {
                                totalDonateAmount += item.Amount;

                                // Passes each negated quantity. Unlike Add, a false result does
                                // not create a row; it throws, which rolls back the whole
                                // reversal.
                                if (!memberChargeItemObj.UpdateDonateQuantity(masterBill.MemberID,
                                    item.Item_Code, item.Quantity, transactionWrapper.Transaction))
                                {
                                    throw new Exception("更新" + item.Item_Name + "的赠送数量失败！");
                                }
                            }

                            // totalDonateAmount is the sum of negated amounts; for example, -30
                            // and -20 give -50 to apply to the member's cumulative received
                            // amount.
                            if (!new Member().UpdateTotalBeDonatedAmount(masterBill.MemberID, totalDonateAmount, transactionWrapper.Transaction))
                            {
                                throw new Exception("更新会员累计受赠金额失败！");
                            }
                        }

                        #endregion

                        // No bill sequence is advanced here, because the reversal number is
                        // derived from the original number.
                        transactionWrapper.Complete();
                        return true;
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

                #endregion
            }
            catch (Exception ex)
            {
                // Errors from validation reads or from the transaction are rethrown here with
                // CODE_PATH prepended.
                throw new Exception(CODE_PATH + "Donate.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="rID"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public bool Delete(int rID, out string errorMsg, params object[] args)
        {
            // Deletion goes straight to the master data access by rID; no item, stock or member
            // data is touched here.
            errorMsg = null;

            try
            {
                return donateObj.Delete(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.Delete(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 修改项目
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="oldName"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public bool Update(DonateInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                // The name check runs only when Shop_Name has changed, so saving a record with its
                // own name does not conflict with itself.
                if (entity.Shop_Name != oldName && ExistsByName(entity.Shop_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Shop_Name + "]的商品赠送！";
                    return false;
                }

                return donateObj.Update(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.Update(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据ID查找某记录是否存在
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public bool ExistsByID(int rID)
        {
            try
            {
                // Existence check by record id, passed to the data access.
                return donateObj.ExistsByID(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.ExistsByID(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据名称查找某记录是否存在
        /// </summary>
        /// <param name="shop_Name"></param>
        /// <returns></returns>
        public bool ExistsByName(string shop_Name)
        {
            try
            {
                // Existence check by name; Update uses it to reject duplicate names.
                return donateObj.ExistsByName(shop_Name);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.ExistsByName(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 得到项目记录实体
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public DonateInfo GetEntity(int rID)
        {
            try
            {
                // CXBill treats a null result, or one with RID 0, as a missing record.
                return donateObj.GetEntity(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据业务单号得到商品赠送记录实体
        /// </summary>
        /// <param name="bizNo"></param>
        /// <returns></returns>
        public DonateInfo GetEntityByBizNo(string bizNo)
        {
            try
            {
                return donateObj.GetEntityByBizNo(bizNo);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetEntityByBizNo(...):" + ex.Message);
            }
        }

        //根据条件获取列表数据集
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // sqlFilter and orderBy are passed unchanged to the data access as SQL text.
                return donateObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetDataList(...):" + ex.Message);
            }
        }

        //根据条件获取分页列表数据集（多表联合）
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Paged variant; GetDataListCnt with the same filter gives the total row count for
                // paging.
                return donateObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetDataList(...):" + ex.Message);
            }
        }

        //根据条件获取分页列表数据集--记录总数
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Pairs with the paged GetDataList by taking the same filter.
                return donateObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据条件获取实体列表
        /// </summary>
        /// <param name="sqlCondition"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<DonateInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Same query as GetDataList, converted to entities.
                DataTable dtb = donateObj.GetDataList(sqlCondition, orderBy);
                List<DonateInfo> entityList = ConvertDataTableToEntityList(dtb);
                return entityList;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据分页情况获取实体列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<DonateInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Paged query converted to entities; only the current page's rows are mapped.
                DataTable dtb = donateObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<DonateInfo> entityList = ConvertDataTableToEntityList(dtb);
                return entityList;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetList(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 将DataTable结构数据转换为实体数据列表
        /// </summary>
        /// <param name="dtb"></param>
        /// <returns></returns>
        private List<DonateInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            // Only master columns are mapped, and a DBNull leaves the property at its default.
            // DonateItems, status, type and stock fields are not filled. Each listed column must
            // exist in the table, because DataRow throws for unknown column names.
            List<DonateInfo> list = new List<DonateInfo>();

            DonateInfo entity = null;

            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new DonateInfo();
                DataRow row = dtb.Rows[i];
                if (row["RID"] != DBNull.Value)
                {
                    entity.RID = Convert.ToInt32(row["RID"]);
                }
                if (row["Shop_Code"] != DBNull.Value)
                {
                    entity.Shop_Code = row["Shop_Code"].ToString();
                }
                if (row["Shop_Name"] != DBNull.Value)
                {
                    entity.Shop_Name = row["Shop_Name"].ToString();
                }
                if (row["Donate_Type"] != DBNull.Value)
                {
                    entity.Donate_Type = row["Donate_Type"].ToString();
                }
                if (row["BizNo"] != DBNull.Value)
                {
                    entity.BizNo = row["BizNo"].ToString();
                }
                if (row["CardNo"] != DBNull.Value)
                {
                    entity.CardNo = row["CardNo"].ToString();
                }
                if (row["MemberID"] != DBNull.Value)
                {
                    entity.MemberID = row["MemberID"].ToString();
                }
                if (row["Name"] != DBNull.Value)
                {
                    entity.Name = row["Name"].ToString();
                }
                if (row["MobileNo"] != DBNull.Value)
                {
                    entity.MobileNo = row["MobileNo"].ToString();
                }
                if (row["Customer_Type"] != DBNull.Value)
                {
                    entity.Customer_Type = row["Customer_Type"].ToString();
                }
                if (row["Operate_Date"] != DBNull.Value)
                {
                    entity.Operate_Date = Convert.ToDateTime(row["Operate_Date"]);
                }
                if (row["Operator_Code"] != DBNull.Value)
                {
                    entity.Operator_Code = row["Operator_Code"].ToString();
                }
                if (row["Operator_Name"] != DBNull.Value)
                {
                    entity.Operator_Name = row["Operator_Name"].ToString();
                }
                if (row["Remark"] != DBNull.Value)
                {
                    entity.Remark = row["Remark"].ToString();
                }
                list.Add(entity);
            }
            return list;
        }

        /*商品赠送项目（明细）处理开始*/
        /// <summary>
        /// 根据条件获取某商品赠送的所有赠送项目记录列表
        /// </summary>
        /// <param name="masterID"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDonateChargeItems(int masterID, string sqlFilter, string orderBy)
        {
            try
            {
                //MasterID不能为空
                if (string.IsNullOrEmpty(sqlFilter))
                {
                    // The master condition is always applied. With an empty sqlFilter it stands
                    // alone; otherwise it is ANDed on. For example, "Item_Type='1'" with masterID
                    // 7 becomes "Item_Type='1' AND MasterID='7'".
                    sqlFilter = "MasterID=" + masterID.ToString();
                }
                else
                {
                    sqlFilter = sqlFilter + " AND MasterID='" + masterID.ToString() + "'";
                }

                // Returns the item rows of one bill, with orderBy passed through.
                return donateItemObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetDonateChargeItems(...):" + ex.Message);
            }
        }

        /*商品赠送项目（明细）处理结束*/

        /*商品赠送明细记录查询开始*/

        //根据条件获取列表数据集--赠送单明细数据查询
        public DataTable GetDonateItemDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Paged item query over all bills, filtered only by the caller's sqlFilter.
                return donateItemObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OutDonate.GetDonateItemDataList(...):" + ex.Message);
            }
        }

        //根据条件获取分页列表数据集--赠送单明细记录总数
        public int GetDonateItemDataListCnt(string sqlFilter)
        {
            try
            {
                // Row count for the paged item query, using the same filter.
                return donateItemObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetDonateItemDataListCnt(...):" + ex.Message);
            }
        }

        //根据条件获取分页列表数据集--获取赠送金额
        public void GetTotalDonateAmount(string sqlFilter, out decimal totalDonateAmount)
        {
            try
            {
                // The total is produced by the item data access through its out parameter and
                // passed straight back to the caller.
                donateItemObj.GetTotalDonateAmount(sqlFilter, out totalDonateAmount);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Donate.GetTotalDonateAmount(...):" + ex.Message);
            }
        }

        /*商品赠送明细记录查询结束*/

        #endregion
    }
}
