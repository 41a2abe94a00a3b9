/*
 * Totals the current operator's unsettled takings in the current shop and returns them as one flat
 * JSON object whose values are all strings. Page_Load first rejects soft level "1", then calls
 * LoadData. LoadData clears the shared dayAccountInfo field and fills it from four sources: wallet
 * charge rows, consume charge payment and master rows, point-card charge rows and wallet withdraw
 * rows. It keeps per-source amounts and counts, plus one Items entry per pay type code and
 * business type. BuildResult then reads those totals, and reads Items through the four Get_*_MX
 * lookups, so it must run after LoadData. Any exception inside LoadData or BuildResult turns the
 * whole response into the text "error".
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using Evvilio.CN.SysMembership.API;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Consume;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.DayAccount;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.Charge;
using PRINENOR.Modules.BrideDor.Core.Business.PointCard;
using PRINENOR.Modules.BrideDor.Core.Model.PointCard;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;
using ConsumeCharge = PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge;

namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class get_dayaccount_statdata : BasePage_Edit
    {
        /// <summary>
        /// Shared between LoadData, which resets and fills it, and BuildResult, which receives it
        /// as an argument; the helper lookups read only the instance they are passed.
        /// </summary>
        protected DayAccountInfo dayAccountInfo = new DayAccountInfo();

        /// <summary>
        /// Writes either the serialized totals or the literal "error" and then ends the response,
        /// so the page emits nothing beyond that body.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {



            // This check sits outside the try block, so its exception is not turned into "error"
            // and instead reaches ASP.NET's own error handling.
            if (Core.SystemInfo.SoftInfo.SoftLevel == "1")
            {
                throw new Exception(Core.SystemInfo.SoftInfo.SoftLevelName + "软件不支持该功能，请升级到更高级别的版本！");
            }


            string resultStr = string.Empty;

            // Everything LoadData does runs inside this block, including the BuildResult call,
            // every DataRow conversion and every decimal.Parse, so a failure at any of those steps
            // ends here.
            try
            {
                resultStr = LoadData();
            }
            catch (Exception exp)
            {
                // The client gets the plain text "error" rather than JSON, so callers must check
                // for that string before parsing.
                Response.Write("error");
                // Response.End stops the request here, so the write of resultStr below never runs
                // after a failure.
                Response.End();
            }

            // Reached only when LoadData returned normally; resultStr then holds the complete
            // object text.
            Response.Write(resultStr);
            Response.End();
        }

        /// <summary>
        /// Aggregates the four unsettled record sources into dayAccountInfo, then folds its Items
        /// into the Yj_ pay-type totals, and returns BuildResult's text. Each query filters on the
        /// same shop code, the same EmployeeID as Operator_Code and the NotSettleAccount flag, so
        /// all figures describe one operator's open period.
        /// </summary>
        private string LoadData()
        {


            //获取缴纳冲值款
            dayAccountInfo = new DayAccountInfo();

            // ChargeMaster serves two queries below, a payment list and a master list, and both
            // use the same where clause.
            WalletCharge walletChargeBLL = new WalletCharge();
            WalletWithdraw walletWithdrawBLL = new WalletWithdraw();
            PointCardCharge pointCardChargeBLL = new PointCardCharge();
            ChargeMaster consumeBLL = new ChargeMaster();

            // The flag is compared as text, so the enum value is cast to int and formatted with
            // "d", which gives its plain decimal digits. Rows come back in RID order, but the sums
            // do not depend on that order.
            DataTable dt = walletChargeBLL.GetDataList("Shop_Code='" + this.ShopCode + "' AND Operator_Code='" + this.EmployeeID + "' AND Settle_Account_Flag='" + ((int)OperatorSettleAccountFlag.NotSettleAccount).ToString("d") + "'", "RID ASC");
            foreach (DataRow row in dt.Rows)
            {
                
                // Convert.ToDecimal throws on DBNull, so a row with a null amount makes the whole
                // request answer "error".
                decimal payAmount = Convert.ToDecimal(row["Pay_Amount"]);
                decimal donateAmount = Convert.ToDecimal(row["Donate_Amount"]);
                string billType = row["Bill_Type"].ToString();
                string billStatus = row["Bill_Status"].ToString();
                string paytypeCode = row["PayType_Code"].ToString();
                string paytypeName = row["PayType_Name"].ToString();
                // Normal and CX bill types feed separate amounts and counts. A row whose Bill_Type
                // matches neither is still added to its pay-type item and to Donate_Amount below.
                if (billType == ((int)BillType.NormalBill).ToString("d"))
                {
                    dayAccountInfo.Czsk_Amount += payAmount;
                    dayAccountInfo.Czsk_Count += 1;
                }
                if (billType == ((int)BillType.CXBill).ToString("d"))
                {
                    // The pay amount is negated into Cztk_Amount, while the item below adds the
                    // raw value. For example, a 100.00 normal row and a -30.00 CX row on the same
                    // pay type give Czsk 100.00, Cztk 30.00 and an item Yj_Amount of 70.00.
                    dayAccountInfo.Cztk_Amount += (payAmount) * (-1);
                    dayAccountInfo.Cztk_Count += 1;
                }

                // Items are grouped by pay type code together with business type. The first row
                // for a pair creates the item and supplies its name, and later rows only add to
                // Yj_Amount. Because of this, Items never holds two entries for the same pair,
                // which the Get_*_MX lookups rely on.
                DayAccountItemInfo item = dayAccountInfo.Items.Find(delegate(DayAccountItemInfo arg)
                {
                    return arg.PayType_Code == paytypeCode && arg.Biz_Type == ((int)DayAccountItemBizType.Charge).ToString("d");
                });
                if (item == null)
                {
                    DayAccountItemInfo theItemNew = new DayAccountItemInfo();
                    theItemNew.PayType_Code = paytypeCode;
                    theItemNew.PayType_Name = paytypeName;
                    theItemNew.Yj_Amount = payAmount;
                    theItemNew.Biz_Type = ((int)DayAccountItemBizType.Charge).ToString("d");
                    dayAccountInfo.Items.Add(theItemNew);
                }
                else
                {
                    item.Yj_Amount += payAmount;
                }
                // The donate amount is summed for every row, whatever its bill type, and its sign
                // is never changed.
                dayAccountInfo.Donate_Amount += donateAmount;
            }

            // Limits consume charges to the three listed Charge_Biz_Type values plus the same
            // shop, operator and unsettled filters. It is shared by the payment query and the
            // master query so both cover the same set of charges.
            string whereBase = "Shop_Code='" + this.ShopCode + "' AND Operator_Code='" + this.EmployeeID + "' AND (Charge_Biz_Type='" + ((int)ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d") + "' OR Charge_Biz_Type='" + ((int)ConsumeCharge.ChargeBizType.PointCardConsumeCharge).ToString("d") + "' OR Charge_Biz_Type='" + ((int)ConsumeCharge.ChargeBizType.SimpleConsumeCharge).ToString("d") + "') AND Settle_Account_Flag='" + ((int)OperatorSettleAccountFlag.NotSettleAccount).ToString("d") + "'";
            // Payment rows supply only amounts (the column is PayAmount, without an underscore).
            // The Xfsk and Xftk counts are not taken here but from the master rows below.
            DataTable chargeDT = consumeBLL.GetPaymentDataList(whereBase + "", "Charge_ID ASC");
            foreach (DataRow row in chargeDT.Rows)
            {
                
                // Same handling as the wallet charge rows: normal rows add to Xfsk_Amount, CX rows
                // add their negated value to Xftk_Amount, and each row's raw amount accumulates
                // into its Consume item.
                decimal payAmount = Convert.ToDecimal(row["PayAmount"]);
                string billType = row["Bill_Type"].ToString();
                string billStatus = row["Bill_Status"].ToString();
                string paytypeCode = row["PayType_Code"].ToString();
                
                if (billType == ((int)BillType.NormalBill).ToString("d"))
                {
                    dayAccountInfo.Xfsk_Amount += payAmount;
                }
                if (billType == ((int)BillType.CXBill).ToString("d"))
                {
                    dayAccountInfo.Xftk_Amount +=  (payAmount) * (-1);
                }
                DayAccountItemInfo item = dayAccountInfo.Items.Find(delegate(DayAccountItemInfo arg)
                {
                    return arg.PayType_Code == paytypeCode && arg.Biz_Type == ((int)DayAccountItemBizType.Consume).ToString("d");
                });
                if (item == null)
                {
                    DayAccountItemInfo theItemNew = new DayAccountItemInfo();
                    theItemNew.PayType_Code = paytypeCode;
                    // Consume items are created without a pay type name, because the payment rows
                    // read here supply no name column.
                    theItemNew.PayType_Name = "";
                    theItemNew.Yj_Amount = payAmount;
                    theItemNew.Biz_Type = ((int)DayAccountItemBizType.Consume).ToString("d");
                    dayAccountInfo.Items.Add(theItemNew);
                }
                else
                {
                    item.Yj_Amount += payAmount;
                }
            }

            // The master query uses the same where clause but returns one row per charge, so it is
            // the source for the consume counts, discounts and cost points.
            DataTable chargeMasterDT = consumeBLL.GetDataList(whereBase + "", "Charge_ID ASC");

            foreach (DataRow row in chargeMasterDT.Rows)
            {
                
                string billType = row["Bill_Type"].ToString();
                string BillStatus = row["Bill_Status"].ToString();
                // Convert.ToDecimal and Convert.ToInt32 throw on DBNull, so a null Discounts or
                // Cost_Points fails the whole request.
                decimal discounts = Convert.ToDecimal(row["Discounts"]);
                int costPoints = Convert.ToInt32(row["Cost_Points"]);
                
                if (billType == ((int)BillType.NormalBill).ToString("d"))
                {
                    dayAccountInfo.Xfsk_Count += 1;
                }
                if (billType == ((int)BillType.CXBill).ToString("d"))
                {
                    dayAccountInfo.Xftk_Count += 1;
                }

                // Discounts and cost points are summed for every master row, CX rows included,
                // without negation.
                dayAccountInfo.Discount_Amount += discounts;
                dayAccountInfo.Cost_Points += costPoints;

            }


            //会员卡消费
            DataTable pointCardChargeDT = pointCardChargeBLL.GetDataList("Shop_Code='" + this.ShopCode + "' AND Operator_Code='" + this.EmployeeID + "' AND Settle_Account_Flag='" + ((int)OperatorSettleAccountFlag.NotSettleAccount).ToString("d") + "'", "RID ASC");
            // Handled like the wallet charge loop, but amounts go into the Jckxssk and Jckxstk
            // fields, items use the PointCardConsume business type, and no donate amount is read.
            foreach (DataRow row in pointCardChargeDT.Rows)
            {
                
                decimal payAmount = Convert.ToDecimal(row["Pay_Amount"]);
                string billType = row["Bill_Type"].ToString();
                string billStatus = row["Bill_Status"].ToString();
                string paytypeCode = row["PayType_Code"].ToString();
                string paytypeName = row["PayType_Name"].ToString();
                if (billType == ((int)BillType.NormalBill).ToString("d"))
                {
                    dayAccountInfo.Jckxssk_Amount += payAmount;
                    dayAccountInfo.Jckxssk_Count += 1;
                }
                if (billType == ((int)BillType.CXBill).ToString("d"))
                {
                    // As with the charge refunds, the CX amount is negated here while the item
                    // below takes the raw value.
                    dayAccountInfo.Jckxstk_Amount += (payAmount) * (-1);
                    dayAccountInfo.Jckxstk_Count += 1;
                }
                DayAccountItemInfo item = dayAccountInfo.Items.Find(delegate(DayAccountItemInfo arg)
                {
                    return arg.PayType_Code == paytypeCode && arg.Biz_Type == ((int)DayAccountItemBizType.PointCardConsume).ToString("d");
                });
                if (item == null)
                {
                    DayAccountItemInfo theItemNew = new DayAccountItemInfo();
                    theItemNew.PayType_Code = paytypeCode;
                    theItemNew.PayType_Name = paytypeName;
                    theItemNew.Yj_Amount = payAmount;
                    theItemNew.Biz_Type = ((int)DayAccountItemBizType.PointCardConsume).ToString("d");
                    dayAccountInfo.Items.Add(theItemNew);
                }
                else
                {
                    item.Yj_Amount += payAmount;
                }
            }


            //提现记录
            DataTable walletWithdrawDT = walletWithdrawBLL.GetDataList("Shop_Code='" + this.ShopCode + "' AND Operator_Code='" + this.EmployeeID + "' AND Settle_Account_Flag='" + ((int)OperatorSettleAccountFlag.NotSettleAccount).ToString("d") + "'", "RID ASC");
            // Withdraw rows have no bill-type split: every row adds its full amount to Tx_Amount
            // and one to Tx_Count.
            foreach (DataRow row in walletWithdrawDT.Rows)
            {
                
                decimal withdrawAmount = Convert.ToDecimal(row["Withdraw_Amount"]);
                string paytypeCode = row["PayType_Code"].ToString();
                string paytypeName = row["PayType_Name"].ToString();
                // Tx_Amount stays a positive total of withdrawals; the subtraction happens later
                // in the Yj_ fold and in the hj_ formulas of BuildResult.
                dayAccountInfo.Tx_Amount += withdrawAmount;
                dayAccountInfo.Tx_Count += 1;
                DayAccountItemInfo item = dayAccountInfo.Items.Find(delegate(DayAccountItemInfo arg)
                {
                    return arg.PayType_Code == paytypeCode && arg.Biz_Type == ((int)DayAccountItemBizType.Withdraw).ToString("d");
                });
                if (item == null)
                {
                    DayAccountItemInfo theItemNew = new DayAccountItemInfo();
                    theItemNew.PayType_Code = paytypeCode;
                    theItemNew.PayType_Name = paytypeName;
                    theItemNew.Yj_Amount = withdrawAmount;
                    theItemNew.Biz_Type = ((int)DayAccountItemBizType.Withdraw).ToString("d");
                    dayAccountInfo.Items.Add(theItemNew);
                }
                else
                {
                    // The item's total for the pair grows with each row, so one entry covers all
                    // withdrawals of that pay type.
                    item.Yj_Amount += withdrawAmount;
                }
            }





            // Combines only the three receiving sources; withdrawals enter neither Charge_Amount
            // nor Refund_Amount.
            dayAccountInfo.Charge_Amount = dayAccountInfo.Czsk_Amount + dayAccountInfo.Xfsk_Amount + dayAccountInfo.Jckxssk_Amount;
            dayAccountInfo.Refund_Amount = dayAccountInfo.Cztk_Amount + dayAccountInfo.Xftk_Amount + dayAccountInfo.Jckxstk_Amount;


            // Folds every item into one Yj_ total per pay type, subtracting Withdraw items and
            // adding all others. For example, cash items of 200.00 (Charge), 150.00 (Consume) and
            // 50.00 (Withdraw) give Yj_Cash = 300.00. An item whose code matches none of the
            // listed pay types, Wallet among them, changes no Yj_ total.
            foreach (DayAccountItemInfo item in dayAccountInfo.Items)
            {
                if (item.Biz_Type == ((int)DayAccountItemBizType.Withdraw).ToString("d"))
                {
                    if (item.PayType_Code == ((int)PayType.Cash).ToString("d"))
                    {
                        dayAccountInfo.Yj_Cash -= item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.MasterCard).ToString("d"))
                    {
                        dayAccountInfo.Yj_MasterCard -= item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.DebitCard).ToString("d"))
                    {
                        dayAccountInfo.Yj_DebitCard -= item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Zhifubao).ToString("d"))
                    {
                        dayAccountInfo.Yj_Zhifubao -= item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Weixin).ToString("d"))
                    {
                        dayAccountInfo.Yj_Weixin -= item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.PointCard).ToString("d"))
                    {
                        dayAccountInfo.Yj_PointCard -= item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Voucher).ToString("d"))
                    {
                        dayAccountInfo.Yj_Voucher -= item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Point).ToString("d"))
                    {
                        dayAccountInfo.Yj_Point -= item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Qianfeijizhang).ToString("d"))
                    {
                        dayAccountInfo.Yj_Qianfeijizhang -= item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Free).ToString("d"))
                    {
                        dayAccountInfo.Yj_Free -= item.Yj_Amount;
                    }
                }
                else
                {
                    // Charge, Consume and PointCardConsume items all land in the same per-pay-type
                    // Yj_ totals, so these totals mix all three sources.
                    if (item.PayType_Code == ((int)PayType.Cash).ToString("d"))
                    {
                        dayAccountInfo.Yj_Cash += item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.MasterCard).ToString("d"))
                    {
                        dayAccountInfo.Yj_MasterCard += item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.DebitCard).ToString("d"))
                    {
                        dayAccountInfo.Yj_DebitCard += item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Zhifubao).ToString("d"))
                    {
                        dayAccountInfo.Yj_Zhifubao += item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Weixin).ToString("d"))
                    {
                        dayAccountInfo.Yj_Weixin += item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.PointCard).ToString("d"))
                    {
                        dayAccountInfo.Yj_PointCard += item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Voucher).ToString("d"))
                    {
                        dayAccountInfo.Yj_Voucher += item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Point).ToString("d"))
                    {
                        dayAccountInfo.Yj_Point += item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Qianfeijizhang).ToString("d"))
                    {
                        dayAccountInfo.Yj_Qianfeijizhang += item.Yj_Amount;
                    }
                    else if (item.PayType_Code == ((int)PayType.Free).ToString("d"))
                    {
                        dayAccountInfo.Yj_Free += item.Yj_Amount;
                    }
                }
            }



            // Serialization uses only the totals and Items gathered above; BuildResult queries
            // nothing itself.
            return BuildResult(dayAccountInfo);
        }



        /// <summary>
        /// Builds a key-to-string dictionary of formatted totals and then joins it into one object
        /// text. Dictionary.Add throws on a repeated key, and LoadData's catch would turn that into
        /// "error", so every key must stay unique. The key order in the output follows the
        /// dictionary's enumeration.
        /// </summary>
        private string BuildResult(DayAccountInfo dayAccountInfo)
        {
            #region 转成字符串

            //项目结果对象
            Dictionary<string, string> dictionaryResult = new Dictionary<string, string>();

            //充值赠送合计
            string czzshj = dayAccountInfo.Donate_Amount.ToString("F2");
            // F2 formats with exactly two decimals using the current culture. decimal.Parse later
            // reads these strings back with the same culture.
            dictionaryResult.Add("czzshj", czzshj);

            //消费优惠合计
            string xfyhhj = dayAccountInfo.Discount_Amount.ToString("F2");
            dictionaryResult.Add("xfyhhj", xfyhhj);

            //充值合计
            string czhj = (dayAccountInfo.Czsk_Amount - dayAccountInfo.Cztk_Amount).ToString("F2");
            // Because Cztk_Amount holds negated CX amounts, this difference nets them out. For
            // example, Czsk 100.00 and Cztk 30.00 give "70.00".
            dictionaryResult.Add("czhj", czhj);

            //充值收款
            string czsk = dayAccountInfo.Czsk_Amount.ToString("F2");
            dictionaryResult.Add("czsk", czsk);

            //充值退款
            string cztk = dayAccountInfo.Cztk_Amount.ToString("F2");
            dictionaryResult.Add("cztk", cztk);

            //充值收款笔数
            string czskbs = dayAccountInfo.Czsk_Count.ToString();
            // Counts are formatted as plain integers but still end up quoted, for example
            // "czskbs":"3".
            dictionaryResult.Add("czskbs", czskbs);

            //充值退款笔数
            string cztkbs = dayAccountInfo.Cztk_Count.ToString();
            dictionaryResult.Add("cztkbs", cztkbs);

            //A前厅
            //消费合计
            string xfhj = (dayAccountInfo.Xfsk_Amount - dayAccountInfo.Xftk_Amount).ToString("F2");
            // Same netting as the charge total, applied to the consume fields.
            dictionaryResult.Add("xfhj", xfhj);

            //消费收款
            string xfsk = dayAccountInfo.Xfsk_Amount.ToString("F2");
            dictionaryResult.Add("xfsk", xfsk);

            //消费退款
            string xftk = dayAccountInfo.Xftk_Amount.ToString("F2");
            dictionaryResult.Add("xftk", xftk);
            //消费收款笔数
            string xfskbs = dayAccountInfo.Xfsk_Count.ToString();
            dictionaryResult.Add("xfskbs", xfskbs);
            //消费退款笔数
            string xftkbs = dayAccountInfo.Xftk_Count.ToString();
            dictionaryResult.Add("xftkbs", xftkbs);



            //会员卡
            //合计
            string jckhj = (dayAccountInfo.Jckxssk_Amount - dayAccountInfo.Jckxstk_Amount).ToString("F2");
            // Same netting, applied to the point-card fields.
            dictionaryResult.Add("jckhj", jckhj); 
            //收款
            string jcksk = dayAccountInfo.Jckxssk_Amount.ToString("F2");
            dictionaryResult.Add("jcksk", jcksk);                
            //退款
            string jcktk = dayAccountInfo.Jckxstk_Amount.ToString("F2");
            dictionaryResult.Add("jcktk", jcktk);                
            //收款笔数
            string jckskbs = dayAccountInfo.Jckxssk_Count.ToString();
            dictionaryResult.Add("jckskbs", jckskbs);
            //退款笔数
            string jcktkbs = dayAccountInfo.Jckxstk_Count.ToString();
            dictionaryResult.Add("jcktkbs", jcktkbs);

            //提现
            //合计
            string txhj = dayAccountInfo.Tx_Amount.ToString("F2");
            // Withdrawals have no refund side, so their total is Tx_Amount as it is.
            dictionaryResult.Add("txhj", txhj);
            //提现笔数
            string txbs = dayAccountInfo.Tx_Count.ToString();
            dictionaryResult.Add("txbs", txbs);




            //A前厅余缴冲值款
            //A前厅余缴冲值款 - 现金
            string cz_cash = Get_Cz_MX(((int)PayType.Cash).ToString("d"), dayAccountInfo);
            // Each Get_Cz_MX call returns the Charge item's Yj_Amount for one pay type, or "0.00"
            // when no row of that type was seen.
            dictionaryResult.Add("cz_cash", cz_cash);

            //A前厅余缴冲值款 - 万事达卡
            string cz_mastercard = Get_Cz_MX(((int)PayType.MasterCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("cz_mastercard", cz_mastercard);

            //A前厅余缴冲值款 - 储蓄卡
            string cz_debitcard = Get_Cz_MX(((int)PayType.DebitCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("cz_debitcard", cz_debitcard);

            //A前厅余缴冲值款 - 支付宝
            string cz_zhifubao = Get_Cz_MX(((int)PayType.Zhifubao).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("cz_zhifubao", cz_zhifubao);

            //A前厅余缴冲值款 - 微信支付
            string cz_weixin = Get_Cz_MX(((int)PayType.Weixin).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("cz_weixin", cz_weixin);

            //A前厅余缴冲值款 - 微客钱包
            string cz_wallet = Get_Cz_MX(((int)PayType.Wallet).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("cz_wallet", cz_wallet);

            //A前厅余缴冲值款 - 签账记账
            string cz_qianfeijizhang = Get_Cz_MX(((int)PayType.Qianfeijizhang).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("cz_qianfeijizhang", cz_qianfeijizhang);

            //A前厅余缴冲值款 - 空中会员卡
            string cz_jck = Get_Cz_MX(((int)PayType.PointCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("cz_jck", cz_jck);

            //A前厅余缴冲值款 - 代金券
            string cz_voucher = Get_Cz_MX(((int)PayType.Voucher).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("cz_voucher", cz_voucher);

            //A前厅余缴冲值款 - 赠送
            string cz_free = "0.00";
            // The free column for charges is a fixed "0.00" and is not looked up, so a Charge item
            // with the Free code would not appear here.
            dictionaryResult.Add("cz_free", cz_free);




            //A消费收款 - 现金
            string xf_cash = Get_Xf_MX(((int)PayType.Cash).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("xf_cash", xf_cash);

            //A消费收款 - 万事达卡
            string xf_mastercard = Get_Xf_MX(((int)PayType.MasterCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("xf_mastercard", xf_mastercard);

            //A消费收款 - 储蓄卡
            string xf_debitcard = Get_Xf_MX(((int)PayType.DebitCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("xf_debitcard", xf_debitcard);

            //A消费收款 - 支付宝
            string xf_zhifubao = Get_Xf_MX(((int)PayType.Zhifubao).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("xf_zhifubao", xf_zhifubao);

            //A消费收款 - 微信支付
            string xf_weixin = Get_Xf_MX(((int)PayType.Weixin).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("xf_weixin", xf_weixin);

            //A消费收款 - 微客钱包
            string xf_wallet = Get_Xf_MX(((int)PayType.Wallet).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("xf_wallet", xf_wallet);

            //A消费收款 - 签账记账
            string xf_qianfeijizhang = Get_Xf_MX(((int)PayType.Qianfeijizhang).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("xf_qianfeijizhang", xf_qianfeijizhang);

            //A消费收款 - 空中会员卡
            string xf_jck = Get_Xf_MX(((int)PayType.PointCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("xf_jck", xf_jck);

            //A消费收款 - 代金券
            string xf_voucher = Get_Xf_MX(((int)PayType.Voucher).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("xf_voucher", xf_voucher);

            //A消费收款 - 积分兑换
            string xf_point = Get_Xf_MX(((int)PayType.Point).ToString("d"), dayAccountInfo);

            //A消费收款 - 赠送
            string xf_free = Get_Xf_MX(((int)PayType.Free).ToString("d"), dayAccountInfo);
            // Consume is the only group whose free column is looked up through its helper; the
            // charge, point-card and withdraw free columns are fixed.
            dictionaryResult.Add("xf_free", xf_free);



            //A会员卡消费收款 - 现金
            string jck_cash = Get_Jck_MX(((int)PayType.Cash).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("jck_cash", jck_cash);

            //A会员卡消费收款 - 万事达卡
            string jck_mastercard = Get_Jck_MX(((int)PayType.MasterCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("jck_mastercard", jck_mastercard);

            //A会员卡消费收款 - 储蓄卡
            string jck_debitcard = Get_Jck_MX(((int)PayType.DebitCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("jck_debitcard", jck_debitcard);

            //A会员卡消费收款 - 支付宝
            string jck_zhifubao = Get_Jck_MX(((int)PayType.Zhifubao).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("jck_zhifubao", jck_zhifubao);

            //A会员卡消费收款 - 微信支付
            string jck_weixin = Get_Jck_MX(((int)PayType.Weixin).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("jck_weixin", jck_weixin);

            //A会员卡消费收款 - 微客钱包
            string jck_wallet = Get_Jck_MX(((int)PayType.Wallet).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("jck_wallet", jck_wallet);

            //A会员卡消费收款 - 签账记账
            string jck_qianfeijizhang = Get_Jck_MX(((int)PayType.Qianfeijizhang).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("jck_qianfeijizhang", jck_qianfeijizhang);

            //A会员卡消费收款 - 空中会员卡
            string jck_jck = Get_Jck_MX(((int)PayType.PointCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("jck_jck", jck_jck);

            //A会员卡消费收款 - 代金券
            string jck_voucher = Get_Jck_MX(((int)PayType.Voucher).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("jck_voucher", jck_voucher);

            //A会员卡消费收款 - 赠送
            string jck_free = "0.00";
            // Fixed like cz_free: any PointCardConsume item with the Free code is not read.
            dictionaryResult.Add("jck_free", jck_free);



            //A提现收款 - 现金
            string tx_cash = Get_Tx_MX(((int)PayType.Cash).ToString("d"), dayAccountInfo);
            // Get_Tx_MX returns the withdraw sum as a positive figure; the hj_ lines below
            // subtract it.
            dictionaryResult.Add("tx_cash", tx_cash);

            //A提现收款 - 万事达卡
            string tx_mastercard = Get_Tx_MX(((int)PayType.MasterCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("tx_mastercard", tx_mastercard);

            //A提现收款 - 储蓄卡
            string tx_debitcard = Get_Tx_MX(((int)PayType.DebitCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("tx_debitcard", tx_debitcard);

            //A提现收款 - 支付宝
            string tx_zhifubao = Get_Tx_MX(((int)PayType.Zhifubao).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("tx_zhifubao", tx_zhifubao);

            //A提现收款 - 微信支付
            string tx_weixin = Get_Tx_MX(((int)PayType.Weixin).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("tx_weixin", tx_weixin);

            //A提现收款 - 微客钱包
            string tx_wallet = Get_Tx_MX(((int)PayType.Wallet).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("tx_wallet", tx_wallet);

            //A提现收款 - 签账记账
            string tx_qianfeijizhang = Get_Tx_MX(((int)PayType.Qianfeijizhang).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("tx_qianfeijizhang", tx_qianfeijizhang);

            //A提现收款 - 空中会员卡
            string tx_jck = Get_Tx_MX(((int)PayType.PointCard).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("tx_jck", tx_jck);

            //A提现收款 - 代金券
            string tx_voucher = Get_Tx_MX(((int)PayType.Voucher).ToString("d"), dayAccountInfo);
            dictionaryResult.Add("tx_voucher", tx_voucher);

            //A提现收款 - 赠送
            string tx_free = "0.00";
            // Fixed like the other free columns, so withdraw amounts with the Free code are left
            // out of the output.
            dictionaryResult.Add("tx_free", tx_free);



            //A合计 - 现金
            string hj_cash = (decimal.Parse(cz_cash) + decimal.Parse(xf_cash) + decimal.Parse(jck_cash) - decimal.Parse(tx_cash)).ToString("F2");
            // The per-pay-type total is charge + consume + point-card - withdraw, using the
            // already-formatted strings. Each term is therefore rounded to two decimals before it
            // is summed. For example, 200.00 + 150.00 + 0.00 - 50.00 gives "300.00".
            dictionaryResult.Add("hj_cash", hj_cash);

            string hj_cash_dx = "";
            // MoneyToChinese is called only with a non-negative figure. A negative cash total is
            // converted from its absolute value, re-formatted to F2 and given the 负 prefix, so
            // -12.50 is converted as "12.50".
            if (decimal.Parse(hj_cash) >= 0)
            {
                hj_cash_dx = new PRINENOR.Utils.MoneyHelper().MoneyToChinese(hj_cash);
            }
            else
            {
                hj_cash_dx = "负" + new PRINENOR.Utils.MoneyHelper().MoneyToChinese(Math.Abs(decimal.Parse(hj_cash)).ToString("F2"));
            }
            dictionaryResult.Add("hj_cash_dx", hj_cash_dx);

            //A合计 - 万事达卡
            string hj_mastercard = (decimal.Parse(cz_mastercard) + decimal.Parse(xf_mastercard) + decimal.Parse(jck_mastercard) - decimal.Parse(tx_mastercard)).ToString("F2");
            // The remaining pay types follow the cash formula but get no spelled-out text; only
            // cash has a _dx entry.
            dictionaryResult.Add("hj_mastercard", hj_mastercard);

            //A合计 - 储蓄卡
            string hj_debitcard = (decimal.Parse(cz_debitcard) + decimal.Parse(xf_debitcard) + decimal.Parse(jck_debitcard) - decimal.Parse(tx_debitcard)).ToString("F2");
            dictionaryResult.Add("hj_debitcard", hj_debitcard);

            //A合计 - 支付宝
            string hj_zhifubao = (decimal.Parse(cz_zhifubao) + decimal.Parse(xf_zhifubao) + decimal.Parse(jck_zhifubao) - decimal.Parse(tx_zhifubao)).ToString("F2");
            dictionaryResult.Add("hj_zhifubao", hj_zhifubao);

            //A合计 - 微信支付
            string hj_weixin = (decimal.Parse(cz_weixin) + decimal.Parse(xf_weixin) + decimal.Parse(jck_weixin) - decimal.Parse(tx_weixin)).ToString("F2");
            dictionaryResult.Add("hj_weixin", hj_weixin);

            //A合计 - 微客钱包
            string hj_wallet = (decimal.Parse(cz_wallet) + decimal.Parse(xf_wallet) + decimal.Parse(jck_wallet) - decimal.Parse(tx_wallet)).ToString("F2");
            dictionaryResult.Add("hj_wallet", hj_wallet);

            //A合计 - 签账记账
            string hj_qianfeijizhang = (decimal.Parse(cz_qianfeijizhang) + decimal.Parse(xf_qianfeijizhang) + decimal.Parse(jck_qianfeijizhang) - decimal.Parse(tx_qianfeijizhang)).ToString("F2");
            dictionaryResult.Add("hj_qianfeijizhang", hj_qianfeijizhang);

            //A合计 - 空中会员卡
            string hj_jck = (decimal.Parse(cz_jck) + decimal.Parse(xf_jck) + decimal.Parse(jck_jck) - decimal.Parse(tx_jck)).ToString("F2");
            dictionaryResult.Add("hj_jck", hj_jck);

            //A合计 - 代金券
            string hj_voucher = (decimal.Parse(cz_voucher) + decimal.Parse(xf_voucher) + decimal.Parse(jck_voucher) - decimal.Parse(tx_voucher)).ToString("F2");
            dictionaryResult.Add("hj_voucher", hj_voucher);

            //A合计 - 积分兑换
            string hj_point = decimal.Parse(xf_point).ToString("F2");
            // Point and free totals come only from the consume column, since the other groups have
            // no lookup for these pay types.
            dictionaryResult.Add("hj_point", hj_point);

            //A合计 - 赠送
            string hj_free = decimal.Parse(xf_free).ToString("F2");
            dictionaryResult.Add("hj_free", hj_free);

            //A合计 - 扣除销售积分数
            dictionaryResult.Add("cost_points", dayAccountInfo.Cost_Points.ToString());

            

            #endregion

            #region 拼接Json字符串



            // Every value, counts included, is wrapped in double quotes, so callers receive all
            // figures as strings.
            List<string> parms = new List<string>();
            foreach (string key in dictionaryResult.Keys)
            {
                string v = "";
                if (!dictionaryResult.TryGetValue(key, out v))
                {
                    throw new Exception("没有找到" + key + "的值！");
                }

                string k = "\"" + key + "\"";
                string vv = "\"" + v + "\"";

                parms.Add((k + ":" + vv));
            }
            string[] childrenArray = parms.ToArray();
            // Because every key above is added unconditionally, the object always contains the
            // same set of keys, each holding "0.00" or "0" when nothing matched.
            string resultStr = "{" + string.Join(",", childrenArray) + "}";
            return resultStr;
            #endregion
        }


        /// <summary>
        /// Looks up the one Charge item for a pay type code; LoadData's Find-before-Add grouping
        /// guarantees at most one exists. It returns "0.00" when no such item exists, so
        /// BuildResult can always parse the result.
        /// </summary>
        private string Get_Cz_MX(string payTypeCode, DayAccountInfo dayAccountInfo)
        {
            DayAccountItemInfo item = dayAccountInfo.Items.Find(delegate(DayAccountItemInfo arg)
                {
                    return arg.PayType_Code == payTypeCode && arg.Biz_Type == ((int)DayAccountItemBizType.Charge).ToString("d");
                });
            if (item == null)
            {
                return "0.00";
            }
            return item.Yj_Amount.ToString("F2");
        }

        /// <summary>
        /// Same lookup over Consume items. These items were filled from consume payment rows, so
        /// the value is a net sum of raw pay amounts, with CX rows included at their stored sign.
        /// </summary>
        private string Get_Xf_MX(string payTypeCode, DayAccountInfo dayAccountInfo)
        {
            DayAccountItemInfo item = dayAccountInfo.Items.Find(delegate(DayAccountItemInfo arg)
            {
                return arg.PayType_Code == payTypeCode && arg.Biz_Type == ((int)DayAccountItemBizType.Consume).ToString("d");
            });
            if (item == null)
            {
                return "0.00";
            }
            return item.Yj_Amount.ToString("F2");
        }

        /// <summary>
        /// Same lookup over PointCardConsume items, returning "0.00" when that pay type had no
        /// point-card charge rows.
        /// </summary>
        private string Get_Jck_MX(string payTypeCode, DayAccountInfo dayAccountInfo)
        {
            DayAccountItemInfo item = dayAccountInfo.Items.Find(delegate(DayAccountItemInfo arg)
            {
                return arg.PayType_Code == payTypeCode && arg.Biz_Type == ((int)DayAccountItemBizType.PointCardConsume).ToString("d");
            });
            if (item == null)
            {
                return "0.00";
            }
            return item.Yj_Amount.ToString("F2");
        }

        /// <summary>
        /// Same lookup over Withdraw items. The amount is returned as the positive sum of
        /// Withdraw_Amount; callers are the ones who subtract it.
        /// </summary>
        private string Get_Tx_MX(string payTypeCode, DayAccountInfo dayAccountInfo)
        {
            DayAccountItemInfo item = dayAccountInfo.Items.Find(delegate(DayAccountItemInfo arg)
            {
                return arg.PayType_Code == payTypeCode && arg.Biz_Type == ((int)DayAccountItemBizType.Withdraw).ToString("d");
            });
            if (item == null)
            {
                return "0.00";
            }
            return item.Yj_Amount.ToString("F2");
        }



    }
}
