/*
 * Records a charge that is not tied to any order, with free or adjusted item prices. A request
 * with act=add in the query string makes Page_Load call Add. Add builds a ChargeMasterInfo from
 * posted form fields and a few query-string values, derives its payments and item lines, and
 * validates them. It then hands the record to ConsumeCharge.Charge and answers with plain text
 * ("ok|" plus the business number) or through ResponseError. Without act, the first GET fills the
 * pay-type list, presets checkboxes from the system configuration, chooses the item lookup source
 * and copies configuration values into hidden fields for the client script.
 */
namespace PRINENOR.Modules.BrideDor.consume
{
    using System;
    using System.Collections.Generic;
    using System.Web.UI.WebControls;
    using PRINENOR.Modules.BrideDor.Core.Business.Consume;
    using PRINENOR.Modules.BrideDor.Core.Enums;
    using PRINENOR.Modules.BrideDor.Core.Model.Consume;
    using PRINENOR.Modules.BrideDor.WebBase;
    using VA.Utils;
    using ConsumeChargeEnums = PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge;
    using ConsumeCharge = PRINENOR.Modules.BrideDor.Core.Business.Consume.ConsumeCharge;

    public class charge_free_v2 : BasePage_Edit
    {
        /// <summary>
        /// Add does not read these hidden fields as controls; it reads the posted values directly
        /// from Request.Form by name (hfPayAmount, hfVoucherNo, hfTotalAmount and so on).
        /// </summary>
        protected HiddenField hfChargeAmount;
        protected HiddenField hfEmployeeID;
        protected HiddenField hfEmployeeName;
        protected HiddenField hfGlobalShopCode;
        protected HiddenField hfKey;
        protected HiddenField hfMemberPlatConsumeBizNo;
        protected HiddenField hfMemberPlatSiteURL;
        protected HiddenField hfPayAmount;
        protected HiddenField hfPointXSEqualMoney;
        protected HiddenField hfStrategyCode;
        protected HiddenField hfStrategyName;
        protected HiddenField hfTotalAmount;
        protected HiddenField hfVoucherFaceValue;
        protected HiddenField hfVoucherName;
        protected HiddenField hfVoucherNo;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected CheckBox ckbChargeItemExcept;
        protected CheckBox ckbInvoiceGived;
        protected CheckBox ckbIsFreeCustomer;
        protected CheckBox ckbNotify;
        protected CheckBox ckbPrintBill;
        protected CheckBox ckbUseVoucher;
        protected DropDownList ddlPayTypes;
        protected RadioButtonList rblSettleType;
        protected VA.Controls.Hint Hint1;
        protected VA.Controls.TextBox txtChargeAmount;
        protected VA.Controls.TextBox txtDebtCustomerName;
        protected VA.Controls.TextBox txtDebtMobileNo;
        protected VA.Controls.TextBox txtDiscountAmount;
        protected VA.Controls.TextBox txtItemName;
        protected HiddenField txtItemName_CustomParms;
        protected HiddenField txtItemName_hiddenValue;
        protected VA.Controls.TextBox txtPrice2;
        protected VA.Controls.TextBox txtQuantity2;
        protected VA.Controls.TextBox txtRealChargeAmount;
        protected VA.Controls.TextBox txtRemark;
        protected VA.Controls.TextBox txtSk;
        protected VA.Controls.TextBox txtTotalAmount;
        protected VA.Controls.TextBox txtVoucherNo;
        protected VA.Controls.TextBox txtWaiter;
        protected HiddenField txtWaiter_CustomParms;
        protected HiddenField txtWaiter_hiddenValue;
        protected VA.Controls.TextBox txtZl;
        protected VA.Controls.ValidationSummary ValidationSummary1;
        protected PRINENOR.Modules.BrideDor.mainbiz.uc_foodmenu uc_foodmenu1;
        protected VA.Controls.SmartDropDownList SmartDropDownList1;

