/*
 * Serves the checkout page for an existing order and posts its settlement. On a first request
 * without act, Page_Load fills the pay-type list and hidden fields from system config and the
 * current employee. It then loads the order named by the orderno query value, refuses missing
 * orders and orders from another shop, and stores the order number in hfKey. The page then posts
 * back with act=add, and Add reloads the order from hfKey, builds a charge record with payment and
 * item lines from parallel form fields, validates it and hands it to ConsumeCharge.Charge. The
 * reply is plain text: "ok|" plus the business number on success, otherwise whatever ResponseError
 * writes for the error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;

using PRINENOR.Modules.BrideDor.Core.Business.Consume;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class charge_by_order_v2 : BasePage_Edit
    {
        /// <summary>
        /// Order number for the current request, taken from the orderno query value on first load
        /// or from the posted hfKey field during the add post.
        /// </summary>
        private string orderNo;
        /// <summary>
        /// Order loaded by Page_Load or by Add; Add's final stage copies its number, type, sequence
        /// and table fields onto the charge record, so it must be set before that stage runs.
        /// </summary>
        protected OrderInfo orderInfo;

        /// <summary>
        /// Works in two modes keyed on the act query value: with act it serves the settlement post
        /// as a text response and never renders the form; without act it prepares the form, on the
        /// first request only.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            String action = Request.QueryString["act"];
            if (!String.IsNullOrEmpty(action))
            {
                action = action.ToLower();

                bool operateStatus = false;

                string bizNo1 = null;
                string error1 = null;
                switch (action)
                {
                    case "add":
                        operateStatus = this.Add(out bizNo1, out error1);
                        break;
                }

                // Success writes "ok|" followed by the number Add returned, and Response.End stops
                // the request so nothing further is appended to that text.
                if (operateStatus)
                {
                    Response.Write("ok|" + bizNo1);
                    Response.End();
                    return;
                }

                if ((String.IsNullOrEmpty(action)))
                {
                    error1 = "未知的参数值：act=" + action;
                }

                // Every path that did not succeed ends here, including any act other than add,
                // which leaves operateStatus false and error1 null.
                this.ResponseError(error1);
            }
            else
            {

                // Setup runs only on the first request, so LoadPayTypes does not append its nine
                // items again on a postback.
                if (!Page.IsPostBack)
                {
                    this.LoadPayTypes();

                    if (SystemConfig.BizConfigInfo.PrintConsumeChargeBill)
                    {
                        ckbPrintBill.Checked = true;
                    }

                    if (SystemConfig.BizConfigInfo.NotifyMemberWhenCharged)
                    {
                        ckbNotify.Checked = true;
                    }

                    // The item-name box opens its drop-down from one of two data pages, chosen by
                    // whether charge items use stock management; the other arguments are passed to
                    // the client handler unchanged.
                    if (SystemConfig.BizConfigInfo.ChargeItem_Apply_StockManage)
                    {
                        this.txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems_with_stock.aspx',true,true,500,180);");
                    }
                    else
                    {
                        this.txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems.aspx',true,true,500,180);");
                    }

                    // These config and employee values are emitted as hidden fields for the page;
                    // Add does not read any of these five back.
                    this.hfPointXSEqualMoney.Value = SystemConfig.BizConfigInfo.Point_XS_Equal_Money.ToString();
                    this.hfMemberPlatSiteURL.Value = SystemConfig.BizConfigInfo.Member_Plat_SiteURL;
                    this.hfGlobalShopCode.Value = SystemConfig.BizConfigInfo.Global_Shop_Code;
                    this.hfEmployeeID.Value = this.EmployeeID;
                    this.hfEmployeeName.Value = this.EmployeeName;

                    // A missing orderno ends the response with an error message, and Response.End
                    // halts the request, so the lookup below never runs with an empty key.
                    this.orderNo = this.Request.QueryString["orderno"];
                    if (String.IsNullOrEmpty(this.orderNo))
                    {
                        this.Response.Write("参数[orderno]的值无效！");
                        this.Response.End();
                    }

                    Core.Business.MainBiz.Order order = new Core.Business.MainBiz.Order();
                    // The local variable shadows the field, so the loaded order is also copied to
                    // this.orderInfo for code that runs after this block.
                    OrderInfo orderInfo = order.GetEntity(this.orderNo, true);

                    this.orderInfo = orderInfo;

                    if (orderInfo == null || String.IsNullOrEmpty(orderInfo.Order_No))
                    {
                        this.Response.Write("该订单不存在或已删除！");
                        this.Response.End();
                    }
                    else
                    {
                        // Orders from another shop are refused by comparing the order's Shop_Code
                        // with the page's ShopCode.
                        if (orderInfo.Shop_Code != this.ShopCode)
                        {
                            this.Response.Write("该订单不属于本店！");
                            this.Response.End();
                        }

                        this.hfTableNo.Value = orderInfo.Table_No;
                        // hfKey carries the order number into the form; Add reads the order number
                        // from this posted field, not from the query string, and reloads the order
                        // itself.
                        this.hfKey.Value = this.orderNo;
                    }


                    lblFormTitle.Text = "结账收银";
                    // Order_Type is stored as a numeric string, so each enum member is cast to int
                    // and formatted before comparing; eat-in orders add the table and sequence
                    // numbers to the title, takeaway orders add a fixed suffix, and other types
                    // keep the plain title.
                    if (orderInfo.Order_Type == ((int)Core.Enums.Order.OrderType.Dianneixiaofei).ToString("d"))
                    {
                        lblFormTitle.Text += "（台号：" + orderInfo.Table_No + "，序号：" + orderInfo.Order_SequenceNo + "）";
                    }
                    else if (orderInfo.Order_Type == ((int)Core.Enums.Order.OrderType.Waimai).ToString("d"))
                    {
                        lblFormTitle.Text += "（外卖）";
                    }

                }
            }
        }

        /// <summary>
        /// Fills ddlPayTypes with nine fixed options in this order, each value being the pay type's
        /// integer code as a string and each text coming from PayTypeConverter. The first item,
        /// cash, is the one the list shows as selected by default. Voucher is not offered here
        /// because Add builds a voucher payment separately from the voucher fields.
        /// </summary>
        public void LoadPayTypes()
        {
            ListItem item = null;

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(((int)PayType.Cash).ToString("d")), ((int)PayType.Cash).ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(((int)PayType.Wallet).ToString("d")), ((int)PayType.Wallet).ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(((int)PayType.Zhifubao).ToString("d")), ((int)PayType.Zhifubao).ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(((int)PayType.Weixin).ToString("d")), ((int)PayType.Weixin).ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(((int)PayType.ICBCPayCard).ToString("d")), ((int)PayType.ICBCPayCard).ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(((int)PayType.BankCard_ICBC).ToString("d")), ((int)PayType.BankCard_ICBC).ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(((int)PayType.DebitCard).ToString("d")), ((int)PayType.DebitCard).ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(((int)PayType.Qianfeijizhang).ToString("d")), ((int)PayType.Qianfeijizhang).ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(((int)PayType.Other).ToString("d")), ((int)PayType.Other).ToString("d"));
            this.ddlPayTypes.Items.Add(item);
        }

        /// <summary>
        /// Runs the whole settlement for act=add in three guarded stages: reload and check the
        /// order, build and validate the charge record from the post, then call
        /// ConsumeCharge.Charge. Each stage catches its own exceptions and turns them into
        /// errorInfo with a stage prefix. Every validation failure returns before Charge is called,
        /// so a rejected post reaches no charge here. bizNo is filled only by Charge.
        /// </summary>
        private bool Add(out string bizNo, out string errorInfo)
        {
            bizNo = String.Empty;
            errorInfo = String.Empty;

            try
            {
                // The order is looked up again from the posted hfKey, so the existence and shop
                // checks from page load are repeated for this request; the this.orderInfo set here
                // is what the final stage copies onto the charge record.
                this.orderNo = Request.Form["hfKey"];

                Core.Business.MainBiz.Order order = new Core.Business.MainBiz.Order();
                OrderInfo orderInfo = order.GetEntity(this.orderNo, true);

                this.orderInfo = orderInfo;

                if (orderInfo == null || String.IsNullOrEmpty(orderInfo.Order_No))
                {
                    errorInfo = "该订单不存在或已删除";
                    return false;
                }

                if (orderInfo.Shop_Code != this.ShopCode)
                {
                    errorInfo = "该订单不属于本店";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "获取订单信息失败：" + ex.Message;
                return false;
            }

            Core.Model.Consume.ChargeMasterInfo chargeMasterInfo = new Core.Model.Consume.ChargeMasterInfo();

            try
            {
                chargeMasterInfo.Name = Request.Form["hfMemberName"];
                chargeMasterInfo.MemberID = Request.Form["hfMemberID"];
                chargeMasterInfo.CardNo = Request.Form["hfCardNo"];
                chargeMasterInfo.MobileNo = Request.Form["hfMobileNo"];
                // Costs, the total before discounts, comes from the posted hfTotalAmount; a
                // non-numeric value throws and is reported by the outer catch as an assignment
                // failure.
                chargeMasterInfo.Costs = decimal.Parse(Request.Form["hfTotalAmount"]);
                try
                {
                    // Tendered and change amounts come from the query string; if either one is
                    // missing or invalid, both are reset, so a valid sk paired with an invalid zl
                    // still ends as 0 and 0.
                    chargeMasterInfo.SK_Amount = decimal.Parse(Request.QueryString["sk"]);
                    chargeMasterInfo.ZL_Amount = decimal.Parse(Request.QueryString["zl"]);
                }
                catch { chargeMasterInfo.SK_Amount = (decimal)0.0; chargeMasterInfo.ZL_Amount = (decimal)0.0; }
              
                // The remark is HTML-encoded before storage, and the strategy note below is
                // appended after any existing text with a full-width semicolon between them.
                chargeMasterInfo.Remark = StringHelper.HtmlEncode(Request.Form["txtRemark"]);
                string strategyCode = Request.Form["hfStrategyCode"];
                if ((chargeMasterInfo.Charges != chargeMasterInfo.Costs) && !(String.IsNullOrEmpty(strategyCode)))
                {
                    if (String.IsNullOrEmpty(chargeMasterInfo.Remark))
                    {
                        chargeMasterInfo.Remark = "应用了营销策略（策略代码：" + strategyCode + ")";
                    }
                    else
                    {
                        chargeMasterInfo.Remark += "；应用了营销策略（策略代码：" + strategyCode + ")";
                    }
                }

                // For the free-customer settle type, the posted member name is replaced by a fixed
                // walk-in label.
                chargeMasterInfo.Customer_Type = Request.Form["rblSettleType"];
                if (chargeMasterInfo.Customer_Type == ((int)Core.Enums.ConsumeCharge.CustomerType.FreeCustomer).ToString("d"))
                {
                    chargeMasterInfo.Name = "散客";
                }
                // The invoice flag is read from the query string, while the debt contact fields
                // are read from the form.
                chargeMasterInfo.Invoice_Gived = Request.QueryString["invoicegived"];
                chargeMasterInfo.DebtCustomerName = Request.Form["txtDebtCustomerName"];
                chargeMasterInfo.DebtMobileNo = Request.Form["txtDebtMobileNo"];

                //支付金额解析开始
                decimal payAmount = (decimal)0.00;
                decimal voucherFaceValue = (decimal)0.00;

                try
                {
                    // The cash-side amount must parse and must not be negative; the negative case
                    // throws inside the same try, so both failures land in this catch and report
                    // the same "01|" message.
                    payAmount = decimal.Parse(Request.Form["hfPayAmount"]);
                    if (payAmount < 0.00M)
                    {
                        throw new Exception("支付金额算数溢出！");
                    }
                }
                catch
                {
                    errorInfo = "01|支付金额不是有效的数字!";
                    return false;
                }

                string voucherNo = Request.Form["hfVoucherNo"];

                // The voucher face value is parsed only when a voucher number was posted; without
                // one it stays zero, and no voucher payment line is added.
                if (!String.IsNullOrEmpty(voucherNo))
                {
                    try
                    {
                        voucherFaceValue = decimal.Parse(Request.Form["hfVoucherFaceValue"]);
                        if (voucherFaceValue < 0.00M)
                        {
                            throw new Exception("代金券面值算数溢出！");
                        }
                    }
                    catch
                    {
                        errorInfo = "01|代金券面值不是有效的数字!";
                        return false;
                    }
                }


                List<Core.Model.Consume.ChargePaymentInfo> payments = new List<Core.Model.Consume.ChargePaymentInfo>();

                Core.Model.Consume.ChargePaymentInfo payment = null;
                // A non-zero amount becomes one payment line with the pay type selected in
                // ddlPayTypes, and a non-zero voucher becomes a second line carrying the voucher
                // number as its certificate; for example, 80 paid plus a 20 voucher gives two
                // lines of 80 and 20.
                if (payAmount > 0.00M)
                {
                    payment = new Core.Model.Consume.ChargePaymentInfo();
                    payment.PayAmount = payAmount;
                    payment.PayType_Code = Request.Form["ddlPayTypes"];
                    payment.PayType_Name = PayTypeConverter.Convert_Value_ToText(payment.PayType_Code);

                    payment.Certificate_No = "";

                    payments.Add(payment);
                }

                if (voucherFaceValue > 0.00M)
                {
                    payment = new Core.Model.Consume.ChargePaymentInfo();
                    payment.PayAmount = voucherFaceValue;
                    payment.PayType_Code = ((int)PayType.Voucher).ToString("d");
                    payment.PayType_Name = PayTypeConverter.Convert_Value_ToText(payment.PayType_Code);

                    payment.Certificate_No = voucherNo;

                    payments.Add(payment);
                }

                // With an empty payment list, payAmount must be zero at this point, so this adds a
                // zero-amount wallet line; without it PayType_Desc would stay blank and the
                // pay-type check below would reject the charge.
                if (chargeMasterInfo.Charges == 0.00M && payments.Count == 0)
                {
                    payment = new Core.Model.Consume.ChargePaymentInfo();
                    payment.PayAmount = payAmount;
                    payment.PayType_Code = ((int)PayType.Wallet).ToString("d");
                    payment.PayType_Name = PayTypeConverter.Convert_Value_ToText(payment.PayType_Code);

                    payment.Certificate_No = "";

                    payments.Add(payment);
                }

                chargeMasterInfo.Payments = payments;

                // A single payment is described by its name alone; several are joined as
                // name(amount) with two decimals, so lines A 80 and B 20 give "A(80.00),B(20.00)"
                // once the loop's leading comma is stripped.
                string payTypeDesc = "";
                if (chargeMasterInfo.Payments.Count == 1)
                {
                    payTypeDesc = chargeMasterInfo.Payments[0].PayType_Name;
                }
                else if (chargeMasterInfo.Payments.Count > 1)
                {
                    foreach (Core.Model.Consume.ChargePaymentInfo p in payments)
                    {
                        payTypeDesc += "," + p.PayType_Name + "(" + p.PayAmount.ToString("F2") + ")";
                    }

                    if (payTypeDesc.StartsWith(","))
                    {
                        payTypeDesc = payTypeDesc.Remove(0, 1);
                    }
                }
                chargeMasterInfo.PayType_Desc = payTypeDesc;

                // Totals are derived from the payments, not from the items: with Costs 120, 80
                // paid and a 20 voucher, PayAmount and Charges both become 100 and Discounts
                // becomes 20.
                chargeMasterInfo.PayAmount = payAmount + voucherFaceValue;
                chargeMasterInfo.Charges = chargeMasterInfo.PayAmount;
                chargeMasterInfo.Discounts = chargeMasterInfo.Costs - chargeMasterInfo.PayAmount;
                //支付金额解析结束

                //消费清单解析开始
                string[] arrType = Request.Form["hfItemType"].Split(',');
                // Item data arrives as parallel comma-separated form fields, and index i of each
                // array describes one item. No value may therefore contain a comma, and every
                // field needs at least as many entries as hfItemName. A missing field throws on
                // Split; that failure, like any index mismatch, lands in the outer catch.
                string[] arrCategory = Request.Form["hfItemCategory"].Split(',');
                string[] arrName = Request.Form["hfItemName"].Split(',');
                string[] arrCode = Request.Form["hfItemCode"].Split(',');
                string[] arrUnit = Request.Form["hfUnit"].Split(',');
                string[] arrPrice = Request.Form["hfPrice"].Split(',');
                string[] arrFinalPrice = Request.Form["txtFinalPrice"].Split(',');
                string[] arrQuantity = Request.Form["txtQuantity"].Split(',');
                string[] arrAmount = Request.Form["hfAmount"].Split(',');
                string[] arrWaiterName = Request.Form["txtWaiterName"].Split(',');
                string[] arrWaiterCode = Request.Form["hfWaiterCode"].Split(',');
                string[] arrDonate = Request.Form["hfDonate"].Split(',');

                string sTotalCosts = Request.Form["hfTotalAmount"];
                string sTotalCharges = Request.Form["hfTotalCharges"];


                List<Core.Model.Consume.ChargeItemInfo> chargeItems = new List<Core.Model.Consume.ChargeItemInfo>();
                Core.Model.Consume.ChargeItemInfo chargeItem = null;

                // hfTotalCharges is the client's total of the charged items; after the loop it is
                // compared with the server-side sum of the non-donated items.
                decimal totalCost = decimal.Parse(sTotalCosts);
                decimal totalCharge = decimal.Parse(sTotalCharges);
                decimal thisScopeChargeValue = (decimal)0.00;

                for (int i = 0; i < arrName.Length; i++)
                {
                    string itemType = arrType[i];
                    string itemCategory = arrCategory[i];
                    string itemName = arrName[i];
                    string itemCode = arrCode[i];
                    string unit = arrUnit[i];
                    string price = arrPrice[i];
                    string finalprice = arrFinalPrice[i];
                    string quantity = arrQuantity[i];
                    string amount = arrAmount[i];
                    string waiterName = arrWaiterName[i];
                    string waiterCode = arrWaiterCode[i];
                    string donateFlag = arrDonate[i];


                    chargeItem = new Core.Model.Consume.ChargeItemInfo();
                    chargeItem.Item_Type = itemType;
                    chargeItem.Item_Category = itemCategory;
                    chargeItem.Item_Name = itemName;
                    chargeItem.Item_Code = itemCode;
                    chargeItem.Unit = unit;
                    chargeItem.Price = decimal.Parse(price);
                    chargeItem.Quantity = decimal.Parse(quantity);
                    // Costs uses the list price and Charges uses the final price, both multiplied
                    // by quantity; for example, price 30, final price 25 and quantity 2 give Costs
                    // 60, Charges 50 and Discounts 10.
                    chargeItem.Costs = chargeItem.Price * chargeItem.Quantity;
                    chargeItem.Charges = decimal.Parse(finalprice) * chargeItem.Quantity;
                    chargeItem.Discounts = chargeItem.Costs - chargeItem.Charges;
                    chargeItem.Discount_Desc = "";
                    chargeItem.Waiter_Name = waiterName;
                    chargeItem.Waiter_Code = waiterCode;
                    chargeItem.Donate_Flag = donateFlag;
                    chargeItem.Settle_Account_Flag = ((int)OperatorSettleAccountFlag.NotSettleAccount).ToString("d");

                    // A negative price or quantity aborts the whole charge by throwing to the
                    // outer catch, after the item is built but before it is added to the list.
                    if (chargeItem.Price < 0 || chargeItem.Quantity < 0)
                    {
                        throw new Exception("单价和数量均不能为负数！");
                    }

                    // Only items whose donate flag equals the No code add to thisScopeChargeValue;
                    // donated items are still listed but contribute nothing to the charged sum.
                    if (donateFlag == ((int)Core.Enums.ConsumeCharge.ChargeItemDonateFlag.No).ToString("d"))
                    {
                        thisScopeChargeValue += chargeItem.Charges;
                    }

                    chargeItems.Add(chargeItem);
                }

                // When the item sum differs from the paid amount, a synthetic whole-order line
                // absorbs the gap so that all lines add up to Charges. For example, items summing
                // 120 with 100 paid give a line with Charges -20 and Discounts 20; an overpayment
                // gives a positive line instead.
                if (thisScopeChargeValue != chargeMasterInfo.Charges)
                {
                    chargeItem = new Core.Model.Consume.ChargeItemInfo();
                    chargeItem.Item_Type = "1";
                    chargeItem.Item_Category = "0999";
                    chargeItem.Item_Name = "整体优惠项目";
                    chargeItem.Item_Code = "00001";
                    chargeItem.Unit = "次";
                    chargeItem.Price = (decimal)0.00;
                    chargeItem.Quantity = (decimal)1.00;
                    chargeItem.Costs = chargeItem.Price * chargeItem.Quantity;
                    chargeItem.Charges = chargeMasterInfo.Charges - thisScopeChargeValue;
                    chargeItem.Discounts = chargeItem.Costs - chargeItem.Charges;
                    chargeItem.Discount_Desc = "";
                    chargeItem.Waiter_Name = "";
                    chargeItem.Waiter_Code = "";
                    chargeItem.Settle_Account_Flag = ((int)OperatorSettleAccountFlag.NotSettleAccount).ToString("d");
                    chargeItems.Add(chargeItem);
                }

                chargeMasterInfo.ChargeItems = chargeItems;
                //消费清单解析结束


                //赠送清单解析开始
                List<Core.Model.Consume.ChargeGiftInfo> gifts = new List<Core.Model.Consume.ChargeGiftInfo>();

                // The gift list starts empty here, so the name(quantity) join below produces an
                // empty Gift_Desc.
                chargeMasterInfo.Gifts = gifts;

                string giftDesc = "";

                foreach (Core.Model.Consume.ChargeGiftInfo g in gifts)
                {
                    giftDesc += "," + g.Item_Name + "(" + g.Quantity.ToString() + ")";
                }

                if (giftDesc.StartsWith(","))
                {
                    giftDesc = giftDesc.Remove(0, 1);
                }

                chargeMasterInfo.Gift_Desc = giftDesc;
                //赠送清单解析结束

                if (chargeMasterInfo.Customer_Type == Core.Enums.ConsumeCharge.CustomerType.Member.ToString("d"))
                {
                    // For member settlements, name, member ID, card number and mobile are checked
                    // in this order, so only the first missing one is reported.
                    if (String.IsNullOrEmpty(chargeMasterInfo.Name))
                    {
                        errorInfo = "01|[会员姓名]该项不能为空!";
                        return false;
                    }

                    if (String.IsNullOrEmpty(chargeMasterInfo.MemberID))
                    {
                        errorInfo = "01|[会员ID]该项不能为空!";
                        return false;
                    }

                    if (String.IsNullOrEmpty(chargeMasterInfo.CardNo))
                    {
                        errorInfo = "01|[会员卡号]该项不能为空!";
                        return false;
                    }

                    if (String.IsNullOrEmpty(chargeMasterInfo.MobileNo))
                    {
                        errorInfo = "01|[手机号]该项不能为空!";
                        return false;
                    }
                }

                if (String.IsNullOrEmpty(chargeMasterInfo.PayType_Desc))
                {
                    errorInfo = "01|[支付方式]该项不能为空!";
                    return false;
                }

                if (chargeMasterInfo.Charges < 0)
                {
                    errorInfo = "01|[消费金额]该项必须为大于或等于0的数字!";
                    return false;
                }

                // This compares the client's total with the item sum taken before the synthetic
                // discount line was added, so any rounding difference between browser and server
                // blocks the charge instead of being absorbed.
                if (totalCharge != thisScopeChargeValue)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等，暂时不能结算！这可能是由于四舍五入的误差导致的！";
                    return false;
                }

                if (chargeMasterInfo.ChargeItems.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }

                //暂时只验证是否赊账
                Core.Model.Consume.ChargePaymentInfo sz_paymentinfo = chargeMasterInfo.Payments.Find(paymentInfo => paymentInfo.PayType_Code == ((int)PayType.Qianfeijizhang).ToString("d"));
                // Find returns the first payment that uses the credit pay type, or null; when
                // credit is used, both the debt name and the debt mobile number must be filled.
                if (sz_paymentinfo != null)
                {
                    if (String.IsNullOrEmpty(chargeMasterInfo.DebtCustomerName) || String.IsNullOrEmpty(chargeMasterInfo.DebtMobileNo))
                    {
                        string szPayTypeText = PayTypeConverter.Convert_Value_ToText(sz_paymentinfo.PayType_Code);
                        errorInfo = "当支付方式为“" + szPayTypeText + "”时，必须填写“姓名”和“手机号”！";
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            try
            {
                // The order details come from this.orderInfo loaded in the first stage; the
                // point-card fields are fixed as empty, and the operator, shop and timestamp come
                // from the current page context.
                chargeMasterInfo.Charge_Biz_Type = ((int)Core.Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d");
                chargeMasterInfo.Order_No = this.orderInfo.Order_No;
                chargeMasterInfo.Order_Type = this.orderInfo.Order_Type;
                chargeMasterInfo.Order_SequenceNo = this.orderInfo.Order_SequenceNo;
                chargeMasterInfo.Table_No = this.orderInfo.Table_No;
                chargeMasterInfo.Sub_Table_Nos = this.orderInfo.Sub_Table_Nos;
                chargeMasterInfo.Member_PointCardID = 0;
                chargeMasterInfo.PointCard_ID = "";
                chargeMasterInfo.PointCard_Name = "";
                //暂时赊账标记一律按结算处理
                chargeMasterInfo.Settle_Account_Flag = ((int)OperatorSettleAccountFlag.NotSettleAccount).ToString("d");
                chargeMasterInfo.Operate_Date = DateTime.Now;
                chargeMasterInfo.Operator_Code = this.EmployeeID;
                chargeMasterInfo.Operator_Name = this.EmployeeName;
                chargeMasterInfo.Shop_Code = ShopCode;
                chargeMasterInfo.Shop_Name = ShopName;

                string outResult = null;

                Core.Business.Consume.ConsumeCharge consumeCharge = new Core.Business.Consume.ConsumeCharge();

                // Charge fills bizNo, which Page_Load returns after "ok|"; when Charge returns
                // false, its outResult text becomes the error sent back to the client.
                bool status = consumeCharge.Charge(chargeMasterInfo, SystemConfig, out bizNo, out outResult);
                if (status)
                {
                    //只要收费成功就返回成功
                    return true;
                }
                else
                {
                    errorInfo = outResult;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行收费时发生异常：" + ex.Message;
                return false;
            }
        }
    }
}
