/*
 * Saves a stock-in bill for charge items in one database transaction. It validates the bill in
 * memory, takes a new bill number, inserts the master row, then inserts each detail line and adds
 * that line's quantity to the shop's stock. Validation problems return false with errorMsg before
 * any transaction is opened. Any failure after that rolls back everything done through the
 * transaction and is rethrown with the CODE_PATH prefix. On success the entity carries its new
 * Bill_No and RID, and every item carries the new MasterID.
 */
using System;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;

namespace PRINENOR.Modules.BrideDor.Core.Business.Gift
{
    /// <summary>
    /// 收费项目（商品、礼品）入库单：保存单据与明细，并增加门店库存
    /// </summary>
    public class InBill
    {
        private const string CODE_PATH = "Core.InBill.";

        private DataAccess.Gift.InBill inBillObj;
        private DataAccess.Gift.InBillItem inBillItemObj;

        public InBill()
        {
            this.inBillObj = new DataAccess.Gift.InBill();
            this.inBillItemObj = new DataAccess.Gift.InBillItem();
        }

        /// <summary>
        /// 添加入库单（单号由 BillNoHelper 生成），在一个事务中保存单据、明细并增加库存
        /// </summary>
        /// <param name="entity">入库单；成功后 Bill_No、RID 为新值</param>
        /// <param name="systemConfig">系统配置（单号前缀）</param>
        /// <param name="errorMsg">失败原因</param>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Add(InBillInfo entity, SystemConfig systemConfig, out string errorMsg)
        {
            errorMsg = null;
            // An empty Items list is refused. This check sits outside the try, so an exception
            // raised here is not prefixed with CODE_PATH.
            if (entity.Items.Count == 0)
            {
                errorMsg = "入库单明细不能为空！";
                return false;
            }
            // Every line must have an Item_Code. The first line without one stops the check, and
            // its Item_Name is reported.
            foreach (BillItemInfo item in entity.Items)
            {
                if (string.IsNullOrEmpty(item.Item_Code))
                {
                    errorMsg = "[" + item.Item_Name + "]不存在于项目字典中！";
                    return false;
                }
            }
            try
            {
                using (TransactionWrapper transWrapper = new TransactionWrapper())
                {
                    try
                    {
                        transWrapper.BeginTrans();
                        // The bill number is requested through the same transaction as the inserts
                        // that follow, so it is undone with them on rollback.
                        entity.Bill_No = new BillNoHelper().GetNewBillNo(entity.Shop_Code, BillNoHelper.IN_BILL, systemConfig, transWrapper.Transaction);

                        int masterID;
                        if (!inBillObj.Insert(entity, transWrapper.Transaction, out masterID))
                        {
                            throw new Exception("添加入库单失败！");
                        }
                        // The new master ID is written back so the caller can see it and each
                        // detail line can point to it.
                        entity.RID = masterID;

                        foreach (BillItemInfo item in entity.Items)
                        {
                            item.MasterID = masterID;
                            if (!inBillItemObj.Insert(item, transWrapper.Transaction))
                            {
                                throw new Exception("添加入库单明细失败！");
                            }
                            // Stock is raised by each line's Quantity right after that line is
                            // saved, keyed by the bill's Shop_Code and the line's Item_Code.
                            if (!inBillObj.AddStock(entity.Shop_Code, item.Item_Code, item.Quantity, transWrapper.Transaction))
                            {
                                throw new Exception("更新[" + item.Item_Name + "]的库存失败！");
                            }
                        }
                        // Complete is reached only when the master row, every line and every stock
                        // update have succeeded.
                        transWrapper.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        // Any exception inside the transaction, including the three thrown above,
                        // rolls back everything written through it before being rethrown.
                        transWrapper.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                // The inner message is kept and prefixed with CODE_PATH and the method name.
                throw new Exception(CODE_PATH + "InBill.Add(...):" + ex.Message);
            }
        }
    }
}