        /// <summary>
        /// Returns true and the business number from ConsumeCharge.Charge on success. Otherwise it
        /// returns false with a message in errorInfo. Any exception while reading or checking input
        /// is caught by the first outer catch, including a null or unparsable field, a short list
        /// or a negative price. Exceptions during the charge itself are caught by the second, so
        /// the method never throws to Page_Load.
        /// </summary>
        private bool Add(out string bizNo, out string errorInfo)
        {
            bizNo = string.Empty;
            errorInfo = string.Empty;
            ChargeMasterInfo chargeMaster = new ChargeMasterInfo();
            string voucherNo = "";
            try
            {
                chargeMaster.Name = base.Request.Form["hfMemberName"];
                chargeMaster.MemberID = base.Request.Form["hfMemberID"];
                chargeMaster.CardNo = base.Request.Form["hfCardNo"];
                chargeMaster.MobileNo = base.Request.Form["hfMobileNo"];
                // A missing or non-numeric hfTotalAmount makes decimal.Parse throw, which ends in
                // the generic "数据赋值及校验失败" message.
                chargeMaster.Costs = decimal.Parse(base.Request.Form["hfTotalAmount"]);
                // Paid and change amounts come from the query string, not the form. If either
                // fails to parse, both become zero, even when sk alone was valid.
                try
                {
                    chargeMaster.SK_Amount = decimal.Parse(base.Request.QueryString["sk"]);
                    chargeMaster.ZL_Amount = decimal.Parse(base.Request.QueryString["zl"]);
                }
                catch
                {
                    chargeMaster.SK_Amount = 0.0M;
                    chargeMaster.ZL_Amount = 0.0M;
                }
                chargeMaster.Remark = StringHelper.HtmlEncode(base.Request.Form["txtRemark"]);
                string strategyCode = base.Request.Form["hfStrategyCode"];
                // The strategy note is appended only when a strategy code was posted and Charges
                // differs from Costs. Charges still holds whatever value it had on construction at
                // this point, because Add only assigns it later.
                if ((chargeMaster.Charges != chargeMaster.Costs) && !string.IsNullOrEmpty(strategyCode))
                {
                    if (string.IsNullOrEmpty(chargeMaster.Remark))
                    {
                        chargeMaster.Remark = "应用了营销策略（策略代码：" + strategyCode + ")";
                    }
                    else
                    {
                        chargeMaster.Remark = chargeMaster.Remark + "；应用了营销策略（策略代码：" + strategyCode + ")";
                    }
                }
                chargeMaster.Customer_Type = base.Request.Form["rblSettleType"];
                // For the free-customer settle type, any posted member name is replaced by a fixed
                // label.
                if (chargeMaster.Customer_Type == ConsumeChargeEnums.CustomerType.FreeCustomer.ToString("d"))
                {
                    chargeMaster.Name = "散客";
                }
                chargeMaster.Invoice_Gived = base.Request.QueryString["invoicegived"];
                chargeMaster.DebtCustomerName = base.Request.Form["txtDebtCustomerName"];
                chargeMaster.DebtMobileNo = base.Request.Form["txtDebtMobileNo"];
                decimal payAmount = 0.0M;
                decimal couponValue = 0.0M;
                // A negative amount is turned into an exception on purpose, so that it reaches the
                // same catch as a parse failure and yields one error message for both.
                try
                {
                    payAmount = decimal.Parse(base.Request.Form["hfPayAmount"]);
                    if (payAmount < 0.0M)
                    {
                        throw new Exception("支付金额算数溢出！");
                    }
                }
                catch
                {
                    errorInfo = "01|支付金额不是有效的数字!";
                    return false;
                }
                voucherNo = base.Request.Form["hfVoucherNo"];
                // The voucher face value is parsed only when a voucher number was posted. Without
                // a number, the coupon value stays zero and no voucher payment is created.
                if (!string.IsNullOrEmpty(voucherNo))
                {
                    try
                    {
                        couponValue = decimal.Parse(base.Request.Form["hfVoucherFaceValue"]);
                        if (couponValue < 0.0M)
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
                List<ChargePaymentInfo> payList = new List<ChargePaymentInfo>();
                ChargePaymentInfo payment = null;
                // A payment line is created only for a strictly positive amount. The main line
                // uses the pay type selected in ddlPayTypes, and the voucher line uses the voucher
                // pay type with the voucher number as its certificate.
                if (payAmount > 0M)
                {
                    payment = new ChargePaymentInfo();
                    payment.PayAmount = payAmount;
                    payment.PayType_Code = base.Request.Form["ddlPayTypes"];
                    payment.PayType_Name = PayTypeConverter.Convert_Value_ToText(payment.PayType_Code);
                    payment.Certificate_No = "";
                    payList.Add(payment);
                }
                if (couponValue > 0M)
                {
                    payment = new ChargePaymentInfo();
                    payment.PayAmount = couponValue;
                    payment.PayType_Code = PayType.Voucher.ToString("d");
                    payment.PayType_Name = PayTypeConverter.Convert_Value_ToText(payment.PayType_Code);
                    payment.Certificate_No = voucherNo;
                    payList.Add(payment);
                }
                // Both amounts must be zero to reach this branch (an empty list means payAmount <=
                // 0, and the parse check forbids negatives). A zero-amount debit card line is
                // added so that PayType_Desc is not empty and passes the pay-type check further
                // down.
                if ((chargeMaster.Charges == 0M) && (payList.Count == 0))
                {
                    payment = new ChargePaymentInfo();
                    payment.PayAmount = payAmount;
                    payment.PayType_Code = PayType.DebitCard.ToString("d");
                    payment.PayType_Name = PayTypeConverter.Convert_Value_ToText(payment.PayType_Code);
                    payment.Certificate_No = "";
                    payList.Add(payment);
                }
                chargeMaster.Payments = payList;
                string pay_type_name = "";
                // One payment gives just its type name. Several payments give comma-joined
                // "name(amount)" parts with two decimals, e.g. payments of 80 and 20 for types A
                // and B give "A(80.00),B(20.00)". Each part is prefixed with a comma, so the
                // leading one is stripped.
                if (chargeMaster.Payments.Count == 1)
                {
                    pay_type_name = chargeMaster.Payments[0].PayType_Name;
                }
                else if (chargeMaster.Payments.Count > 1)
                {
                    foreach (ChargePaymentInfo p in payList)
                    {
                        pay_type_name = pay_type_name + "," + p.PayType_Name + "(" + p.PayAmount.ToString("F2") + ")";
                    }
                    if (pay_type_name.StartsWith(","))
                    {
                        pay_type_name = pay_type_name.Remove(0, 1);
                    }
                }
                chargeMaster.PayType_Desc = pay_type_name;
                // The charged total is whatever was actually paid, and the discount is the gap to
                // the list total. Example: Costs 120, payAmount 80, voucher 20 gives PayAmount and
                // Charges 100 and Discounts 20.
                chargeMaster.PayAmount = payAmount + couponValue;
                chargeMaster.Charges = chargeMaster.PayAmount;
                chargeMaster.Discounts = chargeMaster.Costs - chargeMaster.PayAmount;
                // Item data arrives as parallel comma-separated lists, matched by position, so
                // entry i of every list describes the same item. A missing field makes Split throw
                // on null, and a list shorter than hfItemName causes an index exception; both are
                // caught by the outer catch.
                string itemTypes = base.Request.Form["hfItemType"];
                string itemCategories = base.Request.Form["hfItemCategory"];
                string itemNames = base.Request.Form["hfItemName"];
                string itemCodes = base.Request.Form["hfItemCode"];
                string units = base.Request.Form["hfUnit"];
                string prices = base.Request.Form["hfPrice"];
                string finalPrices = base.Request.Form["txtFinalPrice"];
                string quantities = base.Request.Form["txtQuantity"];
                string amounts = base.Request.Form["hfAmount"];
                string waiterNames = base.Request.Form["txtWaiterName"];
                string waiterCodes = base.Request.Form["hfWaiterCode"];
                string donateFlags = base.Request.Form["hfDonate"];
                string totalAmounts = base.Request.Form["hfTotalAmount"];
                string totalCharges = base.Request.Form["hfTotalCharges"];
                string[] arrItemType = itemTypes.Split(new char[] { ',' });
                string[] arrItemCategory = itemCategories.Split(new char[] { ',' });
                string[] arrItemName = itemNames.Split(new char[] { ',' });
                string[] arrItemCode = itemCodes.Split(new char[] { ',' });
                string[] arrUnit = units.Split(new char[] { ',' });
                string[] arrPrice = prices.Split(new char[] { ',' });
                string[] arrFinalPrice = finalPrices.Split(new char[] { ',' });
                string[] arrQuantity = quantities.Split(new char[] { ',' });
                string[] arrAmount = amounts.Split(new char[] { ',' });
                string[] arrWaiterName = waiterNames.Split(new char[] { ',' });
                string[] arrWaiterCode = waiterCodes.Split(new char[] { ',' });
                string[] arrDonate = donateFlags.Split(new char[] { ',' });
                List<ChargeItemInfo> itemList = new List<ChargeItemInfo>();
                ChargeItemInfo info = null;
                decimal.Parse(totalAmounts);
                // sys_total_costs is the total computed by the page script. It is compared below
                // with the sum recomputed here from the item lines.
                decimal sys_total_costs = decimal.Parse(totalCharges);
                decimal client_total_costs = 0.0M;
                // The loop runs over the item names. Split returns at least one element, so even
                // an empty hfItemName yields one item whose numeric fields must still parse.
                for (int i = 0; i < arrItemName.Length; i++)
                {
                    string item_type = arrItemType[i];
                    string item_category = arrItemCategory[i];
                    string item_name = arrItemName[i];
                    string item_code = arrItemCode[i];
                    string unit = arrUnit[i];
                    string price = arrPrice[i];
                    string final_price = arrFinalPrice[i];
                    string quantity = arrQuantity[i];
                    string amount = arrAmount[i];
                    string waiter_name = arrWaiterName[i];
                    string waiter_code = arrWaiterCode[i];
                    string donate = arrDonate[i];
                    info = new ChargeItemInfo();
                    info.Item_Type = item_type;
                    info.Item_Category = item_category;
                    info.Item_Name = item_name;
                    info.Item_Code = item_code;
                    info.Unit = unit;
                    info.Price = decimal.Parse(price);
                    info.Quantity = decimal.Parse(quantity);
                    // Costs uses the list price and Charges uses the final price, both times the
                    // quantity. Example: price 50, final price 40, quantity 2 gives Costs 100,
                    // Charges 80 and Discounts 20.
                    info.Costs = info.Price * info.Quantity;
                    info.Charges = decimal.Parse(final_price) * info.Quantity;
                    info.Discounts = info.Costs - info.Charges;
                    info.Discount_Desc = "";
                    info.Waiter_Name = waiter_name;
                    info.Waiter_Code = waiter_code;
                    info.Donate_Flag = donate;
                    info.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");
                    // This check runs after the line is built, so a negative price or quantity
                    // aborts the whole Add through the outer catch rather than skipping the item.
                    if ((info.Price < 0M) || (info.Quantity < 0M))
                    {
                        throw new Exception("单价和数量均不能为负数！");
                    }
                    // Donated items still go into the item list, but their charges do not count
                    // towards client_total_costs.
                    if (donate == ConsumeChargeEnums.ChargeItemDonateFlag.No.ToString("d"))
                    {
                        client_total_costs += info.Charges;
                    }
                    itemList.Add(info);
                }
                // When the paid amount differs from the sum of non-donated item charges, a
                // balancing line with price 0 and quantity 1 absorbs the difference. Its Charges
                // can be negative. Example: items total 100 and 90 is paid, so the line gets
                // Charges -10 and Discounts 10, and the item charges then add up to the master's
                // Charges.
                if (client_total_costs != chargeMaster.Charges)
                {
                    info = new ChargeItemInfo();
                    info.Item_Type = "1";
                    info.Item_Category = "0999";
                    info.Item_Name = "整体优惠项目";
                    info.Item_Code = "00001";
                    info.Unit = "次";
                    info.Price = 0M;
                    info.Quantity = 1M;
                    info.Costs = info.Price * info.Quantity;
                    info.Charges = chargeMaster.Charges - client_total_costs;
                    info.Discounts = info.Costs - info.Charges;
                    info.Discount_Desc = "";
                    info.Waiter_Name = "";
                    info.Waiter_Code = "";
                    info.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");
                    itemList.Add(info);
                }
                chargeMaster.ChargeItems = itemList;
                // The gift list created here has no entries, so Gift_Desc ends up as an empty
                // string.
                List<ChargeGiftInfo> giftList = new List<ChargeGiftInfo>();
                chargeMaster.Gifts = giftList;
                string gift_desc = "";
                foreach (ChargeGiftInfo gift in giftList)
                {
                    gift_desc = gift_desc + "," + gift.Item_Name + "(" + gift.Quantity.ToString() + ")";
                }
                if (gift_desc.StartsWith(","))
                {
                    gift_desc = gift_desc.Remove(0, 1);
                }
                chargeMaster.Gift_Desc = gift_desc;
                // The member settle type requires name, member ID, card number and mobile number,
                // all taken from the posted member hidden fields.
                if (chargeMaster.Customer_Type == ConsumeChargeEnums.CustomerType.Member.ToString("d"))
                {
                    if (string.IsNullOrEmpty(chargeMaster.Name))
                    {
                        errorInfo = "01|[会员姓名]该项不能为空!";
                        return false;
                    }
                    if (string.IsNullOrEmpty(chargeMaster.MemberID))
                    {
                        errorInfo = "01|[会员ID]该项不能为空!";
                        return false;
                    }
                    if (string.IsNullOrEmpty(chargeMaster.CardNo))
                    {
                        errorInfo = "01|[会员卡号]该项不能为空!";
                        return false;
                    }
                    if (string.IsNullOrEmpty(chargeMaster.MobileNo))
                    {
                        errorInfo = "01|[手机号]该项不能为空!";
                        return false;
                    }
                }
                if (string.IsNullOrEmpty(chargeMaster.PayType_Desc))
                {
                    errorInfo = "01|[支付方式]该项不能为空!";
                    return false;
                }
                if (chargeMaster.Charges < 0M)
                {
                    errorInfo = "01|[消费金额]该项必须为大于或等于0的数字!";
                    return false;
                }
                // Exact decimal equality is required between the page's total and the server's
                // recomputation. Any rounding difference in the client's figures blocks the
                // charge, as the message itself says.
                if (sys_total_costs != client_total_costs)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等，暂时不能结算！这可能是由于四舍五入的误差导致的！";
                    return false;
                }
                if (chargeMaster.ChargeItems.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }
                // Only the main payment line can carry the debt pay type, since the voucher and
                // fallback lines use fixed types. When it does, the debtor's name and mobile
                // number are mandatory.
                ChargePaymentInfo debtPayment = chargeMaster.Payments.Find(pay => pay.PayType_Code == PayType.Qianfeijizhang.ToString("d"));
                if ((debtPayment != null) && (string.IsNullOrEmpty(chargeMaster.DebtCustomerName) || string.IsNullOrEmpty(chargeMaster.DebtMobileNo)))
                {
                    string payTypeName = PayTypeConverter.Convert_Value_ToText(debtPayment.PayType_Code);
                    errorInfo = "当支付方式为“" + payTypeName + "”时，必须填写“姓名”和“手机号”！";
                    return false;
                }
            }
            catch (Exception exception)
            {
                errorInfo = "数据赋值及校验失败：" + exception.Message;
                return false;
            }
            // These fields mark the record as a normal charge without an order, table or point
            // card, not yet settled by the operator. The operator and shop come from the logged-in
            // context of the base page.
            try
            {
                chargeMaster.Order_No = string.Empty;
                chargeMaster.Order_Type = ConsumeChargeEnums.OrderType.NoOrder.ToString("d");
                chargeMaster.Table_No = string.Empty;
                chargeMaster.Sub_Table_Nos = string.Empty;
                chargeMaster.Charge_Biz_Type = ConsumeChargeEnums.ChargeBizType.NormalConsumeCharge.ToString("d");
                chargeMaster.Member_PointCardID = 0;
                chargeMaster.PointCard_ID = "";
                chargeMaster.PointCard_Name = "";
                chargeMaster.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");
                chargeMaster.Operate_Date = DateTime.Now;
                chargeMaster.Operator_Code = base.EmployeeID;
                chargeMaster.Operator_Name = base.EmployeeName;
                chargeMaster.Shop_Code = base.ShopCode;
                chargeMaster.Shop_Name = base.ShopName;
                string chargeErrorInfo = null;
                // ConsumeCharge.Charge reports success as a bool and gives the business number via
                // bizNo. On failure, its error text is passed through unchanged.
                if (new ConsumeCharge().Charge(chargeMaster, base.SystemConfig, out bizNo, out chargeErrorInfo))
                {
                    return true;
                }
                errorInfo = chargeErrorInfo;
                return false;
            }
            catch (Exception exception2)
            {
                errorInfo = "执行收费时发生异常：" + exception2.Message;
                return false;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The act value is compared case-insensitively after ToLower, and only "add" is
            // recognised. If Add failed, its errorInfo is reported. Any other act value gets an
            // "unknown parameter" message instead.
            string act = base.Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();
                bool isOK = false;
                string bizNo = null;
                string errorInfo = null;
                if (act == "add")
                {
                    isOK = this.Add(out bizNo, out errorInfo);
                }
                if (isOK)
                {
                    // On success the reply is plain text "ok|<bizNo>". Response.End stops the
                    // page, so no page markup follows it.
                    base.Response.Write("ok|" + bizNo);
                    base.Response.End();
                    return;
                }
                if (act != "add")
                {
                    errorInfo = "未知的参数值：act=" + act;
                }
                base.ResponseError(errorInfo);
                return;
            }
            // The setup below runs only on the first request. On postbacks the dropdown and fields
            // keep their state, and LoadPayTypes is not called again, which would append duplicate
            // entries.
            if (!base.Page.IsPostBack)
            {
                this.LoadPayTypes();
                if (base.SystemConfig.BizConfigInfo.PrintConsumeChargeBill)
                {
                    this.ckbPrintBill.Checked = true;
                }
                if (base.SystemConfig.BizConfigInfo.NotifyMemberWhenCharged)
                {
                    this.ckbNotify.Checked = true;
                }
                // With stock management enabled, the item lookup fetches from the source that
                // includes stock. Otherwise it uses the plain item list. The other handler
                // arguments are the same in both cases.
                if (base.SystemConfig.BizConfigInfo.ChargeItem_Apply_StockManage)
                {
                    this.txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems_with_stock.aspx',true,true,500,180);");
                }
                else
                {
                    this.txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems.aspx',true,true,500,180);");
                }
                // These values are copied into hidden fields so that the client script can use the
                // point conversion rate, the member platform URL, the global shop code and the
                // current employee.
                this.hfPointXSEqualMoney.Value = base.SystemConfig.BizConfigInfo.Point_XS_Equal_Money.ToString();
                this.hfMemberPlatSiteURL.Value = base.SystemConfig.BizConfigInfo.Member_Plat_SiteURL;
                this.hfGlobalShopCode.Value = base.SystemConfig.BizConfigInfo.Global_Shop_Code;
                this.hfEmployeeID.Value = base.EmployeeID;
                this.hfEmployeeName.Value = base.EmployeeName;
            }
        }

        /// <summary>
        /// Appends eight pay types in a fixed order. Each item's value is the enum's numeric string
        /// (format "d") and its text comes from PayTypeConverter. Vouchers are not offered here,
        /// because they enter through the voucher fields and become their own payment line in Add.
        /// </summary>
        public void LoadPayTypes()
        {
            ListItem item = null;
            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Cash.ToString("d")), PayType.Cash.ToString("d"));
            this.ddlPayTypes.Items.Add(item);
            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.DebitCard.ToString("d")), PayType.DebitCard.ToString("d"));
            this.ddlPayTypes.Items.Add(item);
            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Zhifubao.ToString("d")), PayType.Zhifubao.ToString("d"));
            this.ddlPayTypes.Items.Add(item);
            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Weixin.ToString("d")), PayType.Weixin.ToString("d"));
            this.ddlPayTypes.Items.Add(item);
            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Cheque.ToString("d")), PayType.Cheque.ToString("d"));
            this.ddlPayTypes.Items.Add(item);
            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.GroupBuy.ToString("d")), PayType.GroupBuy.ToString("d"));
            this.ddlPayTypes.Items.Add(item);
            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Other.ToString("d")), PayType.Other.ToString("d"));
            this.ddlPayTypes.Items.Add(item);
            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Qianfeijizhang.ToString("d")), PayType.Qianfeijizhang.ToString("d"));
            this.ddlPayTypes.Items.Add(item);
        }
    }
}
