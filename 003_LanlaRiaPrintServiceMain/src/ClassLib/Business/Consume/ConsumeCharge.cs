/*
 * Builds a ConsumeChargeInfo for one checkout bill with two queries. The first reads the master
 * row, joined to its checked-out order for the guest count and to its table for the table RID,
 * plus a count of its item rows. The second reads the bill's payment rows. Master columns are
 * copied across with DBNull turned into zero, and each payment's amount is then added to the
 * bucket for its pay type code. Any database or conversion failure is rethrown as an Exception
 * that keeps only the original message behind the class path.
 */
using System;
using System.Data;
using LanlaRia.PrintService.Main.ClassLib.Config;
using LanlaRia.PrintService.Main.ClassLib.DataAccess;
using LanlaRia.PrintService.Main.ClassLib.Model;

namespace LanlaRia.PrintService.Main.ClassLib.Business.Consume
{
    /// <summary>
    /// Reads a checkout bill (va_Charge_Master with its payments) for the consume bill print.
    /// </summary>
    public class ConsumeCharge
    {
        private const string CODE_PATH = "Core.ConsumeCharge.";

        /// <summary>
        /// Static, so it is set before the instance field initializers below build their SQL from
        /// it.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;
        /// <summary>
        /// The LEFT JOINs keep the bill even when no matching order or table exists, leaving those
        /// columns DBNull. The subquery counts item rows, not quantities.
        /// </summary>
        private string SQL_GETENTITY = "SELECT m.*, o.Customer_Quantity, t.RID AS Table_RID, (SELECT COUNT(*) FROM " + Tb_Prefix + "Charge_Items i WHERE i.MasterID=m.Charge_ID) AS Item_Count"
            + " FROM " + Tb_Prefix + "Charge_Master m"
            + " LEFT JOIN " + Tb_Prefix + "Orders_CheckedOut o ON o.Order_No=m.Order_No"
            + " LEFT JOIN " + Tb_Prefix + "Tables t ON t.Table_No=m.Table_No AND t.Shop_Code=m.Shop_Code"
            + " WHERE m.Charge_ID=@Charge_ID";
        private string SQL_GETPAYMENTS = "SELECT PayType_Code, PayType_Name, PayAmount FROM " + Tb_Prefix + "Charge_Payments WHERE MasterID=@Charge_ID";

        // Pay type codes of the core (Enums.PayType); the other pay types print as cash.
        private const string PAYTYPE_WALLET = "1";
        private const string PAYTYPE_VOUCHER = "3";
        private const string PAYTYPE_DEBT = "4";
        private const string PAYTYPE_ALIPAY = "8";
        private const string PAYTYPE_WEIXIN = "9";

        /// <summary>The bill with the given Charge_ID; an empty one when there is none.</summary>
        public ConsumeChargeInfo GetEntity(int chargeID)
        {
            try
            {
                ConsumeChargeInfo info = new ConsumeChargeInfo();
                DataTable dtbMaster = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY,
                    SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, chargeID)).Tables[0];
                // A missing master row yields an all-default bill (zero amounts, null strings)
                // instead of null, and the payment query is skipped.
                if (dtbMaster.Rows.Count == 0) { return info; }

                DataRow row = dtbMaster.Rows[0];
                info.Charge_Code = row["BizNo"].ToString();
                info.Table_RID = row["Table_RID"] == DBNull.Value ? 0 : Convert.ToInt32(row["Table_RID"]);
                info.Charge_Date = Convert.ToDateTime(row["Operate_Date"]);
                info.PersonCount = row["Customer_Quantity"] == DBNull.Value ? 0 : Convert.ToInt32(row["Customer_Quantity"]);
                info.Item_Count = Convert.ToInt32(row["Item_Count"]);
                info.Discount_Amount = ToDecimal(row["Discounts"]);
                info.TotalActual_Amount = ToDecimal(row["Costs"]);
                info.Charge_Amount = ToDecimal(row["Charges"]);
                info.Pay_Amount = ToDecimal(row["PayAmount"]);
                info.Change_Amount = ToDecimal(row["ZL_Amount"]);
                info.Clerk_Name = row["Operator_Name"].ToString();
                info.Operator_Name = row["Operator_Name"].ToString();
                info.CardNo = row["CardNo"].ToString();
                int cardRID;
                // A missing or non-numeric MemberID gives 0; a DBNull value reads as an empty
                // string here.
                info.CardRID = int.TryParse(row["MemberID"].ToString(), out cardRID) ? cardRID : 0;
                // Only a bill whose Bill_Status and Bill_Type are both "1" counts as normal. Any
                // other value in either column marks it reversed.
                info.IsReversed = row["Bill_Status"].ToString() != "1" || row["Bill_Type"].ToString() != "1";

                DataTable dtbPayments = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, SQL_GETPAYMENTS,
                    SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, chargeID)).Tables[0];
                foreach (DataRow payment in dtbPayments.Rows)
                {
                    decimal amount = ToDecimal(payment["PayAmount"]);
                    // Amounts add up per code, so several rows of one type are summed. Payments
                    // with codes 1 (50), 9 (30) and 2 (20) give Card_Payment 50, WeiXin_Payment 30
                    // and Cash_Payment 20, because 2 falls to the default.
                    switch (payment["PayType_Code"].ToString())
                    {
                        case PAYTYPE_WALLET: info.Card_Payment += amount; break;
                        case PAYTYPE_VOUCHER: info.Mall_Coupon_Pay_Amount += amount; break;
                        case PAYTYPE_DEBT: info.Debt_Payment += amount; break;
                        case PAYTYPE_ALIPAY: info.Alipay_Payment += amount; break;
                        case PAYTYPE_WEIXIN: info.WeiXin_Payment += amount; break;
                        default: info.Cash_Payment += amount; break;
                    }
                }
                return info;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ConsumeCharge.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Shared by all amount columns: DBNull becomes 0, any other value is converted.
        /// </summary>
        private static decimal ToDecimal(object value)
        {
            return value == DBNull.Value ? 0m : Convert.ToDecimal(value);
        }
    }
}
