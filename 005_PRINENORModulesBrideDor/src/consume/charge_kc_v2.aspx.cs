/*
 * Runs a checkout page for walk-in consumption charges and the AJAX call that submits it. On first
 * load, Page_Load fills the payment-type list and copies configuration flags and operator details
 * into checkboxes and hidden fields. When the query string carries act=add, it calls Add instead
 * and answers in plain text: "ok|" plus the business number, or an error through ResponseError.
 * Add reads posted hidden fields and comma-joined item lists and builds a ChargeMasterInfo with
 * payments, items and an empty gift list. It validates that entity, fills in fixed fields and
 * hands it to ConsumeCharge.Charge.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor;
using PRINENOR.Controls;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Enums;
using static PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge;
using ConsumeCharge = PRINENOR.Modules.BrideDor.Core.Business.Consume.ConsumeCharge;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;
using PRINENOR.Modules.BrideDor.Core.Business.Consume;

namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class charge_kc_v2 : BasePage_Edit
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 处理回调请求
            //1.如果是来自于ajax请求的处理开始
            string act = Request.QueryString["act"];
            // Any non-empty act takes this branch, and the request ends here whether or not the
            // action succeeds, so no page markup is rendered for it.
            if (!string.IsNullOrEmpty(act))
            {
                // Lowercased so that values such as "ADD" or "Add" still match the case label.
                act = act.ToLower();
                bool isOK = false;
                string identify = null;
                string errorInfo = null;
                switch (act)
                {
                    case "add":
                        isOK = Add(out identify, out errorInfo);
                        break;
                }
                // Only "add" can set isOK to true; for add, identify and errorInfo are whatever
                // Add produced.
                if (isOK)
                {
                    // The "ok|" prefix followed by the number from ConsumeCharge.Charge is the
                    // success format of this response.
                    Response.Write("ok|" + identify);
                    Response.End();
                    return;
                }
                else
                {
                    // Any other act leaves errorInfo null, so it is replaced with an
                    // unknown-parameter message before being returned.
                    if (act != "add")
                    {
                        errorInfo = "未知的参数值：act=" + act;
                    }
                    ResponseError(errorInfo);
                    return;
                }
            }
            //1.如果是来自于ajax请求的处理结束
            #endregion

            #region 页面首次加载
            if (!Page.IsPostBack)
            {
                #region 业务初始化代码
                // Items are appended without clearing the list, so running this on every postback
                // would add duplicate entries.
                LoadPayTypes();
                if (SystemConfig.BizConfigInfo.PrintConsumeChargeBill)
                {
                    this.ckbPrintBill.Checked = true;
                }
                if (SystemConfig.BizConfigInfo.NotifyMemberWhenCharged)
                {
                    ckbNotify.Checked = true;
                }
                // These hidden fields pass configuration values and the logged-in operator to the
                // page's client side.
                hfPointXSEqualMoney.Value = SystemConfig.BizConfigInfo.Point_XS_Equal_Money.ToString();
                hfMemberPlatSiteURL.Value = SystemConfig.BizConfigInfo.Member_Plat_SiteURL;
                hfGlobalShopCode.Value = SystemConfig.BizConfigInfo.Global_Shop_Code;
                hfEmployeeID.Value = this.EmployeeID;
                hfEmployeeName.Value = this.EmployeeName;
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Each item's value is the PayType enum's numeric value as a string (ToString("d")), and
        /// its text comes from PayTypeConverter. Add reads the selected value back from the posted
        /// ddlPayTypes and converts it to a name the same way. The items appear in the order they
        /// are added here.
        /// </summary>
        public void LoadPayTypes()
        {
            ListItem li = null;
            //现金
            li = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Cash.ToString("d")), PayType.Cash.ToString("d"));
            this.ddlPayTypes.Items.Add(li);
            //无需付款
            li = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Noneed.ToString("d")), PayType.Noneed.ToString("d"));
            this.ddlPayTypes.Items.Add(li);
            //微信
            li = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Weixin.ToString("d")), PayType.Weixin.ToString("d"));
            this.ddlPayTypes.Items.Add(li);
            //转账
            li = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.MoneyTransfer.ToString("d")), PayType.MoneyTransfer.ToString("d"));
            this.ddlPayTypes.Items.Add(li);
            //支付宝
            li = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.Zhifubao.ToString("d")), PayType.Zhifubao.ToString("d"));
            this.ddlPayTypes.Items.Add(li);
            //富友收单
            li = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.FuYou.ToString("d")), PayType.FuYou.ToString("d"));
            this.ddlPayTypes.Items.Add(li);
            //华夏收单
            li = new ListItem(PayTypeConverter.Convert_Value_ToText(PayType.HuaXia.ToString("d")), PayType.HuaXia.ToString("d"));
            this.ddlPayTypes.Items.Add(li);
        }

        /// <summary>
        /// Returns true only when ConsumeCharge.Charge succeeds, and bizNo then holds the number it
        /// produced. Every parse or validation failure returns false with errorInfo set; some
        /// messages start with "01|". Exceptions in the assignment and validation block and in the
        /// charge call are caught separately, each with its own message prefix.
        /// </summary>
        private bool Add(out string bizNo, out string errorInfo)
        {
            bizNo = string.Empty;
            errorInfo = string.Empty;

            ChargeMasterInfo entity = new ChargeMasterInfo();
            string voucherNo = "";
            /*
             * 处理的数据的顺序请不要调整
             */
            try
            {
                #region 基本信息赋值
                //1.基本信息
                entity.Name = Request.Form["hfMemberName"];
                // No emptiness checks happen yet; the member checks further down apply only when
                // Customer_Type is Member.
                entity.MemberID = Request.Form["hfMemberID"];
                entity.CardNo = Request.Form["hfCardNo"];
                entity.MobileNo = Request.Form["hfMobileNo"];

                // An empty or non-numeric hfTotalAmount throws here and lands in the outer catch.
                entity.Costs = decimal.Parse(Request.Form["hfTotalAmount"]);

                try
                {
                    // The tendered and change amounts come from the query string. If either is
                    // missing or malformed, both are reset to zero instead of failing the charge.
                    entity.SK_Amount = decimal.Parse(Request.QueryString["sk"]);
                    entity.ZL_Amount = decimal.Parse(Request.QueryString["zl"]);
                }
                catch
                {
                    entity.SK_Amount = 0.0M;
                    entity.ZL_Amount = 0.0M;
                }

                // The remark is HTML-encoded before storage, and the strategy note below is
                // appended to the encoded text.
                entity.Remark = StringHelper.HtmlEncode(Request.Form["txtRemark"]);
                string strategyCode = Request.Form["hfStrategyCode"];
                //如果收费金额和总金额不相等，并且应用了营销策略就将营销策略名称加入备注中
                if (entity.Charges != entity.Costs && !string.IsNullOrEmpty(strategyCode))
                {
                    if (string.IsNullOrEmpty(entity.Remark))
                    {
                        entity.Remark = "应用了营销策略（策略代码：" + strategyCode + ")";
                    }
                    else
                    {
                        entity.Remark = entity.Remark + "；应用了营销策略（策略代码：" + strategyCode + ")";
                    }
                }
                // For a FreeCustomer the posted member name is overwritten, and the member-field
                // validation further down does not run.
                entity.Customer_Type = Request.Form["rblSettleType"];
                //2.判断，如果是散客收费就直接将会员姓名设置为“散客”
                if (entity.Customer_Type == CustomerType.FreeCustomer.ToString("d"))
                {
                    entity.Name = "散客";
                }
                entity.Invoice_Gived = Request.QueryString["invoicegived"];

                //代客账赋值
                entity.DebtCustomerName = Request.Form["txtDebtCustomerName"];
                entity.DebtMobileNo = Request.Form["txtDebtMobileNo"];
                #endregion
                #region 数据准备（支付方式列表、支付明细项列表、营销优惠项目列表）
                //2.支付方式列表
                decimal payAmount = 0.00M;
                decimal couponValue = 0.00M;
                // A missing, malformed or negative hfPayAmount all end in the same "01|" message.
                try
                {
                    //01|暂存支付金额，主要用于计算剩余金额
                    payAmount = decimal.Parse(Request.Form["hfPayAmount"]);
                    if (payAmount < 0)
                    {
                        throw new Exception("支付金额算数溢出！");
                    }

                }
                catch
                {    //支付金额解析失败，提示退出
                    errorInfo = "01|支付金额不是有效的数字!";
                    return false;
                }
                // The voucher face value is only read when a voucher number was posted; otherwise
                // couponValue stays 0.
                voucherNo = Request.Form["hfVoucherNo"];
                //判断是否有代金券，有则进行计算
                if (!string.IsNullOrEmpty(voucherNo))
                {
                    try
                    {
                        couponValue = decimal.Parse(Request.Form["hfVoucherFaceValue"]);
                        if (payAmount < 0)
                        {
                            throw new Exception("代金券面值算数溢出！");
                        }
                    }
                    catch
                    {    //代金券面值解析失败，提示退出
                        errorInfo = "01|代金券面值不是有效的数字!";
                        return false;
                    }
                }

                var payList = new List<ChargePaymentInfo>();
                ChargePaymentInfo payment = null;


                //01|支付列表中先放入支付金额
                if (payAmount > 0)
                {
                    payment = new ChargePaymentInfo();
                    payment.PayAmount = payAmount;
                    payment.PayType_Code = Request.Form["ddlPayTypes"];
                    payment.PayType_Name = PayTypeConverter.Convert_Value_ToText(payment.PayType_Code);
                    payment.Certificate_No = "";
                    payList.Add(payment);
                }
                //01|支付列表中再添加代金券
                if (couponValue > 0)
                {
                    payment = new ChargePaymentInfo();
                    payment.PayAmount = couponValue;
                    payment.PayType_Code = PayType.Voucher.ToString("d");
                    payment.PayType_Name = PayTypeConverter.Convert_Value_ToText(payment.PayType_Code);
                    payment.Certificate_No = voucherNo;
                    payList.Add(payment);
                }
                //如果应付金额等于0并且支付列表为空自动添加“无需付款“的明细项
                if (entity.Charges == 0 && payList.Count == 0)
                {
                    payment = new ChargePaymentInfo();
                    payment.PayAmount = payAmount;
                    payment.PayType_Code = PayType.Noneed.ToString("d");
                    payment.PayType_Name = PayTypeConverter.Convert_Value_ToText(payment.PayType_Code);
                    payment.Certificate_No = "";
                    payList.Add(payment);
                }
                entity.Payments = payList;

                //拼装支付方式名称
                string pay_type_name = "";
                // With one payment, only its name is used. With several, each entry is written as
                // name(amount), e.g. a 239.00 payment and a 100.00 voucher give
                // "A(239.00),B(100.00)" once the leading comma is stripped. With no payments the
                // text stays empty, which check 2 below rejects.
                if (entity.Payments.Count == 1)
                {
                    //如果一种支付方式，直接使用该支付方式名称为支付名称
                    pay_type_name = entity.Payments[0].PayType_Name;
                }
                else if (entity.Payments.Count > 1)
                {
                    //如果支付方式大于1就组合所有的支付方式，并加上支付金额
                    //如：支付宝（239.00）,现金（100.00）
                    foreach (ChargePaymentInfo p in payList)
                    {
                        pay_type_name = pay_type_name + ","
                            + p.PayType_Name + "(" + p.PayAmount.ToString("F2") + ")";
                    }
                    //去掉前面的分隔符“,”
                    if (pay_type_name.StartsWith(","))
                    {
                        pay_type_name = pay_type_name.Remove(0, 1);
                    }
                }
                entity.PayType_Desc = pay_type_name;
                #endregion

                #region 准备优惠价格、计算优惠、校验

                //3.准备金额，自动计算优惠金额
                entity.PayAmount = payAmount + couponValue;

                //4.实际收账金额即支付金额（含代金券面值）
                entity.Charges = entity.PayAmount;
                //5.应收金额-实际收到的账=优惠或者打折金额
                entity.Discounts = entity.Costs - entity.PayAmount;

                //6.营销优惠项目列表
                string itemTypes = Request.Form["hfItemType"];
                string itemCategories = Request.Form["hfItemCategory"];
                string itemNames = Request.Form["hfItemName"];
                string itemCodes = Request.Form["hfItemCode"];
                string units = Request.Form["hfUnit"];
                string prices = Request.Form["hfPrice"];
                string finalPrices = Request.Form["txtFinalPrice"];
                string quantities = Request.Form["txtQuantity"];
                string amounts = Request.Form["hfAmount"];
                string waiterNames = Request.Form["txtWaiterName"];
                string waiterCodes = Request.Form["hfWaiterCode"];
                string donateFlags = Request.Form["hfDonate"];

                string totalAmounts = Request.Form["hfTotalAmount"];
                string totalCharges = Request.Form["hfTotalCharges"];

                // A missing form field is null and throws at Split. The loop below runs over
                // arrItemName's length, so any shorter array throws an index error; both cases
                // land in the outer catch.
                string[] arrItemType = itemTypes.Split(',');
                string[] arrItemCategory = itemCategories.Split(',');
                string[] arrItemName = itemNames.Split(',');
                string[] arrItemCode = itemCodes.Split(',');
                string[] arrUnit = units.Split(',');
                string[] arrPrice = prices.Split(',');
                string[] arrFinalPrice = finalPrices.Split(',');
                string[] arrQuantity = quantities.Split(',');
                string[] arrAmount = amounts.Split(',');
                string[] arrWaiterName = waiterNames.Split(',');
                string[] arrWaiterCode = waiterCodes.Split(',');
                string[] arrDonate = donateFlags.Split(',');

                var itemList = new List<ChargeItemInfo>();
                ChargeItemInfo info = null;

                decimal.Parse(totalAmounts);

                //系统计算的总消费额
                decimal sys_total_costs = decimal.Parse(totalCharges);

                //用于保存客户端计算的总消费额
                decimal client_total_costs = 0.00M;

                #region 保存消费清单项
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
                    // Costs is list price times quantity and Charges is final price times
                    // quantity. For example, price 100, final price 80 and quantity 2 give Costs
                    // 200, Charges 160 and Discounts 40.
                    info.Costs = info.Price * info.Quantity;
                    info.Charges = decimal.Parse(final_price) * info.Quantity;
                    info.Discounts = info.Costs - info.Charges;
                    info.Discount_Desc = "";
                    info.Waiter_Name = waiter_name;
                    info.Waiter_Code = waiter_code;
                    info.Donate_Flag = donate;
                    info.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");

                    // The check runs after the line has been built but before it is added; the
                    // exception aborts the whole charge through the outer catch.
                    if (info.Price < 0 || info.Quantity < 0)
                    {
                        throw new Exception("单价和数量均不能为负数！");
                    }

                    //计算总消费额，赠送的不算在内
                    if (donate == ChargeItemDonateFlag.No.ToString("d"))
                    {
                        client_total_costs = client_total_costs + info.Charges;
                    }

                    itemList.Add(info);
                }
                #endregion

                #region 计算总消费额

                //如果此时客户端计算的总消费额不等于收费金额就将误差添加入清单中
                if (client_total_costs != entity.Charges)
                {
                    info = new ChargeItemInfo();
                    info.Item_Type = "1";
                    info.Item_Category = "0999";
                    info.Item_Name = "整体优惠项目";
                    info.Item_Code = "00001";
                    info.Unit = "次";
                    info.Price = entity.Charges - client_total_costs;
                    info.Quantity = 1.00M;
                    info.Costs = info.Price * info.Quantity;
                    info.Charges = info.Costs;
                    info.Discounts = info.Costs - info.Charges;
                    info.Discount_Desc = "";
                    info.Waiter_Name = "";
                    info.Waiter_Code = "";
                    info.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");
                    itemList.Add(info);
                }
                entity.ChargeItems = itemList;
                #endregion
                #endregion

                #region 校验部分
                //2.赠送项目计算总金额
                var giftList = new List<ChargeGiftInfo>();
                //3.赠送项目
                entity.Gifts = giftList;
                string gift_desc = "";
                foreach (ChargeGiftInfo i in giftList)
                {
                    gift_desc = gift_desc + ","
                        + i.Item_Name + "(" + i.Quantity + ")";
                }
                if (gift_desc.StartsWith(","))
                {
                    gift_desc = gift_desc.Remove(0, 1);
                }
                entity.Gift_Desc = gift_desc;

                /*
                 *校验信息：
                 * 1.会员信息不能为空
                 * 2.支付方式不能为空
                 * 3.收费金额不能为空，并且为大于或等于0的数值
                 * 4.服务端计算的总金额与客户端计算的总金额必须相等
                 * 5.消费清单不能为空（即至少要有一项消费项目）
                 * 6.如果支付方式包含“代客账”，那么必须填写“姓名”和“手机号”
                 */

                //1.会员信息校验
                if (entity.Customer_Type == CustomerType.Member.ToString("d"))
                {
                    if (string.IsNullOrEmpty(entity.Name))
                    {
                        errorInfo = "01|[会员姓名]该项不能为空!";
                        return false;
                    }
                    if (string.IsNullOrEmpty(entity.MemberID))
                    {
                        errorInfo = "01|[会员ID]该项不能为空!";
                        return false;
                    }
                    if (string.IsNullOrEmpty(entity.CardNo))
                    {
                        errorInfo = "01|[会员卡号]该项不能为空!";
                        return false;
                    }
                    if (string.IsNullOrEmpty(entity.MobileNo))
                    {
                        errorInfo = "01|[手机号]该项不能为空!";
                        return false;
                    }
                }
                //2.校验支付方式
                if (string.IsNullOrEmpty(entity.PayType_Desc))
                {
                    errorInfo = "01|[支付方式]该项不能为空!";
                    return false;
                }

                //3.校验消费金额
                if (entity.Charges < 0)
                {
                    errorInfo = "01|[消费金额]该项必须为大于或等于0的数字!";
                    return false;
                }
                //4.校验服务前端计算的总金额和客户端计算的总金额是否相等，如果不相等就返回错误信息并终止业务执行
                //具体原因为四舍五入所产生的误差
                if (sys_total_costs != client_total_costs)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等，暂时不能结算！这可能是由于四舍五入的误差导致的！";
                    return false;
                }
                //5.校验消费数目，如果为0就返回错误信息并终止业务执行
                if (entity.ChargeItems.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }
                //6.如果该支付方式中包含代客帐，必须填写代客姓名和手机号
                var debtPayment = entity.Payments.Find(pay => pay.PayType_Code == PayType.Qianfeijizhang.ToString("d"));
                if (debtPayment != null)
                {
                    if (string.IsNullOrEmpty(entity.DebtCustomerName) || string.IsNullOrEmpty(entity.DebtMobileNo))
                    {
                        string payTypeName = PayTypeConverter.Convert_Value_ToText(debtPayment.PayType_Code);
                        errorInfo = "当支付方式为“" + payTypeName + "”时，必须填写“姓名”和“手机号”！";
                        return false;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Catches parse errors and thrown validation messages from the whole block above
                // and prefixes them for the client.
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            #region 执行收费业务
            try
            {
                // This page always records a plain consumption charge with no order, table or
                // point card, and marks it as not yet settled.
                entity.Order_No = string.Empty;
                entity.Order_Type = OrderType.NoOrder.ToString("d");
                entity.Table_No = string.Empty;
                entity.Sub_Table_Nos = string.Empty;
                entity.Charge_Biz_Type = ChargeBizType.NormalConsumeCharge.ToString("d");
                entity.Member_PointCardID = 0;
                entity.PointCard_ID = "";
                entity.PointCard_Name = "";
                entity.Settle_Account_Flag = OperatorSettleAccountFlag.NotSettleAccount.ToString("d");
                // The local server time is stored with the operator and shop of the current page
                // context.
                entity.Operate_Date = DateTime.Now;
                entity.Operator_Code = this.EmployeeID;
                entity.Operator_Name = this.EmployeeName;
                entity.Shop_Code = this.ShopCode;
                entity.Shop_Name = this.ShopName;

                string _errorInfo = null;
                ConsumeCharge bll = new ConsumeCharge();
                // bizNo is passed straight through, so on success the number Charge produced is
                // what Page_Load returns after "ok|".
                bool blnResult = bll.Charge(entity, SystemConfig, out bizNo, out _errorInfo);
                if (blnResult)
                {
                    return true;
                }
                else
                {
                    errorInfo = _errorInfo;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行收费时发生异常：" + ex.Message;
                return false;
            }
            #endregion
        }
    }
}
