/*
 * Records gift donations to members and reverses them as counter bills, writing the donation
 * header, its item rows and, when stock management is on, a stock out bill in one database
 * transaction. Add and CXBill share one pattern: check input, draw bill numbers, open a
 * TransactionWrapper, insert the header to get its new id, insert the items under that id, then
 * optionally write the out bill and link its number back to the header. CXBill relies on GetEntity
 * and on the Stock_Bill_No that Add wrote to decide whether stock must be reversed. The remaining
 * methods are thin wrappers over the two data-access objects. They rethrow any failure with the
 * CODE_PATH prefix added to the message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Transactions;

using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Gift;

namespace PRINENOR.Modules.BrideDor.Core.Business.Gift
{
    /// <summary>
    /// Donate-赠送主业务类
    /// </summary>
    public class GiftDonate
    {

        #region "变量、构造函数..."

        /// <summary>
        /// Prefix put in front of every rethrown error message, so the caller can see which
        /// business method failed, as in "Core.GiftDonate.GiftDonate.Add(...):" followed by the
        /// inner message.
        /// </summary>
        private const string CODE_PATH = "Core.GiftDonate.";

        /// <summary>
        /// Donate-赠送数据访问层对象
        /// </summary>
        private DataAccess.Gift.GiftDonate giftDonateObj = null;

        /// <summary>
        /// Data-access object for the donation item rows. Add and CXBill insert through it inside
        /// their transaction, and the item query methods at the end read through it.
        /// </summary>
        private DataAccess.Gift.GiftDonateItem giftDonateDetailObj = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public GiftDonate()
        {
            // Both data-access objects are created once per instance, and every method below goes
            // through these two fields.
            this.giftDonateObj = new DataAccess.Gift.GiftDonate();
            this.giftDonateDetailObj = new DataAccess.Gift.GiftDonateItem();
        }

        #endregion

        #region "实体信息新增、修改、删除"

        /// <summary>
        /// 新增礼品赠送
        /// </summary>
        /// <param name="entity">Donate-赠送实体类对象</param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public bool Add(GiftDonateInfo entity,SystemConfig systemConfig, out string bizNo, out string errorMsg, params object[] args)
        {
            // Both out values start as null, so a caller that gets true back sees errorMsg as
            // null, and bizNo is only filled once the header row exists.
            bizNo = null;
            errorMsg = null;
            // The per-bill item limit applies only when stock management is on. With the flag off,
            // any number of items is accepted.
            if (systemConfig.BizConfigInfo.Gift_Apply_StockManage == true)
            {
                // For example, with Item_Count_PerBill at 10, a donation of 11 items is rejected
                // before any number is drawn or any row is written.
                if (entity.DonateItems.Count > systemConfig.BizConfigInfo.Item_Count_PerBill)
                {
                    errorMsg = "每次操作赠送的礼品不能超过" + systemConfig.BizConfigInfo.Item_Count_PerBill.ToString() + "种，请分成多次赠送！";
                    return false;
                }
            }
            try
            {
                // The donation number is drawn before the transaction opens. Its sequence row for
                // the same "08" series is only advanced near the end, inside the transaction, so a
                // rollback leaves the sequence untouched.
                entity.BizNo = BizTransactionBillNoCreator.GetNewBillNo(entity.Shop_Code, "08", systemConfig);
                // The stock bill number is drawn up front, even though it is only used if at least
                // one product item leads to an out bill below.
                string stockBillNo = new BillNoHelper().GetNewBillNo(entity.Shop_Code, "2", systemConfig);
                using (TransactionWrapper trans = new TransactionWrapper())
                {
                    try
                    {
                        // Every write from here on shares trans.Transaction, so the header, items,
                        // out bill and sequence update commit or roll back together.
                        trans.BeginTrans();
                        //插入赠送主记录。
                        int id = 0;
                        // A false return and a returned id of 0 are both treated as failure. The
                        // exception thrown is caught below, which rolls back before rethrowing.
                        if (this.giftDonateObj.Insert(entity, trans.Transaction,out id) == false)
                        {
                            throw new Exception("插入主记录失败！");
                        }
                        if (id == 0)
                        {
                            throw new Exception("插入主记录失败！");
                        }

                        // The number is reported only after the header insert succeeded. If a
                        // later step throws, the method exits by exception rather than returning
                        // it.
                        bizNo = entity.BizNo;

                        // Each item is tied to the new header id before insertion. The detail
                        // Insert result is not checked, so only an exception from it aborts the
                        // transaction.
                        for (int i = 0; i < entity.DonateItems.Count; i++)
                        {
                            entity.DonateItems[i].MasterID = id;
                            giftDonateDetailObj.Insert(entity.DonateItems[i], trans.Transaction);
                        }

                        #region 礼品赠送插入赠送单后，给会员扣除礼品再插入一条赠送出库的单据，此单插入CYT.dbo.t_Inout主记录不插入详细表。
                        // The same flag as the item-count check decides whether a stock out bill
                        // is produced at all.
                        if (systemConfig.BizConfigInfo.Gift_Apply_StockManage == true)
                        {
                            List<BillItemInfo> listOutGiftItems = new List<BillItemInfo>();
                            BillItemInfo outGiftItem = null;
                            decimal amount = 0;
                            for (int i = 0; i < entity.DonateItems.Count; i++)
                            {
                                #region 未删除的时候作为赠送出库到会员明细一条记录
                                // Only items whose Item_Type equals the Product value leave stock.
                                // Other item types are still saved as donation detail rows but are
                                // skipped for the out bill.
                                if (entity.DonateItems[i].Item_Type != ((int)ChargeItemType.Product).ToString())
                                {
                                    continue;
                                }
                                string thisItemType = entity.DonateItems[i].Item_Name;
                                string thisItemCode = entity.DonateItems[i].Item_Code;
                                string thisUnit = entity.DonateItems[i].Unit;
                                decimal thisPrice = entity.DonateItems[i].Price;
                                decimal thisQuantity = entity.DonateItems[i].Quantity;
                                decimal thisAmount = entity.DonateItems[i].Amount;
                                outGiftItem = new BillItemInfo();
                                outGiftItem.Item_Name = thisItemType;
                                outGiftItem.Item_Code = thisItemCode;
                                outGiftItem.Unit = thisUnit;
                                outGiftItem.Price = thisPrice;
                                outGiftItem.Quantity = thisQuantity;
                                // The out-bill line amount is recomputed from price times quantity
                                // rather than copied from the item's Amount. For example, price
                                // 12.5 and quantity 2 give 25, which is added to the bill total.
                                outGiftItem.Amount = outGiftItem.Price * outGiftItem.Quantity;
                                amount += outGiftItem.Amount;
                                listOutGiftItems.Add(outGiftItem);
                                #endregion
                            }
                            // When no product items were found, no out bill is written and
                            // Stock_Bill_No stays unset on the header. CXBill later checks that
                            // field to decide whether stock needs reversing.
                            if (listOutGiftItems.Count > 0)
                            {
                                OutBillInfo outGiftBillEntity = new OutBillInfo();
                                outGiftBillEntity.Bill_No = stockBillNo;
                                outGiftBillEntity.In_Bill_No = "";
                                outGiftBillEntity.Storage_Code = "";
                                outGiftBillEntity.Storage_Name = "";
                                // The out bill is classed as a gift-out bill. The member is the
                                // receiver, and the operator is both registrar and checker, so the
                                // bill is created already in the Checked status.
                                outGiftBillEntity.Out_Class_Code = "05"; // 赠送出库
                                outGiftBillEntity.Out_Class_Name = "赠送出库";
                                outGiftBillEntity.Receiver_Code = entity.MemberID;
                                outGiftBillEntity.Receiver_Name = entity.Name;
                                outGiftBillEntity.Receiver_Type = "2";
                                outGiftBillEntity.Register_Code = entity.Operator_Code;
                                outGiftBillEntity.Register_Name = entity.Operator_Name;
                                outGiftBillEntity.Register_Date = entity.Operate_Date;
                                outGiftBillEntity.Checker_Code = entity.Operator_Code;
                                outGiftBillEntity.Checker_Name = entity.Operator_Name;
                                outGiftBillEntity.Check_Date = entity.Operate_Date;
                                outGiftBillEntity.Bill_Amount = amount;
                                outGiftBillEntity.Print_Count = 0;
                                outGiftBillEntity.Last_Print_Date = DateHelper.NULL_DATE;
                                outGiftBillEntity.Status = ((int)ChargeItemBillStatus.Checked).ToString();
                                // The remark carries the donation number, linking the stock bill
                                // back to this donation.
                                outGiftBillEntity.Remark = "赠送单号：" + entity.BizNo;
                                outGiftBillEntity.Shop_Code = entity.Shop_Code;
                                outGiftBillEntity.Shop_Name = entity.Shop_Name;
                                outGiftBillEntity.Items = listOutGiftItems;
                                // If the out bill fails, the transaction is rolled back here and
                                // false is returned with the message that ChargeItemOut set. No
                                // exception is raised on this path, and the finally block still
                                // disposes the wrapper.
                                if (!new OutBill().ChargeItemOut(outGiftBillEntity, trans.Transaction, out errorMsg))
                                {
                                    trans.Rollback();
                                    return false;
                                }
                                //记录出库单据的单据号到赠送表关联。
                                if (giftDonateObj.UpdateStockBillNo(stockBillNo, id, trans.Transaction) == false)
                                {
                                    // Storing the stock bill number on the new header row is what
                                    // later lets CXBill see that stock was moved for this
                                    // donation.
                                    throw new Exception("记录出库单号失败！");
                                }
                            }
                        }
                        #endregion
                        //写单据序号表记录
                        if (BizTransactionBillNoCreator.UpdateSequenceNo(entity.Shop_Code, "08", trans.Transaction) == false)
                        {
                            // Advancing the "08" sequence inside the same transaction ties the
                            // consumed number to a committed donation.
                            throw new Exception("更新单据序号失败！");
                        }
                        // Complete commits the work. The method then returns true with bizNo
                        // already set.
                        trans.Complete();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Any failure inside the transaction rolls back all inserts and updates,
                        // then rethrows to the outer catch, which wraps the message.
                        trans.Rollback();
                        throw;
                    }
                    finally
                    {
                        // The finally block runs on every exit path, including the early return
                        // after a failed out bill.
                        trans.Dispose();
                    }
                }
            }
            catch (Exception err)
            {
                // Only the inner message text is carried into the new exception, prefixed with the
                // class path and method label.
                throw new Exception(CODE_PATH + "GiftDonate.Add(...):" + err.Message);
            }

        }


        /// <summary>
        /// 撤销Donate-赠送。
        /// </summary>
        /// <param name="key">Donate-赠送表RID</param>
        /// <param name="operatorCode">操作人代码</param>
        /// <param name="operatorName">操作人姓名</param>
        /// <param name="shopCode">门店编号</param>
        /// <param name="reason">撤销原因</param>
        /// <returns></returns>
        public bool CXBill(int key, string operatorCode, string operatorName, string shopCode, string reason, SystemConfig systemConfig, out string cxBillNo, out string errorMsg, params object[] args)
        {
            // Both out values start null. cxBillNo is set only after every check passes and the
            // counter-bill number is built.
            cxBillNo = null;
            errorMsg = null;
            try
            {
                // The original donation header is loaded by its RID. A null result or an RID of 0
                // is treated as not found.
                GiftDonateInfo entity = GetEntity(key);
                if (entity == null || entity.RID == 0)
                {
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }
                // A bill is refused if it is already cancelled or is itself a counter bill, so
                // neither an original nor a CXBill can be reversed twice.
                if (entity.Bill_Status == ((int)BillStatus.Canceled).ToString() || entity.Bill_Type == ((int)BillType.CXBill).ToString())
                {
                    errorMsg = "该单已经撤销过，不能再次撤销！";
                    return false;
                }
                // The caller's shop must match the bill's shop. Reversals across shops are refused
                // before any write.
                if (shopCode != entity.Shop_Code)
                {
                    errorMsg = "不能跨店撤单！";
                    return false;//跨店的账单不可撤
                }

                List<GiftDonateItemInfo> items = new List<GiftDonateItemInfo>();
                // The original items are reloaded from the detail table in RID order. Item RIDs
                // are not copied, so the inserts below create new rows instead of touching the
                // originals.
                DataTable dtb = giftDonateDetailObj.GetDataList("MasterID=" + entity.RID.ToString(), "i.RID ASC");
                GiftDonateItemInfo itemInfo;
                foreach (DataRow dr in dtb.Rows)
                {
                    itemInfo = new GiftDonateItemInfo();
                    itemInfo.MasterID = Convert.ToInt32(dr["MasterID"]);
                    itemInfo.Item_Type = dr["Item_Type"].ToString();
                    itemInfo.Item_Code = dr["Item_Code"].ToString();
                    itemInfo.Item_Name = dr["Item_Name"].ToString();
                    itemInfo.Unit = dr["Unit"].ToString();
                    itemInfo.Price = Convert.ToDecimal(dr["Price"]);
                    itemInfo.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    itemInfo.Amount = Convert.ToDecimal(dr["Amount"]);
                    items.Add(itemInfo);
                }

                // The loaded entity is reused as the new counter-bill record: its items, status,
                // type, date, operator and remark are overwritten before it is inserted as a fresh
                // header row.
                entity.DonateItems = items;
                entity.Bill_Status = ((int)BillStatus.Normal).ToString();	//转换为正常单据
                entity.Bill_Type = ((int)BillType.CXBill).ToString();			//撤销单
                entity.Operate_Date = DateTime.Now;				//撤销日期
                entity.Operator_Code = operatorCode;				//撤销人代码
                entity.Operator_Name = operatorName;				//撤销姓名
                entity.Remark = reason;							//撤销原因

                #region 三段式单据号(ShopId+XD+Sequence)
                //保存被撤销单的单据号到BCX_BizNo字段作为原凭证号与账单关联
                entity.BCX_BizNo = entity.BizNo;
                //重新构造撤销单的单据号
                entity.BizNo = systemConfig.BizConfigInfo.CXBillNo_Prefix + entity.BCX_BizNo.Remove(0, systemConfig.BizConfigInfo.NormalBillNo_Prefix.Length);
                // The counter number keeps the original's body and swaps the prefix. For example,
                // with a two-character NormalBillNo_Prefix "ZS" and CXBillNo_Prefix "CX", "ZS0001"
                // becomes "CX0001". Unlike Add, no sequence row is advanced for this number.
                cxBillNo = entity.BizNo;
                #endregion
                #region "插入冲红礼品出库单"
                // A new stock bill number is drawn before the transaction, as in Add, whether or
                // not a reversing out bill is written.
                string stockBillNo = new BillNoHelper().GetNewBillNo(entity.Shop_Code, "2", systemConfig);
                using (TransactionWrapper trans = new TransactionWrapper())
                {
                    try
                    {
                        trans.BeginTrans();
                        //插入赠送主记录。
                        int id = 0;
                        // This inserts the counter bill as a new header row. Its id is then used
                        // for the negated items and the new stock bill link.
                        if (this.giftDonateObj.Insert(entity, trans.Transaction, out id) == false)
                        {
                            throw new Exception("插入主记录失败！");
                        }
                        // An id of 0 is treated the same as a failed insert and leads to rollback.
                        if (id == 0)
                        {
                            throw new Exception("插入主记录失败！");
                        }
                        //更新原记录状态为已撤销
                        if (this.giftDonateObj.UpdateBillStatus(key, ((int)BillStatus.Canceled).ToString(), trans.Transaction) == false)
                        {
                            throw new Exception("更新原单据状态失败！");
                        }
                        // The original row, addressed by key, is marked Canceled and given the
                        // counter number in its CX_BizNo field, so the two bills point at each
                        // other. BCX_BizNo on the new row already holds the original number.
                        if (giftDonateObj.UpdateCXBizNo(key, entity.BizNo, trans.Transaction) == false)
                        {
                            throw new Exception("更新原单据的CX_BizNo字段失败！");
                        }

                        //插入冲红赠送明细
                        foreach (GiftDonateItemInfo di in entity.DonateItems)
                        {
                            //冲红赠送明细的金额和数量为负数
                            di.Quantity = di.Quantity * -1;
                            // The quantity and amount of each item are negated in place before
                            // insertion. For example, quantity 3 and amount 30 become -3 and -30
                            // under the new header id.
                            di.Amount = di.Amount * -1;
                            di.MasterID = id;
                            // As in Add, the result of the detail insert is not checked.
                            giftDonateDetailObj.Insert(di, trans.Transaction);
                        }
                        #region 礼品赠送插入赠送单后，给会员扣除礼品再插入一条赠送出库的单据，此单插入CYT.dbo.t_Inout主记录不插入详细表。
                        //更新库存里面一条赠送出库单据
                        if (string.IsNullOrEmpty(entity.Stock_Bill_No) == false)
                        {
                            // A reversing stock bill is written only when the original donation
                            // recorded a stock bill number, meaning Add actually moved stock for
                            // it.
                            List<BillItemInfo> listOutGiftItems = new List<BillItemInfo>();
                            BillItemInfo outGiftItem = null;
                            decimal amount = 0;
                            for (int i = 0; i < entity.DonateItems.Count; i++)
                            {
                                #region 未删除的时候作为赠送出库到会员明细一条记录
                                string thisItemType = entity.DonateItems[i].Item_Type;
                                string thisItemName = entity.DonateItems[i].Item_Name;
                                string thisItemCode = entity.DonateItems[i].Item_Code;
                                string thisUnit = entity.DonateItems[i].Unit;
                                decimal thisPrice = entity.DonateItems[i].Price;
                                decimal thisQuantity = entity.DonateItems[i].Quantity;
                                decimal thisAmount = entity.DonateItems[i].Amount;
                                // As in Add, only Product-type items go onto the stock bill.
                                if (thisItemType == ((int)ChargeItemType.Product).ToString())
                                {
                                    outGiftItem = new BillItemInfo();
                                    outGiftItem.Item_Name = thisItemName;
                                    outGiftItem.Item_Code = thisItemCode;
                                    outGiftItem.Unit = thisUnit;
                                    outGiftItem.Price = thisPrice;
                                    outGiftItem.Quantity = thisQuantity;
                                    // Here the stored, already negated amount is used as is, not
                                    // price times quantity.
                                    outGiftItem.Amount = thisAmount;
                                    // The bill total therefore comes out negative. For example,
                                    // two product lines of -25 and -10 give a Bill_Amount of -35.
                                    amount += outGiftItem.Amount;
                                    listOutGiftItems.Add(outGiftItem);
                                }
                                #endregion
                            }
                            if (listOutGiftItems.Count > 0)
                            {
                                OutBillInfo outGiftBillEntity = new OutBillInfo();
                                outGiftBillEntity.Bill_No = stockBillNo;
                                outGiftBillEntity.In_Bill_No = "";
                                outGiftBillEntity.Storage_Code = "";
                                outGiftBillEntity.Storage_Name = "";
                                outGiftBillEntity.Out_Class_Code = "05"; // 赠送出库
                                outGiftBillEntity.Out_Class_Name = "赠送出库";
                                outGiftBillEntity.Receiver_Code = entity.MemberID;
                                outGiftBillEntity.Receiver_Name = entity.Name;
                                outGiftBillEntity.Receiver_Type = "2";
                                outGiftBillEntity.Register_Code = entity.Operator_Code;
                                outGiftBillEntity.Register_Name = entity.Operator_Name;
                                outGiftBillEntity.Register_Date = entity.Operate_Date;
                                outGiftBillEntity.Checker_Code = entity.Operator_Code;
                                outGiftBillEntity.Checker_Name = entity.Operator_Name;
                                outGiftBillEntity.Check_Date = entity.Operate_Date;
                                outGiftBillEntity.Bill_Amount = amount;
                                outGiftBillEntity.Print_Count = 0;
                                outGiftBillEntity.Last_Print_Date = DateHelper.NULL_DATE;
                                outGiftBillEntity.Status = ((int)ChargeItemBillStatus.Checked).ToString();
                                // Because BizNo now holds the counter number, the remark on this
                                // stock bill names the CXBill rather than the original donation.
                                outGiftBillEntity.Remark = "赠送单号：" + entity.BizNo;
                                outGiftBillEntity.Shop_Code = entity.Shop_Code;
                                outGiftBillEntity.Shop_Name = entity.Shop_Name;
                                outGiftBillEntity.Items = listOutGiftItems;
                                // On failure, the whole reversal, including the original's status
                                // change, is rolled back and false is returned with
                                // ChargeItemOut's message.
                                if (!new OutBill().ChargeItemOut(outGiftBillEntity, trans.Transaction, out errorMsg))
                                {
                                    trans.Rollback();
                                    return false;
                                }
                                // The new stock bill number is stored on the counter-bill row
                                // (id), not on the original.
                                if (giftDonateObj.UpdateStockBillNo(stockBillNo, id, trans.Transaction) == false)
                                {
                                    throw new Exception("记录出库单号失败！");
                                }
                            }
                        }
                        #endregion
                        // Commits the counter bill, the original's Canceled status and CX_BizNo,
                        // the negated items and any reversing stock bill together.
                        trans.Complete();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        throw;
                    }
                    finally
                    {
                        trans.Dispose();
                    }
                }
                #endregion
            }
            catch (Exception err)
            {
                // The wrapped message uses the same label text as in Add.
                throw new Exception(CODE_PATH + "GiftDonate.Add(...):" + err.Message);
            }
        }

        /// <summary>
        /// 删除Donate-赠送
        /// </summary>
        /// <param name="rID">Donate-赠送ID</param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public bool Delete(int rID, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {

                // The header row is deleted directly through the data-access layer, outside any
                // transaction, without the status or shop checks that CXBill applies.
                return this.giftDonateObj.Delete(rID);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.Delete(...):" + err.Message);
            }
        }


        /// <summary>
        /// 更新Donate-赠送
        /// </summary>
        /// <param name="entity">Donate-赠送实体类对象</param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public bool Update(GiftDonateInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                #region "检查同门店名的Donate-赠送是否已经存在"
                // The uniqueness check runs only when Shop_Name differs from oldName, so saving an
                // unchanged name skips the lookup.
                if (entity.Shop_Name != oldName)
                {
                    // If another donation already has this name, the method returns false with a
                    // message and performs no update.
                    if (ExistsByName(entity.Shop_Name) == true)
                    {
                        errorMsg = "系统中已经存在名称为[" + entity.Shop_Name + "]的礼品赠送！";
                        return false;
                    }
                }
                #endregion

                // The data-access Update result is returned as is.
                return this.giftDonateObj.Update(entity);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.Update(...):" + err.Message);
            }
        }

        #endregion

        #region "判断实体是否存在"

        /// <summary>
        /// 判断Donate-赠送是否存在
        /// </summary>
        /// <param name="rID">Donate-赠送ID</param>
        /// <returns></returns>
        public bool ExistsByID(int rID)
        {
            try
            {
                return this.giftDonateObj.ExistsByID(rID);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.ExistsByID(...):" + err.Message);
            }
        }

        /// <summary>
        /// 根据门店名称判断Donate-赠送是否存在
        /// </summary>
        /// <param name="shop_Name">门店名称</param>
        /// <returns></returns>
        public bool ExistsByName(string shop_Name)
        {
            try
            {
                // The name is passed straight to the data-access lookup that Update relies on.
                return this.giftDonateObj.ExistsByName(shop_Name);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.ExistsByName(...):" + err.Message);
            }
        }

        #endregion

        #region "获取实体信息"

        /// <summary>
        /// 根据Donate-赠送ID获取Donate-赠送详细信息
        /// </summary>
        /// <param name="rID">Donate-赠送ID</param>
        /// <returns></returns>
        public GiftDonateInfo GetEntity(int rID)
        {
            try
            {
                // CXBill depends on this lookup. A null result or an RID of 0 makes it report the
                // record as missing.
                return this.giftDonateObj.GetEntity(rID);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.GetEntity(...):" + err.Message);
            }
        }


        /// <summary>
        /// Looks up a header by its bill number rather than its RID. Errors are wrapped with a
        /// "Donate." label instead of "GiftDonate.".
        /// </summary>
        public GiftDonateInfo GetEntityByBizNo(string bizNo)
        {
            try
            {
                return this.giftDonateObj.GetEntityByBizNo(bizNo);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Donate.GetEntityByBizNo(...):" + err.Message);
            }
        }

        #endregion

        #region "获取DataTable类型列表"


        /// <summary>
        /// 获取Donate-赠送列表
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // The filter and order strings are passed unchanged to the data-access layer.
                return this.giftDonateObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.GetDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 获取Donate-赠送列表
        /// </summary>
        /// <param name="currPage">当前页</param>
        /// <param name="pageSize">分页大小</param>
        /// <param name="sqlFilter">过滤条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Paging values go straight to the data-access layer. This wrapper does not check
                // them.
                return this.giftDonateObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.GetDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 获取赠送列表数量
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Counts header rows matching the same kind of filter used by GetDataList, for
                // paging together with the paged list.
                return this.giftDonateObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.GetDataListCnt(...):" + err.Message);
            }
        }

        #endregion

        #region "获取List<T>泛型列表"

        /// <summary>
        /// 获取Donate-赠送多条记录
        /// </summary>
        /// <param name="sqlCondition"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<GiftDonateInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                DataTable dtb = this.giftDonateObj.GetDataList(sqlCondition, orderBy);

                // The table rows are mapped into header entities without item lists.
                List<GiftDonateInfo> entityList = ConvertDataTableToEntityList(dtb);

                return entityList;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.GetList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 获取Donate-赠送多条记录
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter">过滤条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns></returns>
        public List<GiftDonateInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Same as the unpaged GetList, but only one page of rows is converted.
                DataTable dtb = this.giftDonateObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);

                List<GiftDonateInfo> entityList = ConvertDataTableToEntityList(dtb);

                return entityList;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.GetList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 泛型转换
        /// </summary>
        /// <param name="dtb">数据集</param>
        /// <returns></returns>
        private List<GiftDonateInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            // Builds one entity per row, in table order. Only the header columns read below are
            // filled; the status, type, stock bill number and item fields stay as the new entity
            // leaves them.
            List<GiftDonateInfo> list = new List<GiftDonateInfo>();

            GiftDonateInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new GiftDonateInfo();

                DataRow dr = dtb.Rows[i];

                // A DBNull column is skipped and the property keeps its default. A column missing
                // from the table makes the row indexer throw.
                if (dr["RID"] != System.DBNull.Value)
                {
                    entity.RID = Convert.ToInt32(dr["RID"]);
                }
                if (dr["Shop_Code"] != System.DBNull.Value)
                {
                    entity.Shop_Code = dr["Shop_Code"].ToString();
                }
                if (dr["Shop_Name"] != System.DBNull.Value)
                {
                    entity.Shop_Name = dr["Shop_Name"].ToString();
                }

                if (dr["Donate_Type"] != System.DBNull.Value)
                {
                    entity.Donate_Type = dr["Donate_Type"].ToString();
                }
                if (dr["BizNo"] != System.DBNull.Value)
                {
                    entity.BizNo = dr["BizNo"].ToString();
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
                if (dr["MobileNo"] != System.DBNull.Value)
                {
                    entity.MobileNo = dr["MobileNo"].ToString();
                }
                if (dr["Customer_Type"] != System.DBNull.Value)
                {
                    entity.Customer_Type = dr["Customer_Type"].ToString();
                }
                if (dr["Operate_Date"] != System.DBNull.Value)
                {
                    entity.Operate_Date = Convert.ToDateTime(dr["Operate_Date"]);
                }
                if (dr["Operator_Code"] != System.DBNull.Value)
                {
                    entity.Operator_Code = dr["Operator_Code"].ToString();
                }
                if (dr["Operator_Name"] != System.DBNull.Value)
                {
                    entity.Operator_Name = dr["Operator_Name"].ToString();
                }
                if (dr["Remark"] != System.DBNull.Value)
                {
                    entity.Remark = dr["Remark"].ToString();
                }
            

                // Each row is added even if every column was null.
                list.Add(entity);
            }

            return list;
        }

        #endregion


        #region 赠送单子表查询
        public DataTable GetDonateGiftItems(int masterID, string sqlFilter, string orderBy)
        {
            try
            {
                // The master id is appended to any caller filter. For example, an empty filter
                // with masterID 5 gives "MasterID=5", while "Item_Type='1'" gives "Item_Type='1'
                // AND MasterID='5'".
                if (string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "MasterID=" + masterID.ToString();
                }
                else
                {
                    sqlFilter = sqlFilter + " AND MasterID='" + masterID.ToString() + "'";
                }
                // The item rows come from the detail table with the caller's order string.
                return giftDonateDetailObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "GiftDonate.GetDonateGiftItems(...):" + err.Message);
            }
        }



        public DataTable GetDonateItemDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // This is a paged query on the item table. The caller's filter is not restricted
                // to one master row.
                return this.giftDonateDetailObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OutDonate.GetDonateItemDataList(...):" + err.Message);
            }
        }


        /// <summary>
        /// 获取赠送明细列表数量
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetDonateItemDataListCnt(string sqlFilter)
        {
            try
            {
                // Counts item rows for the same filter, to pair with the paged item list above.
                return this.giftDonateDetailObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "OutDonate.GetDonateItemDataListCnt(...):" + err.Message);
            }
        }
        #endregion
    }
}
