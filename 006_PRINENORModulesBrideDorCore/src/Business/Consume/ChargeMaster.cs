/*
 * Writes and reads a consumption charge bill spread over four data access objects: the master row,
 * its item rows, its payment rows and its gift rows. Add inserts the master first to get
 * Charge_ID, stamps that id into every child as MasterID and inserts the children, all inside the
 * caller's SqlTransaction, so any failure throws and leaves the rollback to the caller. The
 * GetEntity overloads and GetEntityByBizNo read the master and, on request, rebuild the child
 * lists through LoadDetails, which queries each child table by MasterID in RID order. The other
 * methods pass list, total and status queries and updates to the master data access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;

namespace PRINENOR.Modules.BrideDor.Core.Business.Consume
{
    /// <summary>
    /// 消费收银单：主表、明细、支付方式、赠品
    /// </summary>
    public class ChargeMaster
    {
        /// <summary>
        /// Prefix for rethrown messages; the method texts repeat the class name, giving e.g.
        /// "Core.ChargeMaster.ChargeMaster.Add(...):".
        /// </summary>
        private const string CODE_PATH = "Core.ChargeMaster.";

        /// <summary>
        /// All four data access objects are created once per instance in the constructor and are
        /// not reassigned afterwards.
        /// </summary>
        private DataAccess.Consume.ChargeMaster chargeMasterObj;
        private DataAccess.Consume.ChargeItem chargeItemObj;
        private DataAccess.Consume.ChargePayment chargePaymentObj;
        private DataAccess.Consume.ChargeGift chargeGiftObj;

        public ChargeMaster()
        {
            this.chargeMasterObj = new DataAccess.Consume.ChargeMaster();
            this.chargeItemObj = new DataAccess.Consume.ChargeItem();
            this.chargePaymentObj = new DataAccess.Consume.ChargePayment();
            this.chargeGiftObj = new DataAccess.Consume.ChargeGift();
        }

        /// <summary>
        /// 在调用方的事务中添加收银单及其明细、支付方式和赠品；chargeID 为新单的 Charge_ID
        /// </summary>
        public bool Add(ChargeMasterInfo entity, SqlTransaction trans, out int chargeID, out string errorMsg)
        {
            // Both out values are set first so they are defined on every return path, including
            // the early false.
            chargeID = 0;
            errorMsg = null;
            // This is the only path that returns false: validation happens before any database
            // call, and every later failure throws instead.
            if (string.IsNullOrEmpty(entity.BizNo))
            {
                errorMsg = "收银单号不能为空！";
                return false;
            }
            try
            {
                // The insert reports the new identity through chargeID; a false result becomes an
                // exception so the caller's transaction can be rolled back.
                if (!chargeMasterObj.Insert(entity, trans, out chargeID))
                {
                    throw new Exception("添加收银单失败！");
                }
                // Written back so the caller's entity carries the new id after a successful Add.
                entity.Charge_ID = chargeID;
                // An empty list inserts nothing; a null list throws inside the try and is rethrown
                // wrapped.
                foreach (ChargeItemInfo item in entity.ChargeItems)
                {
                    // Any MasterID already on the item is overwritten, so every child points at
                    // the master row just inserted.
                    item.MasterID = chargeID;
                    if (!chargeItemObj.Insert(item, trans))
                    {
                        throw new Exception("添加收银明细失败！");
                    }
                }
                // Payments are inserted after all items, and gifts after all payments. The first
                // failed insert stops the rest, and earlier rows remain in the transaction until
                // the caller rolls back.
                foreach (ChargePaymentInfo payment in entity.Payments)
                {
                    payment.MasterID = chargeID;
                    if (!chargePaymentObj.Insert(payment, trans))
                    {
                        throw new Exception("添加收银支付方式失败！");
                    }
                }
                foreach (ChargeGiftInfo gift in entity.Gifts)
                {
                    gift.MasterID = chargeID;
                    if (!chargeGiftObj.Insert(gift, trans))
                    {
                        throw new Exception("添加收银赠品失败！");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // An item failure therefore reads CODE_PATH + "ChargeMaster.Add(...):" followed by
                // the item message.
                throw new Exception(CODE_PATH + "ChargeMaster.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得收银单主信息（不含明细）；不存在时 Charge_ID 为 0
        /// </summary>
        public ChargeMasterInfo GetEntity(int charge_ID)
        {
            try
            {
                // This overload never calls LoadDetails, so only the master fields are filled.
                return chargeMasterObj.GetEntity(charge_ID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得收银单；loadDetails 为 true 时同时载入消费明细、支付方式与赠品。不存在时 Charge_ID 为 0。
        /// </summary>
        public ChargeMasterInfo GetEntity(int charge_ID, bool loadDetails)
        {
            try
            {
                ChargeMasterInfo entity = chargeMasterObj.GetEntity(charge_ID);
                // The Charge_ID check skips the child queries for a missing bill, whose id is 0.
                if (loadDetails && entity.Charge_ID != 0)
                {
                    LoadDetails(entity);
                }
                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按业务单号取得收银单；loadDetails 为 true 时同时载入明细。不存在时 BizNo 为空。
        /// </summary>
        public ChargeMasterInfo GetEntityByBizNo(string bizNo, bool loadDetails)
        {
            try
            {
                ChargeMasterInfo entity = chargeMasterObj.GetEntityByBizNo(bizNo);
                // Same guard as GetEntity: a missing bill is recognised by Charge_ID 0, not by its
                // BizNo.
                if (loadDetails && entity.Charge_ID != 0)
                {
                    LoadDetails(entity);
                }
                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetEntityByBizNo(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Has no catch of its own. Errors surface in the calling GetEntity method and are wrapped
        /// there, on top of any prefix already added by GetChargeItems or GetChargePayments.
        /// </summary>
        private void LoadDetails(ChargeMasterInfo entity)
        {
            entity.ChargeItems = GetChargeItems(entity.Charge_ID);
            entity.Payments = GetChargePayments(entity.Charge_ID);
            List<ChargeGiftInfo> gifts = new List<ChargeGiftInfo>();
            // Gift rows are filtered by MasterID and read in ascending RID order; they are mapped
            // inline here, while items and payments go through the public methods.
            foreach (DataRow dr in chargeGiftObj.GetDataList("MasterID=" + entity.Charge_ID.ToString(), "RID ASC").Rows)
            {
                ChargeGiftInfo info = new ChargeGiftInfo();
                // RID and MasterID are converted without a DBNull test, so those columns must hold
                // values. Every other column is copied only when present, and otherwise the
                // property keeps its default.
                info.RID = Convert.ToInt32(dr["RID"]);
                info.MasterID = Convert.ToInt32(dr["MasterID"]);
                if (dr["Item_Code"] != DBNull.Value) { info.Item_Code = dr["Item_Code"].ToString(); }
                if (dr["Item_Name"] != DBNull.Value) { info.Item_Name = dr["Item_Name"].ToString(); }
                if (dr["Unit"] != DBNull.Value) { info.Unit = dr["Unit"].ToString(); }
                if (dr["Price"] != DBNull.Value) { info.Price = Convert.ToDecimal(dr["Price"]); }
                if (dr["Quantity"] != DBNull.Value) { info.Quantity = Convert.ToDecimal(dr["Quantity"]); }
                if (dr["Charges"] != DBNull.Value) { info.Charges = Convert.ToDecimal(dr["Charges"]); }
                if (dr["Gift_Type"] != DBNull.Value) { info.Gift_Type = dr["Gift_Type"].ToString(); }
                if (dr["Settle_Account_Flag"] != DBNull.Value) { info.Settle_Account_Flag = dr["Settle_Account_Flag"].ToString(); }
                gifts.Add(info);
            }
            // Replaces any gift list already on the entity; a table with no rows yields an empty
            // list, not null.
            entity.Gifts = gifts;
        }

        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return chargeMasterObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetDataList(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return chargeMasterObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetDataList(...):" + ex.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return chargeMasterObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 支付明细列表（每行一条支付记录，PayAmount 为该支付方式的金额）
        /// </summary>
        public DataTable GetPaymentDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return chargeMasterObj.GetPaymentDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetPaymentDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 当前筛选条件下的总消费额、总优惠、总应收、总实收
        /// </summary>
        public void GetTotalCharges(string sqlFilter, out decimal totalCosts, out decimal totalDiscounts, out decimal totalCharges, out decimal totalPayAmount)
        {
            try
            {
                // The four totals are assigned by the data layer; on failure the method throws, so
                // callers never read them.
                chargeMasterObj.GetTotalCharges(sqlFilter, out totalCosts, out totalDiscounts, out totalCharges, out totalPayAmount);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetTotalCharges(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 更新是否已开发票
        /// </summary>
        public bool UpdateInvoiceGivedFlag(int key, string invoiceGived)
        {
            try
            {
                // Takes no transaction, unlike UpdateBillStatus and UpdateCXBizNo, so this update
                // does not join a caller's transaction.
                return chargeMasterObj.UpdateInvoiceGivedFlag(key, invoiceGived);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.UpdateInvoiceGivedFlag(...):" + ex.Message);
            }
        }

        public List<ChargeItemInfo> GetChargeItems(int charge_ID)
        {
            try
            {
                // The filter is built from the integer id and ordered by RID; an id with no rows
                // gives an empty list.
                DataTable dtb = chargeItemObj.GetDataList("MasterID=" + charge_ID.ToString(), "RID ASC");
                List<ChargeItemInfo> list = new List<ChargeItemInfo>();
                foreach (DataRow dr in dtb.Rows)
                {
                    ChargeItemInfo info = new ChargeItemInfo();
                    // Same mapping rule as for gifts: RID and MasterID must hold values, and other
                    // null columns leave defaults.
                    info.RID = Convert.ToInt32(dr["RID"]);
                    info.MasterID = Convert.ToInt32(dr["MasterID"]);
                    if (dr["Item_Type"] != DBNull.Value) { info.Item_Type = dr["Item_Type"].ToString(); }
                    if (dr["Item_Category"] != DBNull.Value) { info.Item_Category = dr["Item_Category"].ToString(); }
                    if (dr["Item_Code"] != DBNull.Value) { info.Item_Code = dr["Item_Code"].ToString(); }
                    if (dr["Item_Name"] != DBNull.Value) { info.Item_Name = dr["Item_Name"].ToString(); }
                    if (dr["Unit"] != DBNull.Value) { info.Unit = dr["Unit"].ToString(); }
                    if (dr["Price"] != DBNull.Value) { info.Price = Convert.ToDecimal(dr["Price"]); }
                    if (dr["Quantity"] != DBNull.Value) { info.Quantity = Convert.ToDecimal(dr["Quantity"]); }
                    if (dr["Costs"] != DBNull.Value) { info.Costs = Convert.ToDecimal(dr["Costs"]); }
                    if (dr["Charges"] != DBNull.Value) { info.Charges = Convert.ToDecimal(dr["Charges"]); }
                    if (dr["Discounts"] != DBNull.Value) { info.Discounts = Convert.ToDecimal(dr["Discounts"]); }
                    if (dr["Discount_Desc"] != DBNull.Value) { info.Discount_Desc = dr["Discount_Desc"].ToString(); }
                    if (dr["Waiter_Code"] != DBNull.Value) { info.Waiter_Code = dr["Waiter_Code"].ToString(); }
                    if (dr["Waiter_Name"] != DBNull.Value) { info.Waiter_Name = dr["Waiter_Name"].ToString(); }
                    if (dr["Donate_Flag"] != DBNull.Value) { info.Donate_Flag = dr["Donate_Flag"].ToString(); }
                    if (dr["Settle_Account_Flag"] != DBNull.Value) { info.Settle_Account_Flag = dr["Settle_Account_Flag"].ToString(); }
                    list.Add(info);
                }
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetChargeItems(...):" + ex.Message);
            }
        }

        public List<ChargePaymentInfo> GetChargePayments(int charge_ID)
        {
            try
            {
                // Built the same way as the items: a MasterID filter, RID order, and nullable
                // columns copied only when present.
                DataTable dtb = chargePaymentObj.GetDataList("MasterID=" + charge_ID.ToString(), "RID ASC");
                List<ChargePaymentInfo> list = new List<ChargePaymentInfo>();
                foreach (DataRow dr in dtb.Rows)
                {
                    ChargePaymentInfo info = new ChargePaymentInfo();
                    info.RID = Convert.ToInt32(dr["RID"]);
                    info.MasterID = Convert.ToInt32(dr["MasterID"]);
                    if (dr["PayType_Code"] != DBNull.Value) { info.PayType_Code = dr["PayType_Code"].ToString(); }
                    if (dr["PayType_Name"] != DBNull.Value) { info.PayType_Name = dr["PayType_Name"].ToString(); }
                    if (dr["PayAmount"] != DBNull.Value) { info.PayAmount = Convert.ToDecimal(dr["PayAmount"]); }
                    if (dr["Certificate_No"] != DBNull.Value) { info.Certificate_No = dr["Certificate_No"].ToString(); }
                    list.Add(info);
                }
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetChargePayments(...):" + ex.Message);
            }
        }

        public bool UpdateBillStatus(int key, string billStatus, SqlTransaction trans)
        {
            try
            {
                // Runs in the caller's transaction, so the status change commits or rolls back
                // together with the caller's other writes.
                return chargeMasterObj.UpdateBillStatus(key, billStatus, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.UpdateBillStatus(...):" + ex.Message);
            }
        }

        public bool UpdateCXBizNo(int key, string cxBizNo, SqlTransaction trans)
        {
            try
            {
                // Likewise joins the caller's transaction; cxBizNo is passed to the data layer as
                // given.
                return chargeMasterObj.UpdateCXBizNo(key, cxBizNo, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.UpdateCXBizNo(...):" + ex.Message);
            }
        }
    }
}
