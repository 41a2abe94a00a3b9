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

        private bool Add(out string bizNo, out string errorInfo)
        {
            bizNo = string.Empty;
            errorInfo = string.Empty;
            ChargeMasterInfo chargeMaster = new ChargeMasterInfo();
            string str3 = "";
            try
            {
                chargeMaster.Name = base.Request.Form["hfMemberName"];
                chargeMaster.MemberID = base.Request.Form["hfMemberID"];
                chargeMaster.CardNo = base.Request.Form["hfCardNo"];
                chargeMaster.MobileNo = base.Request.Form["hfMobileNo"];
                chargeMaster.Costs = decimal.Parse(base.Request.Form["hfTotalAmount"]);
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
                string str = base.Request.Form["hfStrategyCode"];
                if ((chargeMaster.Charges != chargeMaster.Costs) && !string.IsNullOrEmpty(str))
                {
                    if (string.IsNullOrEmpty(chargeMaster.Remark))
                    {
                        chargeMaster.Remark = "应用了营销策略（策略代码：" + str + ")";
                    }
                    else
                    {
                        chargeMaster.Remark = chargeMaster.Remark + "；应用了营销策略（策略代码：" + str + ")";
                    }
                }
                chargeMaster.Customer_Type = base.Request.Form["rblSettleType"];
                if (chargeMaster.Customer_Type == ConsumeChargeEnums.CustomerType.FreeCustomer.ToString("d"))
                {
                    chargeMaster.Name = "散客";
                }
                chargeMaster.Invoice_Gived = base.Request.QueryString["invoicegived"];
                chargeMaster.DebtCustomerName = base.Request.Form["txtDebtCustomerName"];
                chargeMaster.DebtMobileNo = base.Request.Form["txtDebtMobileNo"];
                decimal num2 = 0.0M;
                decimal num3 = 0.0M;
                try
                {
                    num2 = decimal.Parse(base.Request.Form["hfPayAmount"]);
                    if (num2 < 0.0M)
                    {
                        throw new Exception("支付金额算数溢出！");
                    }
                }
                catch
                {
                    errorInfo = "01|支付金额不是有效的数字!";
                    return false;
                }
                str3 = base.Request.Form["hfVoucherNo"];
                if (!string.IsNullOrEmpty(str3))
                {
                    try
                    {
                        num3 = decimal.Parse(base.Request.Form["hfVoucherFaceValue"]);
                        if (num3 < 0.0M)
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
                List<ChargePaymentInfo> list = new List<ChargePaymentInfo>();
                ChargePaymentInfo item = null;
                if (num2 > 0M)
                {
                    item = new ChargePaymentInfo();
                    item.PayAmount = num2;
                    item.PayType_Code = base.Request.Form["ddlPayTypes"];
                    item.PayType_Name = PayTypeConverter.Convert_Value_ToText(item.PayType_Code);
                    item.Certificate_No = "";
                    list.Add(item);
                }
                if (num3 > 0M)
                {
                    item = new ChargePaymentInfo();
                    item.PayAmount = num3;
                    item.PayType_Code = PayType.Voucher.ToString("d");
                    item.PayType_Name = PayTypeConverter.Convert_Value_ToText(item.PayType_Code);
                    item.Certificate_No = str3;
                    list.Add(item);
                }
                if ((chargeMaster.Charges == 0M) && (list.Count == 0))
                {
                    item = new ChargePaymentInfo();
                    item.PayAmount = num2;
                    item.PayType_Code = PayType.DebitCard.ToString("d");
                    item.PayType_Name = PayTypeConverter.Convert_Value_ToText(item.PayType_Code);
                    item.Certificate_No = "";
                    list.Add(item);
                }
                chargeMaster.Payments = list;
                string str4 = "";
                if (chargeMaster.Payments.Count == 1)
                {
                    str4 = chargeMaster.Payments[0].PayType_Name;
                }
                else if (chargeMaster.Payments.Count > 1)
                {
                    foreach (ChargePaymentInfo info2 in list)
                    {
                        str4 = str4 + "," + info2.PayType_Name + "(" + info2.PayAmount.ToString("F2") + ")";
                    }
                    if (str4.StartsWith(","))
                    {
                        str4 = str4.Remove(0, 1);
                    }
                }
                chargeMaster.PayType_Desc = str4;
                chargeMaster.PayAmount = num2 + num3;
                chargeMaster.Charges = chargeMaster.PayAmount;
                chargeMaster.Discounts = chargeMaster.Costs - chargeMaster.PayAmount;
                string str5 = base.Request.Form["hfItemType"];
                string str6 = base.Request.Form["hfItemCategory"];
                string str7 = base.Request.Form["hfItemName"];
                string str8 = base.Request.Form["hfItemCode"];
                string str9 = base.Request.Form["hfUnit"];
                string str10 = base.Request.Form["hfPrice"];
                string str11 = base.Request.Form["txtFinalPrice"];
                string str12 = base.Request.Form["txtQuantity"];
                string str13 = base.Request.Form["hfAmount"];
                string str14 = base.Request.Form["txtWaiterName"];
                string str15 = base.Request.Form["hfWaiterCode"];
                string str16 = base.Request.Form["hfDonate"];
                string str17 = base.Request.Form["hfTotalAmount"];
                string str18 = base.Request.Form["hfTotalCharges"];
                string[] strArray = str5.Split(new char[] { ',' });
                string[] strArray2 = str6.Split(new char[] { ',' });
                string[] strArray3 = str7.Split(new char[] { ',' });
                string[] strArray4 = str8.Split(new char[] { ',' });
                string[] strArray5 = str9.Split(new char[] { ',' });
                string[] strArray6 = str10.Split(new char[] { ',' });
                string[] strArray7 = str11.Split(new char[] { ',' });
                string[] strArray8 = str12.Split(new char[] { ',' });
                string[] strArray9 = str13.Split(new char[] { ',' });
                string[] strArray10 = str14.Split(new char[] { ',' });
                string[] strArray11 = str15.Split(new char[] { ',' });
                string[] strArray12 = str16.Split(new char[] { ',' });
                List<ChargeItemInfo> list2 = new List<ChargeItemInfo>();
                ChargeItemInfo info3 = null;
                decimal num4 = decimal.Parse(str17);
                decimal num5 = decimal.Parse(str18);
                decimal num6 = 0.0M;
                for (int i = 0; i < strArray3.Length; i++)
                {
                    string str19 = strArray[i];
                    string str20 = strArray2[i];
                    string str21 = strArray3[i];
                    string str22 = strArray4[i];
                    string str23 = strArray5[i];
                    string str24 = strArray6[i];
                    string str25 = strArray7[i];
                    string str26 = strArray8[i];
                    string str27 = strArray9[i];
                    string str28 = strArray10[i];
                    string str29 = strArray11[i];
                    string str30 = strArray12[i];
                    info3 = new ChargeItemInfo();
                    info3.Item_Type = str19;
                    info3.Item_Category = str20;
                    info3.Item_Name = str21;
                    info3.Item_Code = str22;
                    info3.Unit = str23;
                    info3.Price = decimal.Parse(str24);
                    info3.Quantity = decimal.Parse(str26);
                    info3.Costs = info3.Price * info3.Quantity;
                    info3.Charges = decimal.Parse(str25) * info3.Quantity;
                    info3.Discounts = info3.Costs - info3.Charges;
                    info3.Discount_Desc = "";
                    info3.Waiter_Name = str28;
                    info3.Waiter_Code = str29;
                    info3.Donate_Flag = str30;
                    info3.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");
                    if ((info3.Price < 0M) || (info3.Quantity < 0M))
                    {
                        throw new Exception("单价和数量均不能为负数！");
                    }
                    if (str30 == ConsumeChargeEnums.ChargeItemDonateFlag.No.ToString("d"))
                    {
                        num6 += info3.Charges;
                    }
                    list2.Add(info3);
                }
                if (num6 != chargeMaster.Charges)
                {
                    info3 = new ChargeItemInfo();
                    info3.Item_Type = "1";
                    info3.Item_Category = "0999";
                    info3.Item_Name = "整体优惠项目";
                    info3.Item_Code = "00001";
                    info3.Unit = "次";
                    info3.Price = 0M;
                    info3.Quantity = 1M;
                    info3.Costs = info3.Price * info3.Quantity;
                    info3.Charges = chargeMaster.Charges - num6;
                    info3.Discounts = info3.Costs - info3.Charges;
                    info3.Discount_Desc = "";
                    info3.Waiter_Name = "";
                    info3.Waiter_Code = "";
                    info3.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");
                    list2.Add(info3);
                }
                chargeMaster.ChargeItems = list2;
                List<ChargeGiftInfo> list3 = new List<ChargeGiftInfo>();
                chargeMaster.Gifts = list3;
                string str31 = "";
                foreach (ChargeGiftInfo info4 in list3)
                {
                    str31 = str31 + "," + info4.Item_Name + "(" + info4.Quantity.ToString() + ")";
                }
                if (str31.StartsWith(","))
                {
                    str31 = str31.Remove(0, 1);
                }
                chargeMaster.Gift_Desc = str31;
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
                if (num5 != num6)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等，暂时不能结算！这可能是由于四舍五入的误差导致的！";
                    return false;
                }
                if (chargeMaster.ChargeItems.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }
                ChargePaymentInfo info5 = chargeMaster.Payments.Find(payment => payment.PayType_Code == PayType.Qianfeijizhang.ToString("d"));
                if ((info5 != null) && (string.IsNullOrEmpty(chargeMaster.DebtCustomerName) || string.IsNullOrEmpty(chargeMaster.DebtMobileNo)))
                {
                    string str32 = PayTypeConverter.Convert_Value_ToText(info5.PayType_Code);
                    errorInfo = "当支付方式为“" + str32 + "”时，必须填写“姓名”和“手机号”！";
                    return false;
                }
            }
            catch (Exception exception)
            {
                errorInfo = "数据赋值及校验失败：" + exception.Message;
                return false;
            }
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
                string errorInfo2 = null;
                if (new ConsumeCharge().Charge(chargeMaster, base.SystemConfig, out bizNo, out errorInfo2, new object[0]))
                {
                    return true;
                }
                errorInfo = errorInfo2;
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
            string str = base.Request.QueryString["act"];
            if (!string.IsNullOrEmpty(str))
            {
                str = str.ToLower();
                bool flag = false;
                string bizNo = null;
                string errorInfo = null;
                if (str == "add")
                {
                    flag = this.Add(out bizNo, out errorInfo);
                }
                if (flag)
                {
                    base.Response.Write("ok|" + bizNo);
                    base.Response.End();
                    return;
                }
                if (str != "add")
                {
                    errorInfo = "未知的参数值：act=" + str;
                }
                base.ResponseError(errorInfo);
                return;
            }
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
                if (base.SystemConfig.BizConfigInfo.ChargeItem_Apply_StockManage)
                {
                    this.txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems_with_stock.aspx',true,true,500,180);");
                }
                else
                {
                    this.txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems.aspx',true,true,500,180);");
                }
                this.hfPointXSEqualMoney.Value = base.SystemConfig.BizConfigInfo.Point_XS_Equal_Money.ToString();
                this.hfMemberPlatSiteURL.Value = base.SystemConfig.BizConfigInfo.Member_Plat_SiteURL;
                this.hfGlobalShopCode.Value = base.SystemConfig.BizConfigInfo.Global_Shop_Code;
                this.hfEmployeeID.Value = base.EmployeeID;
                this.hfEmployeeName.Value = base.EmployeeName;
            }
        }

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
