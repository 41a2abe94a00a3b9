/*
 * Serves a quick-charge page that works in two modes. With an "act" query value it answers a
 * script-style request. Otherwise, on first load, it fills the pay-type list and copies
 * configuration values into controls. For act "add", Add reads the posted form fields into a
 * ChargeMasterInfo with one fixed line item and one payment, validates amounts and member fields,
 * and stamps operator and shop data from the base page. It then hands the order to
 * ConsumeCharge.Charge. The reply is plain text: "ok|" plus the business number, or the error
 * passed to ResponseError.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class quickcharge : BasePage_Edit
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // When act is present the page returns text instead of rendering. Lowercasing means
            // "ADD" and "Add" both reach the add branch.
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();

                bool chk = false;
                string bizNo = null;
                string errorInfo = null;

                // Only "add" is recognised. Any other value leaves chk false and errorInfo null
                // before ResponseError is called.
                switch (act)
                {
                    case "add":
                        chk = Add(out bizNo, out errorInfo);
                        break;
                }

                if (chk)
                {
                    // The caller gets "ok|" followed by the number that Charge produced.
                    // Response.End stops the rest of the page from running.
                    Response.Write("ok|" + bizNo);
                    Response.End();
                }
                else
                {
                    if (string.IsNullOrEmpty(act))
                    {
                        errorInfo = "未知的参数值：act=" + act;
                    }
                    ResponseError(errorInfo);
                }
            }
            else
            {
                // LoadPayTypes appends without clearing the list. Running it only on the first
                // request keeps a postback from adding the same entries again.
                if (!Page.IsPostBack)
                {
                    //*********************系统配置项********************
                    LoadPayTypes();
                    if (this.SystemConfig.BizConfigInfo.NotifyMemberWhenCharged)
                    {
                        this.ckbNotify.Checked = true;
                    }
                    // The configured Point_XS_Equal_Money value is exposed through a hidden field
                    // so it travels with the page markup.
                    this.hfPointXSEqualMoney.Value = this.SystemConfig.BizConfigInfo.Point_XS_Equal_Money.ToString();
                    //*********************系统配置项********************
                }
            }
        }

        /// <summary>
        /// Adds eight pay types in a fixed order. Each value is the enum's numeric string (format
        /// "d") and each text comes from PayTypeConverter. Add later reads the posted ddlPayTypes
        /// value and converts it back to a name the same way.
        /// </summary>
        public void LoadPayTypes()
        {
            ListItem item = null;

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.DebitCard.ToString("d")), PayType.DebitCard.ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Cash.ToString("d")), PayType.Cash.ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.NetPay.ToString("d")), PayType.NetPay.ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.GroupBuy.ToString("d")), PayType.GroupBuy.ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Weixin.ToString("d")), PayType.Weixin.ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Zhifubao.ToString("d")), PayType.Zhifubao.ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.YLBAOBANK.ToString("d")), PayType.YLBAOBANK.ToString("d"));
            this.ddlPayTypes.Items.Add(item);

            item = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Other.ToString("d")), PayType.Other.ToString("d"));
            this.ddlPayTypes.Items.Add(item);
        }

        /// <summary>
        /// 添加快速收银单
        /// </summary>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        private bool Add(out string bizNo, out string errorInfo)
        {
            // Both outputs start empty so every early validation return hands back a defined
            // value.
            bizNo = string.Empty;
            errorInfo = string.Empty;

            #region 单据赋值及校验

            ChargeMasterInfo model = new ChargeMasterInfo();
            try
            {
                model.Name = Request.Form["hfMemberName"];
                model.MemberID = Request.Form["hfMemberID"];
                model.CardNo = Request.Form["hfCardNo"];
                model.MobileNo = Request.Form["hfMobileNo"];
                // Each amount is parsed in its own try so the message names the bad field.
                // decimal.Parse throws on null, empty or non-numeric input, and that is reported
                // with the "01|" prefix.
                try
                {
                    model.Costs = decimal.Parse(Request.Form["txtTotalAmount"]);
                }
                catch
                {
                    errorInfo = "01|[合计金额]数字无效!";
                    return false;
                }
                try
                {
                    model.Charges = decimal.Parse(Request.Form["txtChargeAmount"]);
                }
                catch
                {
                    errorInfo = "01|[实收金额]数字无效!";
                    return false;
                }
                // The discount is derived rather than posted. For example, total 100 and charge 80
                // give discount 20, pay and received amounts of 80, and change 0.
                model.Discounts = model.Costs - model.Charges;
                model.PayAmount = model.Charges;
                model.SK_Amount = model.Charges;
                model.ZL_Amount = 0;
                // The remark is HTML-encoded before it is stored with the order.
                model.Remark = StringHelper.HtmlEncode(Request.Form["txtRemark"]);

                string strategyCode = Request.Form["hfStrategyCode"];
                // A strategy note is added only when the charge differs from the total and a
                // strategy code was posted. It is appended after a semicolon when a remark already
                // exists.
                if (model.Charges != model.Costs && !string.IsNullOrEmpty(strategyCode))
                {
                    if (string.IsNullOrEmpty(model.Remark))
                    {
                        model.Remark = "应用了营销策略（策略代码：" + strategyCode + ")";
                    }
                    else
                    {
                        model.Remark += "；应用了营销策略（策略代码：" + strategyCode + ")";
                    }
                }

                // Any non-empty posted value for the checkbox marks a walk-in customer. The name
                // is then replaced with a fixed label and the member-field checks below are
                // skipped.
                if (!string.IsNullOrEmpty(Request.Form["ckbIsFreeCustomer"]))
                {
                    model.Customer_Type = ConsumeCharge.CustomerType.FreeCustomer.ToString("d");
                    model.Name = "散客";//散客;
                }
                else
                {
                    model.Customer_Type = ConsumeCharge.CustomerType.Member.ToString("d");
                }
                List<ChargeItemInfo> list_Item = new List<ChargeItemInfo>();

                // A single synthetic line item with code "00000" and quantity 1 carries the whole
                // order. Its price equals the total, so its cost and discount mirror the order's
                // cost and discount.
                ChargeItemInfo childItem = new ChargeItemInfo();
                childItem.Item_Type = "1";
                childItem.Item_Name = "快速收银专用项目";
                childItem.Item_Code = "00000";
                childItem.Unit = "次";
                childItem.Price = model.Costs;
                childItem.Quantity = 1;
                childItem.Costs = childItem.Price * childItem.Quantity;
                childItem.Charges = model.Charges;
                childItem.Discounts = childItem.Costs - childItem.Charges;
                childItem.Discount_Desc = "";
                childItem.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");//默认都挂单结算
                list_Item.Add(childItem);
                model.ChargeItems = list_Item;

                #region 支付方式
                List<ChargePaymentInfo> list_Payment = new List<ChargePaymentInfo>();

                ChargePaymentInfo paymentInfo = null;

                paymentInfo = new ChargePaymentInfo();
                paymentInfo.PayAmount = model.PayAmount;

                // The pay type code is the value selected in the posted dropdown, as produced by
                // LoadPayTypes.
                paymentInfo.PayType_Code = Request.Form["ddlPayTypes"];
                paymentInfo.PayType_Name = PayTypeConverter.Convert_Value_ToText(paymentInfo.PayType_Code);

                paymentInfo.Certificate_No = "";//空
                list_Payment.Add(paymentInfo);
                model.Payments = list_Payment;

                string payTypeDesc = "";
                // Only one payment is built, so the description is just that payment's name. With
                // several payments it would join "name(amount)" pairs, such as
                // "A(50.00),B(30.00)", after stripping the leading comma.
                if (model.Payments.Count == 1)
                {
                    payTypeDesc = model.Payments[0].PayType_Name;
                }
                else if (model.Payments.Count > 1)
                {
                    foreach (ChargePaymentInfo paymentModel in list_Payment)
                    {
                        payTypeDesc += "," + paymentModel.PayType_Name + "(" + paymentModel.PayAmount.ToString("F2") + ")";
                    }
                    if (payTypeDesc.StartsWith(","))
                    {
                        payTypeDesc = payTypeDesc.Remove(0, 1);
                    }
                }
                model.PayType_Desc = payTypeDesc;
                #endregion

                #region 赠送项目
                // The gift list is always empty here, so Gift_Desc ends up as an empty string.
                List<ChargeGiftInfo> list_Gift = new List<ChargeGiftInfo>();
                model.Gifts = list_Gift;

                string giftDesc = "";
                foreach (ChargeGiftInfo giftModel in list_Gift)
                {
                    giftDesc += "," + giftModel.Item_Name + "(" + giftModel.Quantity + ")";
                }
                if (giftDesc.StartsWith(","))
                {
                    giftDesc = giftDesc.Remove(0, 1);
                }
                model.Gift_Desc = giftDesc;
                #endregion

                #region 校验单据信息

                // Member orders must carry name, ID, card number and mobile number. These come
                // from hidden fields filled on the page.
                if (model.Customer_Type == ConsumeCharge.CustomerType.Member.ToString("d"))
                {
                    if (string.IsNullOrEmpty(model.Name))
                    {
                        errorInfo = "01|[会员姓名]该项不能为空!";
                        return false;
                    }
                    if (string.IsNullOrEmpty(model.MemberID))
                    {
                        errorInfo = "01|[会员ID]该项不能为空!";
                        return false;
                    }
                    if (string.IsNullOrEmpty(model.CardNo))
                    {
                        errorInfo = "01|[会员卡号]该项不能为空!";
                        return false;
                    }
                    if (string.IsNullOrEmpty(model.MobileNo))
                    {
                        errorInfo = "01|[手机号]该项不能为空!";
                        return false;
                    }
                }

                // The description is empty when the posted code yields no pay type name, so this
                // rejects an unknown or missing pay type.
                if (string.IsNullOrEmpty(model.PayType_Desc))
                {
                    errorInfo = "01|[支付方式]该项不能为空!";
                    return false;
                }

                // Checks run in order and the first failure returns. For example, total 100 with
                // charge 120 gives discount -20, which fails the discount check before the charge
                // check is reached.
                if (model.Costs <= 0)
                {
                    errorInfo = "01|[合计金额]该项必须为大于0的数字!";
                    return false;
                }
                if (model.Discounts < 0)
                {
                    errorInfo = "01|[优惠金额]该项必须为大于或等于0的数字!";
                    return false;
                }
                if (model.Charges <= 0)
                {
                    errorInfo = "01|[实收金额]该项必须为大于0的数字!";
                    return false;
                }

                if (model.Discounts + model.Charges != model.Costs)
                {
                    errorInfo = "01|等式：优惠金额+实收金额=合计金额 不成立！";
                    return false;
                }
                // The list was built above with one item, so the count is 1 at this point.
                if (model.ChargeItems.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }

                #endregion

            }
            catch (Exception ex)
            {
                // Any other exception thrown while filling or checking the order is turned into a
                // message instead of escaping to Page_Load.
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            #endregion

            #region 收银

            string str_Error = null;

            try
            {

                // From here on the order is known to be valid. The remaining fields are fixed
                // values for a quick charge without a table or point card.
                model.Order_No = string.Empty;//收费时生成

                model.Order_Type = ConsumeCharge.OrderType.NoOrder.ToString("d");//快速收银

                model.Table_No = string.Empty;
                model.Sub_Table_Nos = string.Empty;

                model.Charge_Biz_Type = ConsumeCharge.ChargeBizType.SimpleConsumeCharge.ToString("d");

                model.Member_PointCardID = 0;
                model.PointCard_ID = "";
                model.PointCard_Name = "";

                model.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");//默认都挂单结算
                model.Operate_Date = DateTime.Now;
                // Operator and shop identity come from the logged-in page context, never from the
                // posted form.
                model.Operator_Code = base.EmployeeID;
                model.Operator_Name = base.EmployeeName;

                model.Shop_Code = base.ShopCode;
                model.Shop_Name = base.ShopName;

                str_Error = null;
                // Charge fills bizNo on success. On failure its error text is passed back
                // unchanged, and Page_Load then reports it through ResponseError.
                bool flag = new Core.Business.Consume.ConsumeCharge().Charge(model, base.SystemConfig, out bizNo, out str_Error);
                if (flag)
                {
                    return true;
                }
                else
                {
                    errorInfo = str_Error;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised inside Charge are caught here and returned with a prefix
                // naming the charge step.
                errorInfo = "执行收费时发生异常：" + ex.Message;
                return false;
            }

            #endregion
        }

    }
}
