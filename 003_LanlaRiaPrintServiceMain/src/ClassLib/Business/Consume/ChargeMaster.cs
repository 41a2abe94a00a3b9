/*
 * Business-layer front for charge records: a charge master row keyed by an integer ID, with its
 * item rows and payment rows. Each table is read through its own data-access object, made once in
 * the constructor. Most public methods forward a single call and return its result unchanged.
 * GetChargeItems and GetChargePayments instead fetch the rows for one MasterID and copy them
 * column by column into model objects. The update methods take the caller's SqlTransaction and
 * pass it straight through, so the caller decides when to begin, commit or roll back. Every public
 * method turns any failure into a new Exception whose message starts with CODE_PATH.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;

using LanlaRia.PrintService.Main.ClassLib.DataAccess.Consume;
using LanlaRia.PrintService.Main.ClassLib.Model.Consume;
using LanlaRia.PrintService.Main.ClassLib.Model.MainBiz;


namespace LanlaRia.PrintService.Main.ClassLib.Business.Consume
{
    /// <summary>
    /// Keeps only the data-access objects made in the constructor and caches no results, so each
    /// call queries the data layer again.
    /// </summary>
    public class ChargeMaster
    {
        /// <summary>
        /// 代码路径
        /// </summary>
        private const string CODE_PATH = "Core.ChargeMaster.";

        /// <summary>
        /// Access to the charge master table; it also serves the payment-type list in
        /// GetPaymentDataList.
        /// </summary>
        private ClassLib.DataAccess.Consume.ChargeMaster chargeMasterObj;
        /// <summary>
        /// Access to item rows, which are linked to their master through the MasterID column.
        /// </summary>
        private ClassLib.DataAccess.Consume.ChargeItem chargeItemObj;
        private ClassLib.DataAccess.Consume.ChargeGift chargeGiftObj;
        /// <summary>
        /// Access to payment rows, which are linked to their master through MasterID in the same
        /// way as items.
        /// </summary>
        private ClassLib.DataAccess.Consume.ChargePayment chargePaymentObj;


        // 构造方法
        public ChargeMaster()
        {
            // All four objects are built before any method can run, so the methods use them
            // without null checks. An exception from any of these constructors propagates out of
            // this constructor.
            this.chargeMasterObj = new ClassLib.DataAccess.Consume.ChargeMaster();
            this.chargeItemObj = new ClassLib.DataAccess.Consume.ChargeItem();
            this.chargeGiftObj = new ClassLib.DataAccess.Consume.ChargeGift();
            this.chargePaymentObj = new ClassLib.DataAccess.Consume.ChargePayment();
        }


        /// <summary>
        /// 描述: 更新业务编码
        /// </summary>
        /// <param name="bizNo"></param>
        /// <param name="chargeID"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        public bool UpdateBizNo(string bizNo, int chargeID, SqlTransaction trans)
        {
            // The update runs on the caller's transaction. This method neither commits nor rolls
            // back, so the change only lasts if the caller commits trans.
            try
            {
                return chargeMasterObj.UpdateBizNo(bizNo, chargeID, trans);
            }
            catch (Exception err)
            {
                // The new exception keeps only the prefix and the original message text. The
                // original exception is not attached as InnerException, so its type and stack
                // trace do not reach the caller.
                throw new Exception(CODE_PATH + "ChargeGift.UpdateBizNo(...):" + err.Message);
            }
        }


        /// <summary>
        /// 描述: 更新买单状态
        /// </summary>
        /// <param name="key"></param>
        /// <param name="billStatus"></param>
        /// <returns></returns>
        public bool UpdateBillStatus(int key, string billStatus, SqlTransaction trans)
        {
            try
            {
                // billStatus is passed on without any check here; which values are accepted is up
                // to the data layer.
                return chargeMasterObj.UpdateBillStatus(key, billStatus, trans);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.UpdateBillStatus(...):" + err.Message);
            }
        }


        /// <summary>
        /// 描述: 更新虚单编码
        /// </summary>
        /// <param name="key"></param>
        /// <param name="cxBizNo"></param>
        /// <returns></returns>
        public bool UpdateCXBizNo(int key, string cxBizNo, SqlTransaction trans)
        {
            try
            {
                // Uses the same transaction rule as UpdateBizNo: the write joins the caller's
                // trans and is not committed here.
                return chargeMasterObj.UpdateCXBizNo(key, cxBizNo, trans);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.UpdateCXBizNo(...):" + err.Message);
            }
        }


        /// <summary>
        /// 描述: 获取类实体
        /// </summary>
        /// <param name="charge_ID"></param>
        /// <returns></returns>
        public ChargeMasterInfo GetEntity(int charge_ID)
        {
            try
            {
                // Whatever the data layer returns for this ID is handed back as is; no check for a
                // missing record is made at this level.
                return chargeMasterObj.GetEntity(charge_ID);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeBookMaster.GetEntity(...):" + err.Message);
            }
        }


        /// <summary>
        /// 描述: 获取类实体
        /// </summary>
        /// <param name="bizNo"></param>
        /// <returns></returns>
        public ChargeMasterInfo GetEntityByBizNo(string bizNo)
        {
            try
            {
                // Looks up by business code string instead of by integer ID; the code is forwarded
                // without trimming or validation.
                return chargeMasterObj.GetEntityByBizNo(bizNo);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetEntityByBizNo(...):" + err.Message);
            }
        }


        /// <summary>
        /// 描述: 获取数据列表
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // sqlFilter and orderBy are handed over unchanged. They must already be valid SQL
                // fragments, with any literal values quoted by the caller.
                return chargeMasterObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeBookMaster.GetDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 分页获取数据列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize,
            string sqlFilter, string orderBy)
        {
            try
            {
                // currPage and pageSize are forwarded without range checks. Their base and limits
                // are whatever the data layer applies.
                return chargeMasterObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeBookMaster.GetDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取数据列表条数
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Takes the same kind of free-form filter as GetDataList and forwards it
                // unchanged.
                return chargeMasterObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeBookMaster.GetDataListCnt(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取款项
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="totalCosts"></param>
        /// <param name="totalDiscounts"></param>
        /// <param name="totalCharges"></param>
        /// <param name="totalPayAmount"></param>
        /// <returns></returns>
        public void GetTotalCharges(string sqlFilter, out decimal totalCosts,
            out decimal totalDiscounts, out decimal totalCharges, out decimal totalPayAmount)
        {
            try
            {
                // The four totals come back only through out parameters. If the call throws, the
                // exception replaces the return, so the caller never reads any of them.
                chargeMasterObj.GetTotalCharges(sqlFilter, out totalCosts, out totalDiscounts, out totalCharges, out totalPayAmount);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetTotalCharges(...):" + err.Message);
            }
        }

        
        /// <summary>
        /// 描述: 获取列表
        /// </summary>
        /// <returns></returns>
        public List<ChargeItemInfo> GetChargeItems(int charge_ID)
        {
            try
            {
                // charge_ID is an int, so the filter needs no quoting: 42 gives "MasterID=42".
                // Rows are sorted by ascending RID, and that sets the order of the list.
                DataTable dtb = chargeItemObj.GetDataList("MasterID=" + charge_ID.ToString(), "RID ASC");
                List<ChargeItemInfo> lst = new List<ChargeItemInfo>();
                ChargeItemInfo info = null;
                // An empty table gives an empty list, never null.
                for (int i = 0; i < dtb.Rows.Count; i++)
                {
                    // A new object is made for each row, so list entries never share one instance.
                    info = new ChargeItemInfo();

                    DataRow dr = dtb.Rows[i];

                    // A column is read only when it is not DBNull, so a NULL leaves the property
                    // at its default. A column missing from the table makes the indexer throw, and
                    // the catch below wraps that error.
                    if (dr["RID"] != System.DBNull.Value) info.RID = Convert.ToInt32(dr["RID"]);
                    if (dr["MasterID"] != System.DBNull.Value) info.MasterID = Convert.ToInt32(dr["MasterID"]);
                    if (dr["Item_Type"] != System.DBNull.Value) info.Item_Type = dr["Item_Type"].ToString();
                    if (dr["Item_Code"] != System.DBNull.Value) info.Item_Code = dr["Item_Code"].ToString();
                    if (dr["Item_Name"] != System.DBNull.Value) info.Item_Name = dr["Item_Name"].ToString();
                    if (dr["Unit"] != System.DBNull.Value) info.Unit = dr["Unit"].ToString();
                    if (dr["Price"] != System.DBNull.Value) info.Price = Convert.ToDecimal(dr["Price"]);
                    if (dr["Quantity"] != System.DBNull.Value) info.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    // Three amount columns carry an Item prefix in the table but map to Costs,
                    // Charges and Discounts. Item_Settle_Account_Flag maps to Settle_Account_Flag
                    // in the same way. Renaming either side means changing these lines.
                    if (dr["ItemCosts"] != System.DBNull.Value) info.Costs = Convert.ToDecimal(dr["ItemCosts"]);
                    if (dr["ItemCharges"] != System.DBNull.Value) info.Charges = Convert.ToDecimal(dr["ItemCharges"]);
                    if (dr["ItemDiscounts"] != System.DBNull.Value) info.Discounts = Convert.ToDecimal(dr["ItemDiscounts"]);
                    if (dr["Discount_Desc"] != System.DBNull.Value) info.Discount_Desc = dr["Discount_Desc"].ToString();
                    if (dr["Item_Settle_Account_Flag"] != System.DBNull.Value) info.Settle_Account_Flag = dr["Item_Settle_Account_Flag"].ToString();

                    lst.Add(info);

                }

                return lst;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargekMaster.GetChargeItems(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetChargeItemDataList(int charge_ID)
        {
            try
            {
                // Runs the same MasterID query as GetChargeItems but returns the raw table,
                // keeping every column the data layer selects.
                return chargeItemObj.GetDataList("MasterID=" + charge_ID.ToString(), "RID ASC");
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargekMaster.GetChargeItemDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 分页获取数据列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetChargeItemDataList(int currPage, int pageSize,
            string sqlFilter, string orderBy)
        {
            try
            {
                // Unlike the ID-based overload, the filter here is free-form, so the rows are not
                // limited to one master.
                return chargeItemObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargekMaster.GetChargeItemDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取数据列表条数
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetChargeItemDataListCnt(string sqlFilter)
        {
            try
            {
                return chargeItemObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeBookMaster.GetChargeItemDataListCnt(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取款项
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="totalCharges"></param>
        /// <returns></returns>
        public void GetChargeItemTotalCharges(string sqlFilter, out decimal totalCharges)
        {
            try
            {
                // Only one total is available at item level. It is computed by the data layer over
                // the rows matching sqlFilter.
                chargeItemObj.GetTotalCharges(sqlFilter, out totalCharges);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeItem.GetChargeItemTotalCharges(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取列表
        /// </summary>
        /// <returns></returns>
        public List<ChargePaymentInfo> GetChargePayments(int charge_ID)
        {
            try
            {
                // Follows the same pattern as GetChargeItems: one query for master charge_ID in
                // ascending RID order, and one new model object per row.
                DataTable dtb = chargePaymentObj.GetDataList("MasterID=" + charge_ID.ToString(), "RID ASC");
                List<ChargePaymentInfo> lst = new List<ChargePaymentInfo>();
                ChargePaymentInfo info = null;
                for (int i = 0; i < dtb.Rows.Count; i++)
                {
                    info = new ChargePaymentInfo();

                    DataRow dr = dtb.Rows[i];

                    // DBNull columns are skipped and leave their properties unset. A missing
                    // column throws and is wrapped by the catch below.
                    if (dr["RID"] != System.DBNull.Value) info.RID = Convert.ToInt32(dr["RID"]);
                    if (dr["MasterID"] != System.DBNull.Value) info.MasterID = Convert.ToInt32(dr["MasterID"]);
                    if (dr["PayType_Code"] != System.DBNull.Value) info.PayType_Code = dr["PayType_Code"].ToString();
                    if (dr["PayType_Name"] != System.DBNull.Value) info.PayType_Name = dr["PayType_Name"].ToString();
                    if (dr["PayAmount"] != System.DBNull.Value) info.PayAmount = Convert.ToDecimal(dr["PayAmount"]);
                    if (dr["Certificate_No"] != System.DBNull.Value) info.Certificate_No = dr["Certificate_No"].ToString();

                    lst.Add(info);

                }

                return lst;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargekMaster.GetChargePayments(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取支付方式列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetPaymentDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // The query goes through the master data-access object, not chargePaymentObj.
                // Filter and order are forwarded unchanged.
                return chargeMasterObj.GetPaymentDataList(sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "ChargeMaster.GetPaymentDataList(...):" + err.Message);
            }
        }

    }
}
