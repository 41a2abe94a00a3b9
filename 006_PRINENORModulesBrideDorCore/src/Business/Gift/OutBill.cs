/*
 * Writes stock-out bills inside a transaction owned by the caller, and reads them back by bill
 * number. ChargeItemOut first checks stock for every line when stock management is on, and only
 * then inserts the master row, the detail lines and the stock reductions. It never commits or
 * rolls back, so the caller must roll back when it throws. GetEntityByBillNo returns the master,
 * and optionally its lines, through the same transaction.
 */
using System;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;

namespace PRINENOR.Modules.BrideDor.Core.Business.Gift
{
    /// <summary>
    /// 收费项目（商品、礼品）出库：记出库单及明细并扣减门店库存
    /// </summary>
    public class OutBill
    {
        private const string CODE_PATH = "Core.OutBill.";

        private DataAccess.Gift.OutBill outBillObj;
        private DataAccess.Gift.OutBillItem outBillItemObj;

        public OutBill()
        {
            this.outBillObj = new DataAccess.Gift.OutBill();
            this.outBillItemObj = new DataAccess.Gift.OutBillItem();
        }

        /// <summary>
        /// 在调用方的事务中出库。明细数量为负时（冲红单）库存加回；
        /// 启用了收费项目库存管理（系统参数 CHARGEITEM_APPLY_STOCKMANAGE 为 "1"）时，
        /// 出库数量超过门店现有库存则不出库，errorMsg 说明原因并返回 false；未启用时照常扣减。
        /// </summary>
        public bool ChargeItemOut(OutBillInfo entity, SqlTransaction trans, out string errorMsg)
        {
            errorMsg = null;
            try
            {
                // The switch is read from the database on each call. Any value other than "1"
                // turns the stock check off.
                bool checkStock = Config.SystemConfig.BizConfig.GetConfigItemValueFromDB(Config.SystemConfig.BizConfig.ConfigKey.CHARGEITEM_APPLY_STOCKMANAGE) == "1";
                foreach (BillItemInfo item in entity.Items)
                {
                    bool exists;
                    decimal stockCount = outBillObj.GetStockCount(entity.Shop_Code, item.Item_Code, out exists, trans);
                    // Only positive quantities are checked, so reversal lines with negative
                    // quantities always pass. For example, stock 3 against quantity 5 fails and
                    // the message shows 3.00 and 5.00, while stock 5 against quantity 5 passes.
                    // Each line is compared on its own with stock as read before any reduction.
                    if (checkStock && item.Quantity > 0 && stockCount < item.Quantity)
                    {
                        errorMsg = "[" + item.Item_Name + "]库存不足（现有库存：" + stockCount.ToString("F2") + "，需出库：" + item.Quantity.ToString("F2") + "）！";
                        // This return happens before any insert, so nothing has been written
                        // through trans for this bill.
                        return false;
                    }
                }

                int masterID;
                // Insert failures throw rather than return false, so false reaches the caller only
                // for a stock shortage.
                if (!outBillObj.Insert(entity, trans, out masterID))
                {
                    throw new Exception("添加出库单失败！");
                }
                entity.RID = masterID;

                foreach (BillItemInfo item in entity.Items)
                {
                    item.MasterID = masterID;
                    if (!outBillItemObj.Insert(item, trans))
                    {
                        throw new Exception("添加出库单明细失败！");
                    }

                    bool exists;
                    // Stock is read again here only for its exists flag, which ReduceStock
                    // receives. The count returned by this call is not used.
                    outBillObj.GetStockCount(entity.Shop_Code, item.Item_Code, out exists, trans);
                    if (!outBillObj.ReduceStock(entity.Shop_Code, item.Item_Code, item.Quantity, exists, trans))
                    {
                        throw new Exception("更新[" + item.Item_Name + "]的库存失败！");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OutBill.ChargeItemOut(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按单号取出库单；loadItems 为 true 时连同明细。不存在时返回空实体。
        /// </summary>
        public OutBillInfo GetEntityByBillNo(string billNo, bool loadItems, SqlTransaction trans)
        {
            try
            {
                OutBillInfo entity = outBillObj.GetEntityByBillNo(billNo, trans);
                // An RID of 0 marks a bill that was not found. Its items are not loaded, and the
                // empty entity is returned as is.
                if (loadItems && entity.RID != 0)
                {
                    entity.Items = outBillItemObj.GetItems(entity.RID, trans);
                }
                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "OutBill.GetEntityByBillNo(...):" + ex.Message);
            }
        }
    }
}
