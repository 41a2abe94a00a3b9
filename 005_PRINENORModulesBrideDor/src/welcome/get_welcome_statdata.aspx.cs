/*
 * Answers a request with one flat JSON object of shop statistics for two past days, the day before
 * yesterday and yesterday. LoadData runs the same four passes for each day over consume-charge
 * payments, member wallet top-ups, point-card top-ups and wallet withdrawals. Each pass is
 * filtered by the escaped shop code and a one-day window, and adds into statInfo_qr for the first
 * day and statInfo_zr for the second. It also counts new members per day and members whose
 * birthday is today. BuildResult turns both accumulators and hysrsl into string fields, and
 * Page_Load writes that text, or "error" if anything throws, and ends the response.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Charge;
using PRINENOR.Modules.BrideDor.Core.Business.Consume;
using PRINENOR.Modules.BrideDor.Core.Business.PointCard;
using PRINENOR.Modules.BrideDor.Core.Enums;
using static PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;
using System.Globalization;

namespace PRINENOR.Modules.BrideDor.welcome
{
    /// <summary>
    /// 数据统计start
    /// </summary>
    public partial class get_welcome_statdata : BasePage_Edit
    {
        /// <summary>
        /// Accumulator for the window that starts two days before today; every qr_ key in the
        /// output is read from it.
        /// </summary>
        private WelcomeStatInfo statInfo_qr = new WelcomeStatInfo();
        /// <summary>
        /// Accumulator for yesterday's window, filled by the second half of LoadData and read for
        /// every zr_ key.
        /// </summary>
        private WelcomeStatInfo statInfo_zr = new WelcomeStatInfo();
        /// <summary>
        /// Count of members whose birthday is today, kept as text because it goes straight into the
        /// output; it stays "0" until LoadData sets it.
        /// </summary>
        private string hysrsl="0";


        /// <summary>
        /// Any exception from the queries or conversions, such as Convert.ToDecimal meeting a
        /// DBNull amount, turns the reply into the plain body "error", and Response.End stops the
        /// request there, so the normal write below is reached only when LoadData succeeds.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            string back = string.Empty;
            try
            {
                back = LoadData();
            }
            catch (Exception)
            {
                Response.Write("error");
                Response.End();
            }
            Response.Write(back);
            Response.End();
        }

        /// <summary>
        /// 获取首页相应统计数据
        /// </summary>
        /// <returns></returns>
        private string LoadData()
        {
            //首先获取当前的时间            
            DateTime date_q = DateTime.Today.AddDays(-2);
            // Each day is the half-open range from its midnight to the next midnight, compared
            // with >= and <, so a record stamped exactly at midnight falls into only one of the
            // two days.
            DateTime date_z = DateTime.Today.AddDays(-1);

            string stime = null;
            string etime = null;

            // Single quotes in the shop code are doubled once here, and the result is pasted into
            // every shop-filtered where clause below.
            string shop_code = EscapeSql(ShopCode);

            Member m = new Member();
            WalletCharge wallet_charge = new WalletCharge();
            WalletWithdraw wallet_withdraw = new WalletWithdraw();
            PointCardCharge pointcard_charge = new PointCardCharge();            
            ChargeMaster charge_bll = new ChargeMaster();

            //时间设为前日
            stime = DateHelper.GetLongTimeString_PrecisionToMinute(date_q);
            // The end bound is the start plus one day, so the first window ends exactly where
            // yesterday's window begins.
            etime = DateHelper.GetLongTimeString_PrecisionToMinute(date_q.AddDays(1));

            //① 徽章收款（财）=【堂食订单消费】（含现金支付+微信+支付宝+银行卡消费）
            //+【外卖订单消费】（含现金支付+微信+支付宝+银行卡消费）+【自由消费】（含现金支付+微信+支付宝+银行卡消费）
            //如果支付方式是现金，相应加到现金收款上去

            //② 营业外收入=【系统会员储值】（含现金支付+微信+支付宝+银行卡储值）
            //+【积分卡充值】（含现金充值+微信扫码+微信公众+支付宝+银行）
            //+【系统会员提现】（含现金支付+微信+支付宝+银行卡提现）
            //如果支付方式是现金，相应加到现金收款上去
             
            string where_clause = "Shop_Code='" + shop_code
                + "' AND Operate_Date>='" + stime
                + "' AND Operate_Date<'" + etime + "' AND (Charge_Biz_Type='"          
                + ChargeBizType.NormalConsumeCharge.ToString("d") + "' OR Charge_Biz_Type='"
                + ChargeBizType.SimpleConsumeCharge.ToString("d") + "' OR Charge_Biz_Type='"
                + ChargeBizType.NormalConsumeCharge.ToString("d") + "') ";
            DataTable dt = new DataTable();            
            // The result has one row per payment of the selected charges, ordered by Charge_ID.
            // Rows are read by column name, so it must carry PayAmount, Order_Type, PayType_Code
            // and Charge_ID, and a missing column throws and ends in "error".
            dt = charge_bll.GetPaymentDataList(where_clause, "Charge_ID ASC");
        
            
            // One charge can have several payment rows. Each row adds to the totals, and each
            // dine-in or takeaway charge adds one to the order count, however many rows it has. For
            // example, a dine-in bill paid 30 cash plus 20 by card gives 50 in
            // Diannei_ConsumeAmount, a count of 1 and 30 in CashAmount.
            HashSet<string> counted_qr = new HashSet<string>();
            HashSet<string> counted_zr = new HashSet<string>();
            foreach (DataRow dr in dt.Rows)
            {
                // A DBNull PayAmount makes Convert.ToDecimal throw, which aborts the whole page
                // into the "error" reply rather than skipping the row.
                decimal pay_amount = Convert.ToDecimal(dr["PayAmount"]);
                string bill_type = dr["Bill_Type"].ToString();
                string bill_status = dr["Bill_Status"].ToString();
                string pay_type = dr["PayType_Code"].ToString();
                // A DBNull Order_Type becomes an empty string here, so such rows take the
                // free-consumption branch below.
                string order_type =dr["Order_Type"].ToString();

                    //销售统计
                    //总消费                  
                    statInfo_qr.TotalConsumeAmount += pay_amount;
                    //未填写堂食外带标识的视作自由消费
                    if (String.IsNullOrEmpty(order_type) || order_type == OrderType.NoOrder.ToString("d"))
                    {
                        // This branch and the two below are exclusive. A row whose Order_Type
                        // matches none of them adds only to TotalConsumeAmount, and to CashAmount
                        // if paid in cash, so the total can exceed the sum of the three
                        // sub-totals.
                        statInfo_qr.Ziyou_ConsumeAmount += pay_amount;
                        
                    }
                    else if (order_type == OrderType.Dianneixiaofei.ToString("d"))
                    {
                        statInfo_qr.Diannei_ConsumeAmount += pay_amount;
                        // counted_qr is shared by dine-in and takeaway, so a Charge_ID is counted
                        // once, under whichever branch first sees it. Rows of the same charge
                        // after the first add money but not count.
                        if (counted_qr.Add(dr["Charge_ID"].ToString()))
                            statInfo_qr.Diannei_kaidan_Quantity += 1;
                    }
                    else if (order_type == OrderType.Waimai.ToString("d"))
                    {
                        statInfo_qr.Waimai_ConsumeAmount += pay_amount;
                        if (counted_qr.Add(dr["Charge_ID"].ToString()))
                            statInfo_qr.Waimai_kaidan_Quantity += 1;
                    }

                    //现金
                    if (pay_type == PayType.Cash.ToString("d"))
                    {
                        // Cash is taken from every consume row whatever its order type. With cash
                        // top-ups added and cash withdrawals subtracted below, it gives the day's
                        // net cash: for example, 100 cash sales plus a 50 cash wallet top-up minus
                        // a 30 cash withdrawal leaves 120. It can go negative.
                        statInfo_qr.CashAmount += pay_amount;
                    }
            }

            //增加会员
            statInfo_qr.NewMemberQuantity = m.GetMemberDataListCnt("Shop_Code='" + shop_code
                + "' AND Operate_Date>='" + stime
                + "' AND Operate_Date<'" + etime + "'");

            //充值（包含系统会员储值、积分卡充值）（营业外）
           
            //充值（系统会员储值）（营业外）
            DataTable dt1 = wallet_charge.GetDataList("Shop_Code='" + shop_code
                + "' AND Charge_Date>='" + stime
                + "' AND Charge_Date<'" + etime + "'", "RID ASC");

            // Each member wallet top-up in the window adds its Pay_Amount to WalletChargeAmount
            // whatever the payment type, and only cash top-ups also reach CashAmount.
            foreach (DataRow dr1 in dt1.Rows)
            {
                decimal pay_amount = Convert.ToDecimal(dr1["Pay_Amount"]);
                decimal donate_amount = Convert.ToDecimal(dr1["Donate_Amount"]);
                string pay_type = dr1["PayType_Code"].ToString();
                string pay_name = dr1["PayType_Name"].ToString();

                statInfo_qr.WalletChargeAmount += pay_amount;
                if (pay_type == PayType.Cash.ToString("d"))
                {
                    statInfo_qr.CashAmount += pay_amount;
                }
            }

            //积分卡充值（营业外）
            DataTable dt2 = pointcard_charge.GetDataList("Shop_Code='" + shop_code
                + "' AND Charge_Date>='" + stime
                + "' AND Charge_Date<'" + etime + "'", "RID ASC");

            // Point-card top-ups follow the same rule as wallet top-ups, going into their own
            // total, PointCardChargeAmount.
            foreach (DataRow dr2 in dt2.Rows)
            {
                decimal pay_amount = Convert.ToDecimal(dr2["Pay_Amount"]);
                string bill_type = dr2["Bill_Type"].ToString();
                string bill_status = dr2["Bill_Status"].ToString();
                string pay_type = dr2["PayType_Code"].ToString();
                string pay_name = dr2["PayType_Name"].ToString();

                statInfo_qr.PointCardChargeAmount += pay_amount;
                if (pay_type == PayType.Cash.ToString("d"))
                {
                    statInfo_qr.CashAmount += pay_amount; //积分卡充值需要入账上现金
                }
            }

            //提现（系统会员提现）（营业外）
            DataTable dt3 = wallet_withdraw.GetDataList("Shop_Code='" + shop_code
                + "' AND Withdraw_Date>='" + stime
                + "' AND Withdraw_Date<'" + etime + "'", "RID ASC");

            foreach (DataRow dr3 in dt3.Rows)
            {             
                // A withdrawal adds to the positive WithdrawAmount total, and a cash one also
                // lowers CashAmount, so a 30 cash withdrawal gives WithdrawAmount 30 and
                // CashAmount 30 less.
                decimal pay_amount = Convert.ToDecimal(dr3["Withdraw_Amount"]);
                string pay_type = dr3["PayType_Code"].ToString();
                string pay_name = dr3["PayType_Name"].ToString();

                statInfo_qr.WithdrawAmount += pay_amount;
                if (pay_type == PayType.Cash.ToString("d"))
                {
                    statInfo_qr.CashAmount -= pay_amount; //提现现金
                }
            }

            //时间设为昨日
            stime = DateHelper.GetLongTimeString_PrecisionToMinute(date_z);
            // From here the same four passes repeat with yesterday's window and write into
            // statInfo_zr. dt, dt1, dt2 and dt3 are overwritten, so nothing from the first day is
            // read after this point.
            etime = DateHelper.GetLongTimeString_PrecisionToMinute(date_z.AddDays(1));

            where_clause = "Shop_Code='" + shop_code
                + "' AND Operate_Date>='" + stime
                + "' AND Operate_Date<'" + etime + "' AND (Charge_Biz_Type='"
                + ChargeBizType.NormalConsumeCharge.ToString("d") + "' OR Charge_Biz_Type='"
                + ChargeBizType.SimpleConsumeCharge.ToString("d") + "' OR Charge_Biz_Type='"
                + ChargeBizType.NormalConsumeCharge.ToString("d") + "') ";
            dt = charge_bll.GetPaymentDataList(where_clause, "Charge_ID ASC");
            
            foreach (DataRow dr in dt.Rows)
            {
                decimal pay_amount = Convert.ToDecimal(dr["PayAmount"]);
                string bill_type = dr["Bill_Type"].ToString();
                string bill_status = dr["Bill_Status"].ToString();
                string pay_type = dr["PayType_Code"].ToString();
                string order_type = dr["Order_Type"].ToString();

                    //消费统计
                    statInfo_zr.TotalConsumeAmount += pay_amount;
                    //未填写堂食外带标识的视作自由消费
                    if (String.IsNullOrEmpty(order_type) || order_type == OrderType.NoOrder.ToString("d"))
                    {
                        statInfo_zr.Ziyou_ConsumeAmount += pay_amount;
                    }
                    else if (order_type == OrderType.Dianneixiaofei.ToString("d"))
                    {
                        statInfo_zr.Diannei_ConsumeAmount += pay_amount;
                        // counted_zr is a separate set from counted_qr, so a charge with payment
                        // rows in both windows is counted once on each day.
                        if (counted_zr.Add(dr["Charge_ID"].ToString()))
                            statInfo_zr.Diannei_kaidan_Quantity += 1;
                    }
                    else if (order_type == OrderType.Waimai.ToString("d"))
                    {
                        statInfo_zr.Waimai_ConsumeAmount += pay_amount;
                        if (counted_zr.Add(dr["Charge_ID"].ToString()))
                            statInfo_zr.Waimai_kaidan_Quantity += 1;
                    }

                    //现金
                    if (pay_type == PayType.Cash.ToString("d"))
                    {
                        // Yesterday's CashAmount is built the same way as the first day's: cash
                        // consume rows and cash top-ups add, and cash withdrawals below subtract.
                        statInfo_zr.CashAmount += pay_amount;
                    }
            }

            //增加会员
            statInfo_zr.NewMemberQuantity = m.GetMemberDataListCnt("Shop_Code='" + shop_code
                + "' AND Operate_Date>='" + stime
                + "' AND Operate_Date<'" + etime + "'");

            //充值（包含系统会员储值、积分卡充值）（营业外）

            //充值（系统会员储值）（营业外）
            dt1 = wallet_charge.GetDataList("Shop_Code='" + shop_code
                + "' AND Charge_Date>='" + stime
                + "' AND Charge_Date<'" + etime + "'", "RID ASC");

            foreach (DataRow dr1 in dt1.Rows)
            {
                decimal pay_amount = Convert.ToDecimal(dr1["Pay_Amount"]);
                decimal donate_amount = Convert.ToDecimal(dr1["Donate_Amount"]);
                string pay_type = dr1["PayType_Code"].ToString();
                string pay_name = dr1["PayType_Name"].ToString();

                statInfo_zr.WalletChargeAmount += pay_amount;
                if (pay_type == PayType.Cash.ToString("d"))
                {
                    statInfo_zr.CashAmount += pay_amount;
                }
            }

            //积分卡充值（营业外）
            dt2 = pointcard_charge.GetDataList("Shop_Code='" + shop_code
                + "' AND Charge_Date>='" + stime
                + "' AND Charge_Date<'" + etime + "'", "RID ASC");

            foreach (DataRow dr2 in dt2.Rows)
            {
                decimal pay_amount = Convert.ToDecimal(dr2["Pay_Amount"]);
                string bill_type = dr2["Bill_Type"].ToString();
                string bill_status = dr2["Bill_Status"].ToString();
                string pay_type = dr2["PayType_Code"].ToString();
                string pay_name = dr2["PayType_Name"].ToString();

                statInfo_zr.PointCardChargeAmount += pay_amount;
                if (pay_type == PayType.Cash.ToString("d"))
                {
                    statInfo_zr.CashAmount += pay_amount; //积分卡充值需要入账上现金
                }
            }

            //提现（系统会员提现）（营业外）
            dt3 = wallet_withdraw.GetDataList("Shop_Code='" + shop_code
                + "' AND Withdraw_Date>='" + stime
                + "' AND Withdraw_Date<'" + etime + "'", "RID ASC");

            foreach (DataRow dr3 in dt3.Rows)
            {                
                decimal pay_amount = Convert.ToDecimal(dr3["Withdraw_Amount"]);
                string pay_type = dr3["PayType_Code"].ToString();
                string pay_name = dr3["PayType_Name"].ToString();

                statInfo_zr.WithdrawAmount += pay_amount;
                if (pay_type == PayType.Cash.ToString("d"))
                {
                    statInfo_zr.CashAmount -= pay_amount; //提现现金
                }
            }
            #region 统计今日生日会员
            // Today's date is written in invariant yyyy-MM-dd form, so the text pasted into the
            // query does not change with the server culture.
            string timenow = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

            // Only the month and day of BirthDate are compared with today's, so the birth year
            // plays no part.
            hysrsl = m.GetMemberDataListCnt("(month(BirthDate) = month('" + timenow + "') and day(BirthDate) = day('" + timenow + "'))").ToString();
            #endregion

            // BuildResult reads both accumulators and hysrsl, so it has to run after every pass
            // above.
            string back = BuildResult();

            return back;
        }

        /// <summary>
        /// Doubles each single quote, so a'b becomes a''b and the value stays inside the quoted SQL
        /// literal; null is passed through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the JSON text by hand, writing every value, counts included, as a quoted string.
        /// Amounts use "F2" with the current culture, so 1234.5 becomes "1234.50" and the decimal
        /// separator follows that culture.
        /// </summary>
        private string BuildResult()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();

            // Counts are written as plain integers; the amounts beside them are fixed to two
            // decimals.
            string qr_dnkdbs = statInfo_qr.Diannei_kaidan_Quantity.ToString();
            string qr_dnsyje = statInfo_qr.Diannei_ConsumeAmount.ToString("F2");
            string qr_wmkdbs = statInfo_qr.Waimai_kaidan_Quantity.ToString();
            string qr_wmsyje = statInfo_qr.Waimai_ConsumeAmount.ToString("F2");
            string qr_zysyje = statInfo_qr.Ziyou_ConsumeAmount.ToString("F2");
            string qr_xzhy = statInfo_qr.NewMemberQuantity.ToString();
            string qr_czsk = statInfo_qr.WalletChargeAmount.ToString("F2");
            string qr_xfsk = statInfo_qr.TotalConsumeAmount.ToString("F2");
            string qr_ccsk = statInfo_qr.PointCardChargeAmount.ToString("F2");
            string qr_hytx = statInfo_qr.WithdrawAmount.ToString("F2");
            string qr_xyjy = statInfo_qr.CashAmount.ToString("F2");


            string zr_dnkdbs = statInfo_zr.Diannei_kaidan_Quantity.ToString();
            string zr_dnsyje = statInfo_zr.Diannei_ConsumeAmount.ToString("F2");
            string zr_wmkdbs = statInfo_zr.Waimai_kaidan_Quantity.ToString();
            string zr_wmsyje = statInfo_zr.Waimai_ConsumeAmount.ToString("F2");
            string zr_zysyje = statInfo_zr.Ziyou_ConsumeAmount.ToString("F2");
            string zr_xzhy = statInfo_zr.NewMemberQuantity.ToString();
            string zr_czsk = statInfo_zr.WalletChargeAmount.ToString("F2");
            string zr_xfsk = statInfo_zr.TotalConsumeAmount.ToString("F2");
            string zr_ccsk = statInfo_zr.PointCardChargeAmount.ToString("F2");
            string zr_hytx = statInfo_zr.WithdrawAmount.ToString("F2");
            string zr_xyjy = statInfo_zr.CashAmount.ToString("F2");



            // Every key is distinct; adding a key twice would make Dictionary.Add throw
            // ArgumentException and turn the reply into "error".
            param.Add("qr_dnkdbs", qr_dnkdbs);
            param.Add("qr_dnsyje", qr_dnsyje);
            param.Add("qr_wmkdbs", qr_wmkdbs);
            param.Add("qr_wmsyje", qr_wmsyje);
            param.Add("qr_zysyje", qr_zysyje);
            param.Add("qr_xzhy", qr_xzhy);
            param.Add("qr_czsk", qr_czsk);
            param.Add("qr_xfsk", qr_xfsk);
            param.Add("qr_ccsk", qr_ccsk);
            param.Add("qr_hytx", qr_hytx);
            param.Add("qr_xyjy", qr_xyjy);

            param.Add("zr_dnkdbs", zr_dnkdbs);
            param.Add("zr_dnsyje", zr_dnsyje);
            param.Add("zr_wmkdbs", zr_wmkdbs);
            param.Add("zr_wmsyje", zr_wmsyje);
            param.Add("zr_zysyje", zr_zysyje);
            param.Add("zr_xzhy", zr_xzhy);
            param.Add("zr_czsk", zr_czsk);
            param.Add("zr_xfsk", zr_xfsk);
            param.Add("zr_ccsk", zr_ccsk);
            param.Add("zr_hytx", zr_hytx);
            param.Add("zr_xyjy", zr_xyjy);

            param.Add("hysrsl", hysrsl);

            List<string> retVal = new List<string>();
            string jsonKey, jsonValue;

            // Each entry becomes one "key":"value" pair, for example "qr_dnkdbs":"3"; keys and
            // values are added without escaping.
            foreach (string key in param.Keys)
            {
                string val = "";
                if (!param.TryGetValue(key, out val))
                {
                    throw new Exception("没有找到" + key + "的值！");
                }
                else
                {
                    jsonKey = "\"" + key + "\"";
                    jsonValue = "\"" + val + "\"";
                    retVal.Add(jsonKey + ":" + jsonValue);
                }
            }

            string[] array = retVal.ToArray();
            // The pairs are joined with commas inside braces, giving one line such as
            // {"qr_dnkdbs":"3",...,"hysrsl":"0"}.
            string finalStr = "{" + string.Join(",", array) + "}";

            return finalStr;
        }
    }

    /// <summary>
    /// Holds one day's totals. All fields start at zero and LoadData only adds to them or, for cash
    /// withdrawals, subtracts, so a fresh instance is needed for each day and each request.
    /// </summary>
    class WelcomeStatInfo
    {
        public int Diannei_kaidan_Quantity = 0;
        public decimal Diannei_ConsumeAmount = 0;
        public int Waimai_kaidan_Quantity = 0;
        public decimal Waimai_ConsumeAmount = 0;
        public decimal Ziyou_ConsumeAmount = 0;
        public int NewMemberQuantity = 0;
        public decimal WalletChargeAmount = 0;
        public decimal TotalConsumeAmount = 0;
        public decimal PointCardChargeAmount = 0;
        public decimal WithdrawAmount = 0;
        public decimal CashAmount = 0;        
    }
}
