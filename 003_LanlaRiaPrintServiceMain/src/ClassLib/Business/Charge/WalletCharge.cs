/*
 * Business-layer access to wallet charge records, built on a data-access WalletCharge instance
 * that the constructor creates once. Single-record, list, count and total queries forward straight
 * to it, with filter and ordering text passed through unchanged. The GetList overloads fetch a
 * DataTable the same way and turn each row into a WalletChargeInfo through
 * ConvertDataTableToEntityList. Every public method catches any exception and rethrows a new
 * Exception whose message is CODE_PATH, a method tag and the inner message.
 */
using System;
using System.Collections.Generic;
using System.Data;

using LanlaRia.PrintService.Main.ClassLib.Model.Charge;


namespace LanlaRia.PrintService.Main.ClassLib.Business.Charge
{
    public class WalletCharge
    {
        private const string CODE_PATH = "Core.WalletCharge.";

        /// <summary>
        /// All methods share this object, so every query made through one WalletCharge instance
        /// goes through the same data-access object.
        /// </summary>
        private LanlaRia.PrintService.Main.ClassLib.DataAccess.Charge.WalletCharge walletChargeObj = null;

        public WalletCharge()
        {
            walletChargeObj = new LanlaRia.PrintService.Main.ClassLib.DataAccess.Charge.WalletCharge();
        }

        #region 单笔充值记录操作方法
        /// <summary>
        /// Looks the record up by its numeric RID and returns whatever the data-access call gives
        /// back, without changing it.
        /// </summary>
        public WalletChargeInfo GetEntity(int RID)
        {
            try
            {
                return walletChargeObj.GetEntity(RID);
            }
            catch (Exception ex)
            {
                // Produces e.g. "Core.WalletCharge.WalletCharge.GetEntity(...):" followed by the
                // inner message; the inner exception object itself is not attached.
                throw new Exception(CODE_PATH + "WalletCharge.GetEntity(...):"
                    + ex.Message);
            }
        }
        /// <summary>
        /// Same as GetEntity, but keyed by the business number string.
        /// </summary>
        public WalletChargeInfo GetEntityByBizNo(string bizNo)
        {
            try
            {
                return walletChargeObj.GetEntityByBizNo(bizNo);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetEntityByBizNo(...):"
                    + ex.Message);
            }
        }
        #endregion

