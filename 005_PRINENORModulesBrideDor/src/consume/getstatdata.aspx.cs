/*
 * Answers a query-string request with one shop's daily report totals as a flat JSON object of
 * strings, or with the text "error". Page_Load checks the shop code and date range and stores them
 * in fields, then calls LoadData. LoadData queries members' balance, wallet charges, consume bills
 * and payments, point card charges, wallet withdrawals and category sales over that range. It
 * folds the rows into one DayAccountInfo: totals per business, plus one item per pay type and
 * business. BuildResult flattens those totals into key/value pairs, reading the items through the
 * four Get_*_MX lookups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Charge;
using PRINENOR.Modules.BrideDor.Core.Business.Consume;
using PRINENOR.Modules.BrideDor.Core.Business.PointCard;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.Core.Enums;
using static PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge;
using PRINENOR.Modules.BrideDor.Core.Model.DayAccount;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.consume
{
    /// <summary>
    /// 门店日报表统计数据
    /// </summary>
    public partial class master_dayreport_getstatdata : BasePage_Edit
    {
        /// <summary>
        /// LoadData replaces this with a fresh instance and fills it, so it only holds the report
        /// of the latest call.
        /// </summary>
        protected DayAccountInfo dayAccountInfo = new DayAccountInfo();
        /// <summary>
        /// Page_Load must set these three fields before LoadData runs, since every query filter
        /// below is built from them.
        /// </summary>
        private string beginDate;
        private string endDate;
        private string shopCode;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This check sits outside the try below, so the exception reaches the caller instead
            // of becoming the "error" reply.
            if (Core.SystemInfo.SoftInfo.SoftLevel == "1")
            {
                throw new Exception(Core.SystemInfo.SoftInfo.SoftLevelName + "软件不支持该功能，请升级到更高级别的版本！");
            }

            var result = String.Empty;
            try
            {
                // A missing or empty shopcode throws inside the try, so the reply is "error".
                shopCode = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["shopcode"]);
                if (String.IsNullOrEmpty(shopCode))
                {
                    throw new Exception("参数shopcode的值无效！");
                }
                // Doubling single quotes lets the code sit inside the quoted SQL literals that
                // LoadData builds.
                shopCode = shopCode.Replace("'", "''");

                var bDate = Request.QueryString["begindate"];
                if (!String.IsNullOrEmpty(bDate) && DataValidator.IsDateTime(bDate))
                {
                    // The start keeps its time of day and is used with >=, so rows from that
                    // moment onward are included.
                    beginDate = DateTime.Parse(bDate).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                else
                {
                    throw new Exception("参数begindate的值无效！");
                }

                var eDate = Request.QueryString["enddate"];
                if (!String.IsNullOrEmpty(eDate) && DataValidator.IsDateTime(eDate))
                {
                    // The end moves to the next day at midnight and is used with <, so the whole
                    // given end day is covered. An end date of day D becomes the start of day D+1.
                    endDate = DateTime.Parse(eDate).AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }
                else
                {
                    // A missing or unreadable end date means up to and including today.
                    endDate = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }

                result = LoadData();
            }
            catch (Exception)
            {
                // Any exception from parsing, the queries or LoadData ends here. Response.End
                // stops the request, so the write of result below is not reached.
                Response.Write("error");
                Response.End();
            }

            Response.Write(result);
            Response.End();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <returns></returns>
        private string LoadData()
        {
            //门店对账信息
            dayAccountInfo = new DayAccountInfo();

            var shopAccount = new decimal(0.0);
            //会员余额（充值金额+赠送金额）
            var member = new Member();
            // The balance is summed over all members of the shop, with no date filter, so it is
            // the current total rather than a total for the range.
            member.GetTotalAccountBalance("Shop_Code='" + shopCode + "'", out shopAccount);

            //会员充值
            WalletCharge walletCharge = new WalletCharge();
            //会员余额退还
            WalletWithdraw walletWithdraw = new WalletWithdraw();
            //会员储值卡
            PointCardCharge pointCardCharge = new PointCardCharge();
            //消费订单账单相关（充值金额、消费实收金额）
            ChargeMaster chargeMaster = new ChargeMaster();

            #region 会员充值

            // Each wallet charge row is counted into the charge totals and into one item per pay
            // type with the Charge business type.
            foreach (DataRow row in walletCharge.GetDataList("Shop_Code='" + shopCode + "' AND Charge_Date>='" + beginDate + "' AND Charge_Date<'" + endDate + "' ", "RID ASC").Rows)
            {
                var payAmount = Convert.ToDecimal(row["Pay_Amount"]); //应收金额
                var donateAmount = Convert.ToDecimal(row["Donate_Amount"]); //赠送金额
                var billType = row["Bill_Type"].ToString();
                var billStatus = row["Bill_Status"].ToString();
                var payTypeCode = row["PayType_Code"].ToString();
                var payTypeName = row["PayType_Name"].ToString();

                if (billType == BillType.NormalBill.ToString("d"))
                {
                    dayAccountInfo.Czsk_Amount += payAmount;
                    dayAccountInfo.Czsk_Count += 1;
                }
                if (billType == BillType.CXBill.ToString("d"))
                {
                    // A reverse bill's amount is negated before it is added. For example, a row of
                    // -50 adds 50 to Cztk_Amount. The item below still gets -50, which lowers that
                    // pay type's charge figure.
                    dayAccountInfo.Cztk_Amount += payAmount*(-1);
                    dayAccountInfo.Cztk_Count += 1;
                }

                // Items is a flat list keyed by pay type code plus business type. Find is a linear
                // search, and a new item is added only on the first row for that pair.
                var dayAccountItem = dayAccountInfo.Items.Find(arg => arg.PayType_Code == payTypeCode && arg.Biz_Type == DayAccountItemBizType.Charge.ToString("d"));
                if (dayAccountItem == null)
                {
                    var temp = new DayAccountItemInfo();
                    temp.PayType_Code = payTypeCode;
                    temp.PayType_Name = payTypeName;
                    temp.Yj_Amount = payAmount;
                    temp.Biz_Type = DayAccountItemBizType.Charge.ToString("d");
                    dayAccountInfo.Items.Add(temp);
                }
                else
                {
                    dayAccountItem.Yj_Amount += payAmount;
                }

                // Donations are summed for every row, whatever its bill type.
                dayAccountInfo.Donate_Amount += donateAmount;
            }

            #endregion

            #region 消费订单账单

            // The consume filter is limited to the normal, point card and simple consume charge
            // types. It is reused for the bill query and for the category sales at the end.
            var begin = "Shop_Code='" + shopCode + "' AND Operate_Date>='" + beginDate + "' AND Operate_Date<'" + endDate + "' AND (Charge_Biz_Type='" + ChargeBizType.NormalConsumeCharge.ToString("d") + "' OR Charge_Biz_Type='" + ChargeBizType.PointCardConsumeCharge.ToString("d") + "' OR Charge_Biz_Type='" + ChargeBizType.SimpleConsumeCharge.ToString("d") + "')";
            // Amounts and consume items come from the payment rows of the matching bills. The bill
            // counts come from the second query below.
            foreach (DataRow row in chargeMaster.GetPaymentDataList(begin, "Charge_ID ASC").Rows)
            {
                var payAmount = Convert.ToDecimal(row["PayAmount"]); //订单账单实收金额
                var billType = row["Bill_Type"].ToString();
                var billStatus = row["Bill_Status"].ToString();
                var payTypeCode = row["PayType_Code"].ToString();

                if (billType == BillType.NormalBill.ToString("d"))
                {
                    dayAccountInfo.Xfsk_Amount += payAmount;
                }
                if (billType == BillType.CXBill.ToString("d"))
                {
                    dayAccountInfo.Xftk_Amount += payAmount * (-1);
                }

                var dayAccountItem = dayAccountInfo.Items.Find(arg => arg.PayType_Code == payTypeCode && arg.Biz_Type == DayAccountItemBizType.Consume.ToString("d"));
                if (dayAccountItem == null)
                {
                    var temp = new DayAccountItemInfo();
                    temp.PayType_Code = payTypeCode;
                    // Payment rows supply no pay type name, so consume items are left with an
                    // empty one.
                    temp.PayType_Name = "";
                    temp.Yj_Amount = payAmount;
                    temp.Biz_Type = DayAccountItemBizType.Consume.ToString("d");
                    dayAccountInfo.Items.Add(temp);
                }
                else
                {
                    dayAccountItem.Yj_Amount += payAmount;
                }
            }

            // Counts, discounts and cost points are taken from the bill rows under the same
            // filter, not from the payment rows. A null Discounts or Cost_Points makes Convert
            // throw, which ends in "error".
            foreach (DataRow row in chargeMaster.GetDataList(begin, "Charge_ID ASC").Rows)
            {
                var billType = row["Bill_Type"].ToString();
                var billStatus = row["Bill_Status"].ToString();
                var discount = Convert.ToDecimal(row["Discounts"]); //折扣金额
                var cost_points = Convert.ToInt32(row["Cost_Points"]); //消费积分

                if (billType == BillType.NormalBill.ToString("d"))
                {
                    dayAccountInfo.Xfsk_Count += 1;
                }
                if (billType == BillType.CXBill.ToString("d"))
                {
                    dayAccountInfo.Xftk_Count += 1;
                }

                dayAccountInfo.Discount_Amount += discount;
                dayAccountInfo.Cost_Points += cost_points;
            }

            #endregion

            #region 会员储值卡

            // Point card charge rows follow the same pattern as wallet charges: received and
            // reversed totals, with reversed amounts negated, plus one PointCardConsume item per
            // pay type.
            foreach (DataRow row in pointCardCharge.GetDataList("Shop_Code='" + shopCode + "' AND Charge_Date>='" + beginDate + "' AND Charge_Date<'" + endDate + "' ", "RID ASC").Rows)
            {
                var payAmount = Convert.ToDecimal(row["Pay_Amount"]); //应付金额
                var billType = row["Bill_Type"].ToString();
                var billStatus = row["Bill_Status"].ToString();
                var payTypeCode = row["PayType_Code"].ToString();
                var payTypeName = row["PayType_Name"].ToString();

                if (billType == BillType.NormalBill.ToString("d"))
                {
                    dayAccountInfo.Jckxssk_Amount += payAmount;
                    dayAccountInfo.Jckxssk_Count += 1;
                }
                if (billType == BillType.CXBill.ToString("d"))
                {
                    dayAccountInfo.Jckxstk_Amount += payAmount*(-1);
                    dayAccountInfo.Jckxstk_Count += 1;
                }

                var dayAccountItem = dayAccountInfo.Items.Find(arg => arg.PayType_Code == payTypeCode && arg.Biz_Type == DayAccountItemBizType.PointCardConsume.ToString("d"));
                if (dayAccountItem == null)
                {
                    var temp = new DayAccountItemInfo();
                    temp.PayType_Code = payTypeCode;
                    temp.PayType_Name = payTypeName;
                    temp.Yj_Amount = payAmount;
                    temp.Biz_Type = DayAccountItemBizType.PointCardConsume.ToString("d");
                    dayAccountInfo.Items.Add(temp);
                }
                else
                {
                    dayAccountItem.Yj_Amount += payAmount;
                }
            }

            #endregion

            #region 会员余额退还

            // Withdrawals have no bill type. Every row adds to Tx_Amount and Tx_Count and to a
            // Withdraw item per pay type.
            foreach (DataRow row in walletWithdraw.GetDataList("Shop_Code='" + shopCode + "' AND Withdraw_Date>='" + beginDate + "' AND Withdraw_Date<'" + endDate + "'", "RID ASC").Rows)
            {
                var withdrawAmount = Convert.ToDecimal(row["Withdraw_Amount"]);
                var payTypeCode = row["PayType_Code"].ToString();
                var payTypeName = row["PayType_Name"].ToString();

                dayAccountInfo.Tx_Amount += withdrawAmount;
                dayAccountInfo.Tx_Count += 1;

                var dayAccountItem = dayAccountInfo.Items.Find(arg => arg.PayType_Code == payTypeCode && arg.Biz_Type == DayAccountItemBizType.Withdraw.ToString("d"));
                if (dayAccountItem == null)
                {
                    var temp = new DayAccountItemInfo();
                    temp.PayType_Code = payTypeCode;
                    temp.PayType_Name = payTypeName;
                    temp.Yj_Amount = withdrawAmount;
                    temp.Biz_Type = DayAccountItemBizType.Withdraw.ToString("d");
                    dayAccountInfo.Items.Add(temp);
                }
                else
                {
                    dayAccountItem.Yj_Amount += withdrawAmount;
                }
            }

            #endregion

            // Overall received and refunded sums span the charge, consume and point card
            // businesses. Withdrawals are not included.
            dayAccountInfo.Charge_Amount = dayAccountInfo.Czsk_Amount + dayAccountInfo.Xfsk_Amount + dayAccountInfo.Jckxssk_Amount;
            dayAccountInfo.Refund_Amount = dayAccountInfo.Cztk_Amount + dayAccountInfo.Xftk_Amount + dayAccountInfo.Jckxstk_Amount;

            // Builds one total per pay type across all items. Withdraw items are subtracted and
            // all others are added. A cash charge of 150, a cash consume of 300 and a cash
            // withdrawal of 20 give Yj_Cash 430. Pay types outside this chain, such as Wallet, add
            // nothing.
            foreach (var temp in dayAccountInfo.Items)
            {
                if (temp.Biz_Type == DayAccountItemBizType.Withdraw.ToString("d"))
                {
                    if (temp.PayType_Code == PayType.Cash.ToString("d"))
                    {
                        dayAccountInfo.Yj_Cash -= temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.MasterCard.ToString("d"))
                    {
                        dayAccountInfo.Yj_MasterCard -= temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.DebitCard.ToString("d"))
                    {
                        dayAccountInfo.Yj_DebitCard -= temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Zhifubao.ToString("d"))
                    {
                        dayAccountInfo.Yj_Zhifubao -= temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Weixin.ToString("d"))
                    {
                        dayAccountInfo.Yj_Weixin -= temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.PointCard.ToString("d"))
                    {
                        dayAccountInfo.Yj_PointCard -= temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Voucher.ToString("d"))
                    {
                        dayAccountInfo.Yj_Voucher -= temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Point.ToString("d"))
                    {
                        dayAccountInfo.Yj_Point -= temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Qianfeijizhang.ToString("d"))
                    {
                        dayAccountInfo.Yj_Qianfeijizhang -= temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Free.ToString("d"))
                    {
                        dayAccountInfo.Yj_Free -= temp.Yj_Amount;
                    }
                }
                else
                {
                    if (temp.PayType_Code == PayType.Cash.ToString("d"))
                    {
                        dayAccountInfo.Yj_Cash += temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.MasterCard.ToString("d"))
                    {
                        dayAccountInfo.Yj_MasterCard += temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.DebitCard.ToString("d"))
                    {
                        dayAccountInfo.Yj_DebitCard += temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Zhifubao.ToString("d"))
                    {
                        dayAccountInfo.Yj_Zhifubao += temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Weixin.ToString("d"))
                    {
                        dayAccountInfo.Yj_Weixin += temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.PointCard.ToString("d"))
                    {
                        dayAccountInfo.Yj_PointCard += temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Voucher.ToString("d"))
                    {
                        dayAccountInfo.Yj_Voucher += temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Point.ToString("d"))
                    {
                        dayAccountInfo.Yj_Point += temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Qianfeijizhang.ToString("d"))
                    {
                        dayAccountInfo.Yj_Qianfeijizhang += temp.Yj_Amount;
                    }
                    else if (temp.PayType_Code == PayType.Free.ToString("d"))
                    {
                        dayAccountInfo.Yj_Free += temp.Yj_Amount;
                    }
                }
            }

            #region ---

            var shopStat = new Stat();
            // Category sales use the consume filter built above, so they cover the same shop,
            // range and charge types as the consume totals.
            var ds = shopStat.Get_Fenleixiaoshou_DataList(begin);

            var categoryNameDict = new Dictionary<string, decimal>();
            foreach (DataRow dr in ds.Rows)
            {
                var catName = dr["Category_Name"].ToString();
                var amount = Convert.ToDecimal(dr["TotalCharges"]);
                // Add throws on a repeated category name, which turns the whole reply into
                // "error".
                categoryNameDict.Add(catName, amount);
            }

            #endregion

            return BuildResult(dayAccountInfo, shopAccount, categoryNameDict);
        }

        /// <summary>
        /// Builds a flat JSON object of strings, read by key: the totals per business, the amount
        /// per business and pay type (cz_/xf_/jck_/tx_ + pay type) with its sum (hj_), the
        /// members' total account balance (hyye) and the sales per category (fl_ + category name).
        /// </summary>
        private string BuildResult(DayAccountInfo dayAccountInfo, decimal shopAccount, Dictionary<string, decimal> categoryNameDict)
        {
            var result = new Dictionary<string, string>();
            // Each *hj key is received minus refunded for one business, for example a charge sk of
            // 200 and tk of 50 give czhj 150. Each *bs key is a row count, and amounts are
            // formatted with two decimals.
            result.Add("czzshj", dayAccountInfo.Donate_Amount.ToString("F2"));
            result.Add("xfyhhj", dayAccountInfo.Discount_Amount.ToString("F2"));
            result.Add("czhj", (dayAccountInfo.Czsk_Amount - dayAccountInfo.Cztk_Amount).ToString("F2"));
            result.Add("czsk", dayAccountInfo.Czsk_Amount.ToString("F2"));
            result.Add("cztk", dayAccountInfo.Cztk_Amount.ToString("F2"));
            result.Add("czskbs", dayAccountInfo.Czsk_Count.ToString());
            result.Add("cztkbs", dayAccountInfo.Cztk_Count.ToString());
            result.Add("xfhj", (dayAccountInfo.Xfsk_Amount - dayAccountInfo.Xftk_Amount).ToString("F2"));
            result.Add("xfsk", dayAccountInfo.Xfsk_Amount.ToString("F2"));
            result.Add("xftk", dayAccountInfo.Xftk_Amount.ToString("F2"));
            result.Add("xfskbs", dayAccountInfo.Xfsk_Count.ToString());
            result.Add("xftkbs", dayAccountInfo.Xftk_Count.ToString());
            result.Add("jckhj", (dayAccountInfo.Jckxssk_Amount - dayAccountInfo.Jckxstk_Amount).ToString("F2"));
            result.Add("jcksk", dayAccountInfo.Jckxssk_Amount.ToString("F2"));
            result.Add("jcktk", dayAccountInfo.Jckxstk_Amount.ToString("F2"));
            result.Add("jckskbs", dayAccountInfo.Jckxssk_Count.ToString());
            result.Add("jcktkbs", dayAccountInfo.Jckxstk_Count.ToString());
            result.Add("txhj", dayAccountInfo.Tx_Amount.ToString("F2"));
            result.Add("txbs", dayAccountInfo.Tx_Count.ToString());

            // Maps the key suffix used in the output to the pay type whose numeric code is looked
            // up in Items. Here "jck" stands for the PointCard pay type.
            var payTypes = new Dictionary<string, PayType>
            {
                { "cash", PayType.Cash }, { "mastercard", PayType.MasterCard }, { "debitcard", PayType.DebitCard },
                { "zhifubao", PayType.Zhifubao }, { "weixin", PayType.Weixin }, { "wallet", PayType.Wallet },
                { "qianfeijizhang", PayType.Qianfeijizhang }, { "jck", PayType.PointCard }, { "voucher", PayType.Voucher },
                { "point", PayType.Point }, { "free", PayType.Free }
            };
            foreach (var payType in payTypes)
            {
                var code = payType.Value.ToString("d");
                // Each lookup returns a two-decimal string, or "0.00" when no item exists. It is
                // parsed back to a decimal here so the combined total can be computed.
                var cz = decimal.Parse(Get_Cz_MX(code, dayAccountInfo));
                var xf = decimal.Parse(Get_Xf_MX(code, dayAccountInfo));
                var jck = decimal.Parse(Get_Jck_MX(code, dayAccountInfo));
                var tx = decimal.Parse(Get_Tx_MX(code, dayAccountInfo));
                result.Add("cz_" + payType.Key, cz.ToString("F2"));
                result.Add("xf_" + payType.Key, xf.ToString("F2"));
                result.Add("jck_" + payType.Key, jck.ToString("F2"));
                result.Add("tx_" + payType.Key, tx.ToString("F2"));
                // The pay type total adds charges, consumption and point card charges and
                // subtracts withdrawals. With cz 150, xf 300, jck 0 and tx 20 it gives 430.00.
                result.Add("hj_" + payType.Key, (cz + xf + jck - tx).ToString("F2"));
            }
            result.Add("cost_points", dayAccountInfo.Cost_Points.ToString());
            result.Add("hyye", shopAccount.ToString("F2"));
            foreach (var category in categoryNameDict)
            {
                // Category keys are set through the indexer rather than Add.
                result["fl_" + category.Key] = category.Value.ToString("F2");
            }

            var parts = new List<string>();
            foreach (var item in result)
            {
                // Keys have backslashes and quotes escaped because category names reach them.
                // Values are written as they are, since each one was produced above by numeric
                // formatting.
                parts.Add("\"" + item.Key.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\":\"" + item.Value + "\"");
            }
            return "{" + string.Join(",", parts.ToArray()) + "}";
        }

        /// <summary>
        /// Returns the charge amount received through one pay type, as a two-decimal string, or
        /// "0.00" when no charge row used that pay type.
        /// </summary>
        private string Get_Cz_MX(string payTypeCode, DayAccountInfo dayAccountInfo)
        {
            var dayAccountItem = dayAccountInfo.Items.Find(arg => arg.PayType_Code == payTypeCode && arg.Biz_Type == DayAccountItemBizType.Charge.ToString("d"));
            if (dayAccountItem == null)
            {
                return "0.00";
            }
            return dayAccountItem.Yj_Amount.ToString("F2");
        }

        /// <summary>
        /// Returns the consume payment amount for one pay type in the same form, read from the
        /// Consume items built from the payment rows.
        /// </summary>
        private string Get_Xf_MX(string payTypeCode, DayAccountInfo dayAccountInfo)
        {
            var dayAccountItem = dayAccountInfo.Items.Find(arg => arg.PayType_Code == payTypeCode && arg.Biz_Type == DayAccountItemBizType.Consume.ToString("d"));
            if (dayAccountItem == null)
            {
                return "0.00";
            }
            return dayAccountItem.Yj_Amount.ToString("F2");
        }

        /// <summary>
        /// Returns the point card charge amount for one pay type in the same form, read from the
        /// PointCardConsume items.
        /// </summary>
        private string Get_Jck_MX(string payTypeCode, DayAccountInfo dayAccountInfo)
        {
            var dayAccountItem = dayAccountInfo.Items.Find(arg => arg.PayType_Code == payTypeCode && arg.Biz_Type == DayAccountItemBizType.PointCardConsume.ToString("d"));
            if (dayAccountItem == null)
            {
                return "0.00";
            }
            return dayAccountItem.Yj_Amount.ToString("F2");
        }

        /// <summary>
        /// Returns the withdrawal amount for one pay type as a positive figure. BuildResult
        /// subtracts it when forming the hj_ totals.
        /// </summary>
        private string Get_Tx_MX(string payTypeCode, DayAccountInfo dayAccountInfo)
        {
            var dayAccountItem = dayAccountInfo.Items.Find(arg => arg.PayType_Code == payTypeCode && arg.Biz_Type == DayAccountItemBizType.Withdraw.ToString("d"));
            if (dayAccountItem == null)
            {
                return "0.00";
            }
            return dayAccountItem.Yj_Amount.ToString("F2");
        }
    }
}
