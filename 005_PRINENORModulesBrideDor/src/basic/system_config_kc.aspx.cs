/*
 * Edits the business settings that are stored as key/value rows and read through
 * SystemConfig.BizConfig. On a first GET, Page_Load fetches the whole config table once and fills
 * each text box and drop-down from its key through GetConfigValue. With act=save in the query
 * string, Page_Load calls Save instead. Save reads the raw posted form fields by control ID,
 * validates the numeric ones or substitutes defaults, writes each key separately, and then removes
 * the "SYSTEM_BIZCONFIG" cache entry. The outcome goes back through the base page's ResponseOk or
 * ResponseError.
 */
namespace PRINENOR.Modules.BrideDor.basic
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using PRINENOR.Controls;
    using PRINENOR.Modules.BrideDor.Core.Business;
    using PRINENOR.Modules.BrideDor.Core.Config;
    using PRINENOR.Modules.BrideDor.WebBase;
    using TextBox = PRINENOR.Controls.TextBox;
    using ValidationSummary = PRINENOR.Controls.ValidationSummary;

    public class system_config_kc : BasePage_Edit
    {
        /// <summary>
        /// Save reads Request.Form using these controls' ID strings rather than reading the
        /// controls themselves, so renaming a control ID makes its posted value arrive as null.
        /// </summary>
        protected HtmlForm Form1;
        protected TextBox txtCompanyName;
        protected TextBox txtCompanyPhone;
        protected TextBox txtCompanyAddress;
        protected TextBox txtPointXSConsumeDonate;
        protected TextBox txtPointXSEqualMoney;
        protected TextBox txtConsumeChargeCxTimeLimit;
        protected TextBox txtWalletChargeCxTimeLimit;
        protected TextBox txtOrderRemindFirstTimespan;
        protected HtmlTableRow Tr1;
        protected TextBox txtOrderRemindMinTimespan;
        protected DropDownList ddlChargeItemDisplayMode;
        protected DropDownList ddlChargeItem_Apply_StockManage;
        protected DropDownList ddlGift_Apply_StockManage;
        protected DropDownList ddlPrintWalletChargeBill;
        protected DropDownList ddlPrintConsumeChargeBill;
        protected DropDownList ddlNotifyMemberWhenCharged;
        protected DropDownList ddlNotifyMemberWhenWithdrawed;
        protected DropDownList ddlNotifyMemberWhenConsumed;
        protected HiddenField hfKey;
        protected Hint Hint1;
        protected ValidationSummary ValidationSummary1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The act value is compared after ToLower, so "Save" and "SAVE" also save. Any other
            // value leaves result false and errorInfo null, and the request ends with the
            // unknown-parameter message.
            string act = base.Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();
                string errorInfo;
                string flag;
                bool result = false;
                flag = null;
                errorInfo = null;
                if (act == "save")
                {
                    result = this.Save(out flag, out errorInfo);
                }
                // result is true whenever Save reached the write phase, even if some writes failed;
                // flag then tells full success ("1"), partial failure ("2") or nothing saved
                // ("0").
                if (result)
                {
                    if (flag == "0")
                    {
                        base.ResponseError("保存失败！");
                    }
                    else if (flag == "1")
                    {
                        base.ResponseOk();
                    }
                    else if (flag == "2")
                    {
                        base.ResponseError("部分设置项保存失败：<br/>" + errorInfo);
                    }
                }
                else
                {
                    // Every false return from Save sets errorInfo, so this fallback is reached
                    // only when act was something other than "save".
                    if (string.IsNullOrEmpty(errorInfo))
                    {
                        errorInfo = "未知的参数值：act=" + act;
                    }
                    base.ResponseError(errorInfo);
                }
            }
            else if (!base.Page.IsPostBack)
            {
                // One query loads every config row, and each lookup below filters this in-memory
                // table.
                DataTable configItemDataList = SystemConfig.BizConfig.GetConfigItemDataList();
                this.txtCompanyName.Text = this.GetConfigValue(configItemDataList, "COMPANY_NAME");
                this.txtCompanyPhone.Text = this.GetConfigValue(configItemDataList, "COMPANY_PHONE");
                this.txtCompanyAddress.Text = this.GetConfigValue(configItemDataList, "COMPANY_ADDRESS");
                this.txtPointXSConsumeDonate.Text = this.GetConfigValue(configItemDataList, "POINT_XS_CONSUME_DONATE");
                this.txtPointXSEqualMoney.Text = this.GetConfigValue(configItemDataList, "POINT_XS_EQUAL_MONEY");
                // Each drop-down has its own try block, so a missing key, or a stored value that
                // is not in the list, skips only that one control. Because ClearSelection has
                // already run, the control then falls back to showing its first item.
                try
                {
                    this.ddlChargeItemDisplayMode.ClearSelection();
                    this.ddlChargeItemDisplayMode.SelectedValue = this.GetConfigValue(configItemDataList, "CHARGEITEM_DISPLAY_MODE");
                }
                catch
                {
                }
                try
                {
                    this.ddlChargeItem_Apply_StockManage.ClearSelection();
                    this.ddlChargeItem_Apply_StockManage.SelectedValue = this.GetConfigValue(configItemDataList, "CHARGEITEM_APPLY_STOCKMANAGE");
                }
                catch
                {
                }
                try
                {
                    this.ddlGift_Apply_StockManage.ClearSelection();
                    this.ddlGift_Apply_StockManage.SelectedValue = this.GetConfigValue(configItemDataList, "GIFT_APPLY_STOCKMANAGE");
                }
                catch
                {
                }
                try
                {
                    this.ddlPrintWalletChargeBill.ClearSelection();
                    this.ddlPrintWalletChargeBill.SelectedValue = this.GetConfigValue(configItemDataList, "PRINT_WALLET_CHARGE_BILL");
                }
                catch
                {
                }
                try
                {
                    this.ddlPrintConsumeChargeBill.ClearSelection();
                    this.ddlPrintConsumeChargeBill.SelectedValue = this.GetConfigValue(configItemDataList, "PRINT_CONSUME_CHARGE_BILL");
                }
                catch
                {
                }
                try
                {
                    this.ddlNotifyMemberWhenCharged.ClearSelection();
                    this.ddlNotifyMemberWhenCharged.SelectedValue = this.GetConfigValue(configItemDataList, "NOTIFY_MEMBER_WHEN_CHARGED");
                }
                catch
                {
                }
                try
                {
                    this.ddlNotifyMemberWhenWithdrawed.ClearSelection();
                    this.ddlNotifyMemberWhenWithdrawed.SelectedValue = this.GetConfigValue(configItemDataList, "NOTIFY_MEMBER_WHEN_WITHDRAWED");
                }
                catch
                {
                }
                try
                {
                    this.ddlNotifyMemberWhenConsumed.ClearSelection();
                    this.ddlNotifyMemberWhenConsumed.SelectedValue = this.GetConfigValue(configItemDataList, "NOTIFY_MEMBER_WHEN_CONSUMED");
                }
                catch
                {
                }
                // These text-box lookups have no try block, so any of their keys that is missing
                // from the table throws out of Page_Load.
                this.txtConsumeChargeCxTimeLimit.Text = this.GetConfigValue(configItemDataList, "CONSUMECHARGE_CX_TIMELIMIT");
                this.txtWalletChargeCxTimeLimit.Text = this.GetConfigValue(configItemDataList, "WALLETCHARGE_CX_TIMELIMIT");
                this.txtOrderRemindFirstTimespan.Text = this.GetConfigValue(configItemDataList, "ORDERREMIND_FIRST_TIMESPAN");
                this.txtOrderRemindMinTimespan.Text = this.GetConfigValue(configItemDataList, "ORDERREMIND_MIN_TIMESPAN");
            }
        }

        /// <summary>
        /// Builds a DataTable.Select filter such as ConfigKey='COMPANY_NAME' and takes the first
        /// matching row. With no match, indexing [0] throws IndexOutOfRangeException. With
        /// duplicate keys, the first row wins. A DBNull value converts to an empty string.
        /// </summary>
        private string GetConfigValue(DataTable dtbConfigData, string key)
        {
            return dtbConfigData.Select("ConfigKey='" + key + "'")[0]["ConfigValue"].ToString();
        }

        /// <summary>
        /// Works in two phases. Reading and validating can return false with a message before
        /// anything is written. After the writes have been attempted it returns true and reports
        /// the result through flag: "1" when all writes succeed, "2" when some fail. An exception
        /// during the writes returns false.
        /// </summary>
        private bool Save(out string flag, out string errorInfo)
        {
            // The defaults mean an early false return reports flag "0" together with a non-empty
            // errorInfo.
            flag = "0";
            errorInfo = string.Empty;
            string companyName = "";
            string companyPhone = "";
            string companyAddress = "";
            string pointDonate = "";
            string consumeMoneyScale = "";
            string ccTimelimit = "";
            string wcTimelimit = "";
            string remindFirstTimespan = "";
            string remindMinTimespan = "";
            string chargeitemDisplayMode = "";
            string stockManage = "";
            string giftStockManage = "";
            string printWalletChargeBill = "";
            string printConsumeChargeBill = "";
            string notifyMemberWhenCharged = "";
            string notifyMemberWhenWithdrawed = "";
            string notifyMemberWhenConsumed = "";
            try
            {
                // Request.Form returns null for any field that was not posted. The name, phone,
                // address and display-mode values go to the database unchecked, so they may be
                // null or empty.
                companyName = base.Request.Form["txtCompanyName"];
                companyPhone = base.Request.Form["txtCompanyPhone"];
                companyAddress = base.Request.Form["txtCompanyAddress"];
                pointDonate = base.Request.Form["txtPointXSConsumeDonate"];
                consumeMoneyScale = base.Request.Form["txtPointXSEqualMoney"];
                ccTimelimit = base.Request.Form["txtConsumeChargeCxTimeLimit"];
                wcTimelimit = base.Request.Form["txtWalletChargeCxTimeLimit"];
                remindFirstTimespan = base.Request.Form["txtOrderRemindFirstTimespan"];
                remindMinTimespan = base.Request.Form["txtOrderRemindMinTimespan"];
                chargeitemDisplayMode = base.Request.Form["ddlChargeItemDisplayMode"];
                stockManage = base.Request.Form["ddlChargeItem_Apply_StockManage"];
                giftStockManage = base.Request.Form["ddlGift_Apply_StockManage"];
                printWalletChargeBill = base.Request.Form["ddlPrintWalletChargeBill"];
                printConsumeChargeBill = base.Request.Form["ddlPrintConsumeChargeBill"];
                notifyMemberWhenCharged = base.Request.Form["ddlNotifyMemberWhenCharged"];
                notifyMemberWhenWithdrawed = base.Request.Form["ddlNotifyMemberWhenWithdrawed"];
                notifyMemberWhenConsumed = base.Request.Form["ddlNotifyMemberWhenConsumed"];
                // Each numeric check follows the same rule. Unparsable input (null, non-numeric or
                // overflowing) is silently replaced by a default, while a negative number aborts
                // the whole save before any write. For example, "abc" becomes "1", and "-3"
                // returns false. The stored value is the posted text itself, so "007" is saved as
                // "007".
                try
                {
                    int checkValue = int.Parse(pointDonate);
                    if (checkValue < 0)
                    {
                        errorInfo = "“积分兑换系系数1”必须大于或等于0.";
                        return false;
                    }
                }
                catch (Exception)
                {
                    pointDonate = "1";
                }
                try
                {
                    int checkValue = int.Parse(consumeMoneyScale);
                    if (checkValue < 0)
                    {
                        errorInfo = "“积分兑换系系数2”必须大于或等于0.";
                        return false;
                    }
                }
                catch (Exception)
                {
                    consumeMoneyScale = "10";
                }
                // These four limits parse as float, so "1.5" is accepted and stored as typed. The
                // two point fields parse as int, so "1.5" there falls back to its default. The
                // defaults are "24", "24", "5" and "5".
                try
                {
                    float checkValue = float.Parse(ccTimelimit);
                    if (checkValue < 0f)
                    {
                        errorInfo = "“收银撤销时限”必须大于或等于0.";
                        return false;
                    }
                }
                catch (Exception)
                {
                    ccTimelimit = "24";
                }
                try
                {
                    float checkValue = float.Parse(wcTimelimit);
                    if (checkValue < 0f)
                    {
                        errorInfo = "“充值撤销时限”必须大于或等于0.";
                        return false;
                    }
                }
                catch (Exception)
                {
                    wcTimelimit = "24";
                }
                try
                {
                    float checkValue = float.Parse(remindFirstTimespan);
                    if (checkValue < 0f)
                    {
                        errorInfo = "“初次催单时限”必须大于或等于0.";
                        return false;
                    }
                }
                catch (Exception)
                {
                    remindFirstTimespan = "5";
                }
                try
                {
                    float checkValue = float.Parse(remindMinTimespan);
                    if (checkValue < 0f)
                    {
                        errorInfo = "“后续催单时限”必须大于或等于0.";
                        return false;
                    }
                }
                catch (Exception)
                {
                    remindMinTimespan = "5";
                }
                // A yes/no drop-down that posts nothing or an empty value is stored as "1". The
                // display mode has no such default.
                if (string.IsNullOrEmpty(stockManage))
                {
                    stockManage = "1";
                }
                if (string.IsNullOrEmpty(giftStockManage))
                {
                    giftStockManage = "1";
                }
                if (string.IsNullOrEmpty(printWalletChargeBill))
                {
                    printWalletChargeBill = "1";
                }
                if (string.IsNullOrEmpty(printConsumeChargeBill))
                {
                    printConsumeChargeBill = "1";
                }
                if (string.IsNullOrEmpty(notifyMemberWhenCharged))
                {
                    notifyMemberWhenCharged = "1";
                }
                if (string.IsNullOrEmpty(notifyMemberWhenWithdrawed))
                {
                    notifyMemberWhenWithdrawed = "1";
                }
                if (string.IsNullOrEmpty(notifyMemberWhenConsumed))
                {
                    notifyMemberWhenConsumed = "1";
                }
            }
            catch (Exception exception)
            {
                // Anything unexpected during reading or validation stops the save before any key
                // is written.
                errorInfo = "数据赋值及校验失败：" + exception.Message;
                return false;
            }
            try
            {
                // Each key is updated on its own and a failure does not stop the later keys, so
                // the stored settings can end up partly new and partly old. Each failure adds its
                // label-specific message to errorList.
                List<string> errorList = new List<string>();
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("COMPANY_NAME", companyName))
                {
                    errorList.Add("保存“单位名称”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("COMPANY_PHONE", companyPhone))
                {
                    errorList.Add("保存“订台电话”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("COMPANY_ADDRESS", companyAddress))
                {
                    errorList.Add("保存“单位地址”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("POINT_XS_CONSUME_DONATE", pointDonate))
                {
                    errorList.Add("保存“每消费1元赠送积分”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("POINT_XS_EQUAL_MONEY", consumeMoneyScale))
                {
                    errorList.Add("保存“每多少个积分可抵1元消费用”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("CONSUMECHARGE_CX_TIMELIMIT", ccTimelimit))
                {
                    errorList.Add("保存“收银撤销时限”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("WALLETCHARGE_CX_TIMELIMIT", wcTimelimit))
                {
                    errorList.Add("保存“充值撤销时限”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("CHARGEITEM_DISPLAY_MODE", chargeitemDisplayMode))
                {
                    errorList.Add("保存“点餐台菜品展示模式”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("CHARGEITEM_APPLY_STOCKMANAGE", stockManage))
                {
                    errorList.Add("保存“是否启用商品库存管理”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("GIFT_APPLY_STOCKMANAGE", giftStockManage))
                {
                    errorList.Add("保存“是否启用礼品库存管理”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("PRINT_WALLET_CHARGE_BILL", printWalletChargeBill))
                {
                    errorList.Add("保存“充值后是否默认打印小票”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("PRINT_CONSUME_CHARGE_BILL", printConsumeChargeBill))
                {
                    errorList.Add("保存“消费后是否默认打印小票”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("NOTIFY_MEMBER_WHEN_CHARGED", notifyMemberWhenCharged))
                {
                    errorList.Add("保存“充值后是否默认通知会员”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("NOTIFY_MEMBER_WHEN_WITHDRAWED", notifyMemberWhenWithdrawed))
                {
                    errorList.Add("保存“提现后是否默认通知会员”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("NOTIFY_MEMBER_WHEN_CONSUMED", notifyMemberWhenConsumed))
                {
                    errorList.Add("保存“消费后是否默认通知会员”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("ORDERREMIND_FIRST_TIMESPAN", remindFirstTimespan))
                {
                    errorList.Add("保存“初次催单时限”失败！");
                }
                if (!SystemConfig.BizConfig.UpdateConfigItemToDB("ORDERREMIND_MIN_TIMESPAN", remindMinTimespan))
                {
                    errorList.Add("保存“后续催单时限”失败！");
                }
                // The messages are joined with a trailing <br/> after each one; for example, two
                // failures give "A<br/>B<br/>".
                if (errorList.Count == 0)
                {
                    flag = "1";
                }
                else if (errorList.Count > 0)
                {
                    flag = "2";
                    foreach (string item in errorList)
                    {
                        errorInfo = errorInfo + item + "<br/>";
                    }
                }
                // The cache entry is removed whenever the write loop finishes, including when some
                // writes failed, so that key holds no snapshot from before the save.
                if (base.Cache["SYSTEM_BIZCONFIG"] != null)
                {
                    base.Cache.Remove("SYSTEM_BIZCONFIG");
                }
                return true;
            }
            catch (Exception exception2)
            {
                // Writes made before the exception stay in the database, but this path reports
                // failure and the cache entry is left in place.
                errorInfo = "执行保存时发生异常：" + exception2.Message;
                return false;
            }
        }
    }
}