        #region 充值记录列表操作方法
        /// <summary>
        /// Returns the raw DataTable with the filter and ordering text passed through unchanged.
        /// The GetList overloads wrap this same call.
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return walletChargeObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetDataList(...):"
                    + ex.Message);
            }
        }
        /// <summary>
        /// The paging values go to the data-access layer unchanged, and that layer decides how page
        /// number and size map to rows.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return walletChargeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetDataList(...):"
                    + ex.Message);
            }
        }
        /// <summary>
        /// Returns the data-access count for the filter text exactly as given.
        /// </summary>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return walletChargeObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetDataListCnt(...):"
                    + ex.Message);
            }
        }

        /// <summary>
        /// 获取充值记录统计
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="totalCharges"></param>
        /// <param name="totalDonate"></param>
        public void GetTotalCharges(string sqlFilter, out decimal totalCharges, out decimal totalDonate)
        {
            try
            {
                // Only the data-access call writes the two totals. If it throws, the rethrow means
                // the caller receives no values.
                walletChargeObj.GetTotalCharges(sqlFilter, out totalCharges, out totalDonate);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetTotalCharges(...):"
                    + ex.Message);
            }
        }
        #endregion

        #region 充值记录集合操作方法
        public List<WalletChargeInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Errors from the row mapping below also land in this catch and get the GetList
                // tag.
                DataTable dtb = walletChargeObj.GetDataList(sqlCondition, orderBy);
                // The paged overload uses the same conversion, so both overloads fill the same
                // fields from the same columns.
                List<WalletChargeInfo> list = ConvertDataTableToEntityList(dtb);
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetList(...):"
                    + ex.Message);
            }
        }
        /// <summary>
        /// Paged variant: the same mapping, applied only to the rows of the requested page.
        /// </summary>
        public List<WalletChargeInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = walletChargeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<WalletChargeInfo> list = ConvertDataTableToEntityList(dtb);
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "WalletCharge.GetList(...):"
                    + ex.Message);
            }
        }
        /// <summary>
        /// Builds one WalletChargeInfo per row. An empty table gives an empty list, never null.
        /// Every column read below must exist in the table, or the DataRow indexer throws
        /// ArgumentException.
        /// </summary>
        private List<WalletChargeInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<WalletChargeInfo> list = new List<WalletChargeInfo>();
            WalletChargeInfo info = null;
            for (int iRow = 0; iRow < dtb.Rows.Count; iRow++)
            {
                // A new object per row is needed here. Reusing one instance would make every list
                // entry the same object, holding the last row's values.
                info = new WalletChargeInfo();

                DataRow dtRow = dtb.Rows[iRow];
                // A DBNull column is skipped, and that property keeps whatever value the freshly
                // built object has. For example, a row with RID 7 and a null Remark sets RID to 7
                // and leaves Remark untouched.
                if (dtRow["RID"] != DBNull.Value)
                {
                    info.RID = Convert.ToInt32(dtRow["RID"]);
                }
                if (dtRow["CardNo"] != DBNull.Value)
                {
                    info.CardNo = dtRow["CardNo"].ToString();
                }
                if (dtRow["MemberID"] != DBNull.Value)
                {
                    info.MemberID = dtRow["MemberID"].ToString();
                }
                if (dtRow["Name"] != DBNull.Value)
                {
                    info.Name = dtRow["Name"].ToString();
                }
                if (dtRow["Sex"] != DBNull.Value)
                {
                    info.Sex = dtRow["Sex"].ToString();
                }
                if (dtRow["MobileNo"] != DBNull.Value)
                {
                    info.MobileNo = dtRow["MobileNo"].ToString();
                }
                if (dtRow["BizNo"] != DBNull.Value)
                {
                    info.BizNo = dtRow["BizNo"].ToString();
                }
                if (dtRow["Charge_Date"] != DBNull.Value)
                {
                    // Convert.ToDateTime accepts a DateTime value or parses a string. Text it
                    // cannot parse throws FormatException.
                    info.Charge_Date = Convert.ToDateTime(dtRow["Charge_Date"]);
                }
                if (dtRow["Operator_Code"] != DBNull.Value)
                {
                    info.Operator_Code = dtRow["Operator_Code"].ToString();
                }
                if (dtRow["Operator_Name"] != DBNull.Value)
                {
                    info.Operator_Name = dtRow["Operator_Name"].ToString();
                }
                if (dtRow["Shop_Code"] != DBNull.Value)
                {
                    info.Shop_Code = dtRow["Shop_Code"].ToString();
                }
                if (dtRow["PayType_Code"] != DBNull.Value)
                {
                    info.PayType_Code = dtRow["PayType_Code"].ToString();
                }
                if (dtRow["PayType_Name"] != DBNull.Value)
                {
                    info.PayType_Name = dtRow["PayType_Name"].ToString();
                }
                if (dtRow["Pay_Amount"] != DBNull.Value)
                {
                    // Amount columns go through Convert.ToDecimal, so numeric types such as double
                    // or int are converted rather than cast.
                    info.Pay_Amount = Convert.ToDecimal(dtRow["Pay_Amount"]);
                }
                if (dtRow["Charge_Type"] != DBNull.Value)
                {
                    info.Charge_Type = dtRow["Charge_Type"].ToString();
                }
                if (dtRow["Donate_Amount"] != DBNull.Value)
                {
                    info.Donate_Amount = Convert.ToDecimal(dtRow["Donate_Amount"]);
                }
                if (dtRow["Charge_Amount"] != DBNull.Value)
                {
                    info.Charge_Amount = Convert.ToDecimal(dtRow["Charge_Amount"]);
                }
                if (dtRow["Account_Balance"] != DBNull.Value)
                {
                    info.Account_Balance = Convert.ToDecimal(dtRow["Account_Balance"]);
                }
                if (dtRow["Remark"] != DBNull.Value)
                {
                    info.Remark = dtRow["Remark"].ToString();
                }
                if (dtRow["Bill_Status"] != DBNull.Value)
                {
                    info.Bill_Status = dtRow["Bill_Status"].ToString();
                }
                if (dtRow["Bill_Type"] != DBNull.Value)
                {
                    info.Bill_Type = dtRow["Bill_Type"].ToString();
                }
                if (dtRow["BCX_BizNo"] != DBNull.Value)
                {
                    info.BCX_BizNo = dtRow["BCX_BizNo"].ToString();
                }
                if (dtRow["CX_BizNo"] != DBNull.Value)
                {
                    info.CX_BizNo = dtRow["CX_BizNo"].ToString();
                }
                if (dtRow["Settle_Account_Flag"] != DBNull.Value)
                {
                    info.Settle_Account_Flag = dtRow["Settle_Account_Flag"].ToString();
                }
                // The entry is added only after all columns are read, so the list order matches
                // the DataTable row order.
                list.Add(info);
            }
            return list;
        }
        #endregion
    }
    
}
