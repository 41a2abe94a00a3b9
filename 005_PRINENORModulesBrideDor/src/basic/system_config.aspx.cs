/*
 * Shows and saves the system-wide business settings: company details, point conversion factors,
 * cancellation time limits, stock-management switches, default receipt printing, member
 * notification defaults and order reminder intervals. A first GET reads all config rows once
 * through BizConfig and copies each value by key into its text box or drop-down. An Ajax request
 * with act=save runs Save, which reads the posted fields, validates or defaults each one, writes
 * every key separately and then removes the cached configuration. Save returns true even when some
 * keys fail to save, and the flag it sets tells Page_Load whether to report full success or a list
 * of failed items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using VA.Utils;
using VA.Controls;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.basic
{
    /// <summary>
    /// 系统设置。
    /// </summary>
    public partial class system_config : WebBase.BasePage_Edit
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::VA.Controls.TextBox txtCompanyName;
        protected global::VA.Controls.TextBox txtCompanyPhone;
        protected global::VA.Controls.TextBox txtCompanyAddress;
        protected global::VA.Controls.TextBox txtPointXSConsumeDonate;
        protected global::VA.Controls.TextBox txtPointXSEqualMoney;
        protected global::VA.Controls.TextBox txtConsumeChargeCxTimeLimit;
        protected global::VA.Controls.TextBox txtWalletChargeCxTimeLimit;
        protected global::VA.Controls.TextBox txtOrderRemindFirstTimespan;
        protected global::VA.Controls.TextBox txtOrderRemindMinTimespan;
        protected global::System.Web.UI.WebControls.DropDownList ddlChargeItem_Apply_StockManage;
        protected global::System.Web.UI.WebControls.DropDownList ddlGift_Apply_StockManage;
        protected global::System.Web.UI.WebControls.DropDownList ddlPrintWalletChargeBill;
        protected global::System.Web.UI.WebControls.DropDownList ddlPrintConsumeChargeBill;
        protected global::System.Web.UI.WebControls.DropDownList ddlNotifyMemberWhenCharged;
        protected global::System.Web.UI.WebControls.DropDownList ddlNotifyMemberWhenWithdrawed;
        protected global::System.Web.UI.WebControls.DropDownList ddlNotifyMemberWhenConsumed;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::VA.Controls.Hint Hint1;
        protected global::VA.Controls.ValidationSummary ValidationSummary1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            string act = Request.QueryString["act"];
            // Any non-empty act makes this an Ajax request; only save is handled.
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();

                bool isok = false;
                // flag carries Save's outcome: "1" means every key was saved, "2" means some
                // failed. With "2", errorInfo holds the failed items joined with <br/>.
                string flag = null;
                string errorInfo = null;

                switch (act)
                {
                    case "save":
                        isok = Save(out flag, out errorInfo);
                        break;
                }

                if (isok)
                {
                    // When Save returns true, the reply is chosen by flag rather than by isok
                    // alone, because a partial failure also returns true.
                    if (flag == "0")
                    {
                        ResponseError("保存失败！");
                    }
                    else if (flag == "1")
                    {
                        ResponseOk();
                    }
                    else if (flag == "2")
                    {
                        ResponseError("部分设置项保存失败：<br/>" + errorInfo);
                    }
                }
                else
                {
                    // Save sets errorInfo on every path that returns false, so an empty message
                    // here means the act was not save.
                    if (string.IsNullOrEmpty(errorInfo))
                    {
                        errorInfo = "未知的参数值：act=" + act;
                    }
                    ResponseError(errorInfo);
                }

                // Returning here keeps an Ajax reply from falling through to the form-filling
                // code.
                return;
            }

            if (!Page.IsPostBack)
            {
                #region 设置页面

                // All settings are read once into a table and looked up by key below, rather than
                // queried one by one.
                DataTable dtbConfigData = Core.Config.SystemConfig.BizConfig.GetConfigItemDataList();
                txtCompanyName.Text = GetConfigValue(dtbConfigData, "COMPANY_NAME");
                txtCompanyPhone.Text = GetConfigValue(dtbConfigData, "COMPANY_PHONE");
                txtCompanyAddress.Text = GetConfigValue(dtbConfigData, "COMPANY_ADDRESS");
                txtPointXSConsumeDonate.Text = GetConfigValue(dtbConfigData, "POINT_XS_CONSUME_DONATE");
                txtPointXSEqualMoney.Text = GetConfigValue(dtbConfigData, "POINT_XS_EQUAL_MONEY");

                // Setting SelectedValue to a value that is not in the list throws, so each
                // drop-down assignment is wrapped. A stored value with no matching item, or a
                // missing key, leaves that drop-down with no explicit selection, so it shows its
                // first item.
                try
                {
                    ddlChargeItem_Apply_StockManage.ClearSelection();
                    ddlChargeItem_Apply_StockManage.SelectedValue = GetConfigValue(dtbConfigData, "CHARGEITEM_APPLY_STOCKMANAGE");
                }
                catch
                {
                }

                try
                {
                    ddlGift_Apply_StockManage.ClearSelection();
                    ddlGift_Apply_StockManage.SelectedValue = GetConfigValue(dtbConfigData, "GIFT_APPLY_STOCKMANAGE");
                }
                catch
                {
                }

                try
                {
                    ddlPrintWalletChargeBill.ClearSelection();
                    ddlPrintWalletChargeBill.SelectedValue = GetConfigValue(dtbConfigData, "PRINT_WALLET_CHARGE_BILL");
                }
                catch
                {
                }

                try
                {
                    ddlPrintConsumeChargeBill.ClearSelection();
                    ddlPrintConsumeChargeBill.SelectedValue = GetConfigValue(dtbConfigData, "PRINT_CONSUME_CHARGE_BILL");
                }
                catch
                {
                }

                try
                {
                    ddlNotifyMemberWhenCharged.ClearSelection();
                    ddlNotifyMemberWhenCharged.SelectedValue = GetConfigValue(dtbConfigData, "NOTIFY_MEMBER_WHEN_CHARGED");
                }
                catch
                {
                }

                try
                {
                    ddlNotifyMemberWhenWithdrawed.ClearSelection();
                    ddlNotifyMemberWhenWithdrawed.SelectedValue = GetConfigValue(dtbConfigData, "NOTIFY_MEMBER_WHEN_WITHDRAWED");
                }
                catch
                {
                }

                try
                {
                    ddlNotifyMemberWhenConsumed.ClearSelection();
                    ddlNotifyMemberWhenConsumed.SelectedValue = GetConfigValue(dtbConfigData, "NOTIFY_MEMBER_WHEN_CONSUMED");
                }
                catch
                {
                }

                // These text-box lookups are not wrapped, so a missing key here ends the page load
                // with an exception.
                txtConsumeChargeCxTimeLimit.Text = GetConfigValue(dtbConfigData, "CONSUMECHARGE_CX_TIMELIMIT");
                txtWalletChargeCxTimeLimit.Text = GetConfigValue(dtbConfigData, "WALLETCHARGE_CX_TIMELIMIT");

                txtOrderRemindFirstTimespan.Text = GetConfigValue(dtbConfigData, "ORDERREMIND_FIRST_TIMESPAN");
                txtOrderRemindMinTimespan.Text = GetConfigValue(dtbConfigData, "ORDERREMIND_MIN_TIMESPAN");

                #endregion
            }
        }

        private string GetConfigValue(DataTable dtbConfigData, string key)
        {
            // Filters the table for rows whose ConfigKey equals key and returns the ConfigValue of
            // the first match as text. The key must exist, because indexing [0] on an empty result
            // throws.
            return dtbConfigData.Select("ConfigKey='" + key + "'")[0]["ConfigValue"].ToString();
        }

        private bool Save(out string flag, out string errorInfo)
        {
            // "0" is only the starting value; every path that returns true replaces it with "1" or
            // "2".
            flag = "0";
            errorInfo = string.Empty;

            #region 取值及校验

            string COMPANY_NAME = "";
            string COMPANY_PHONE = "";
            string COMPANY_ADDRESS = "";

            string POINT_XS_CONSUME_DONATE = "";
            string POINT_XS_EQUAL_MONEY = "";

            string CONSUMECHARGE_CX_TIMELIMIT = "";
            string WALLETCHARGE_CX_TIMELIMIT = "";

            string CHARGEITEM_APPLY_STOCKMANAGE = "";
            string GIFT_APPLY_STOCKMANAGE = "";

            string PRINT_WALLET_CHARGE_BILL = "";
            string PRINT_CONSUME_CHARGE_BILL = "";

            string NOTIFY_MEMBER_WHEN_CHARGED = "";
            string NOTIFY_MEMBER_WHEN_WITHDRAWED = "";
            string NOTIFY_MEMBER_WHEN_CONSUMED = "";
            string ORDERREMIND_FIRST_TIMESPAN = "";
            string ORDERREMIND_MIN_TIMESPAN = "";
            try
            {
                // The company fields are saved exactly as posted, with no checks or defaults.
                COMPANY_NAME = Request.Form["txtCompanyName"];
                COMPANY_PHONE = Request.Form["txtCompanyPhone"];
                COMPANY_ADDRESS = Request.Form["txtCompanyAddress"];
                POINT_XS_CONSUME_DONATE = Request.Form["txtPointXSConsumeDonate"];
                POINT_XS_EQUAL_MONEY = Request.Form["txtPointXSEqualMoney"];

                CONSUMECHARGE_CX_TIMELIMIT = Request.Form["txtConsumeChargeCxTimeLimit"];
                WALLETCHARGE_CX_TIMELIMIT = Request.Form["txtWalletChargeCxTimeLimit"];

                ORDERREMIND_FIRST_TIMESPAN = Request.Form["txtOrderRemindFirstTimespan"];
                ORDERREMIND_MIN_TIMESPAN = Request.Form["txtOrderRemindMinTimespan"];

                CHARGEITEM_APPLY_STOCKMANAGE = Request.Form["ddlChargeItem_Apply_StockManage"];
                GIFT_APPLY_STOCKMANAGE = Request.Form["ddlGift_Apply_StockManage"];

                PRINT_WALLET_CHARGE_BILL = Request.Form["ddlPrintWalletChargeBill"];
                PRINT_CONSUME_CHARGE_BILL = Request.Form["ddlPrintConsumeChargeBill"];

                NOTIFY_MEMBER_WHEN_CHARGED = Request.Form["ddlNotifyMemberWhenCharged"];
                NOTIFY_MEMBER_WHEN_WITHDRAWED = Request.Form["ddlNotifyMemberWhenWithdrawed"];
                NOTIFY_MEMBER_WHEN_CONSUMED = Request.Form["ddlNotifyMemberWhenConsumed"];

                // A negative number is rejected with a message and stops the save. Text that does
                // not parse is silently replaced by a default. Because int.Parse rejects decimals,
                // "1.5" becomes "1", while "-2" stops the save.
                try
                {
                    int checkInt = int.Parse(POINT_XS_CONSUME_DONATE);
                    if (checkInt < 0)
                    {
                        errorInfo = "“积分兑换系系数1”必须大于或等于0.";
                        return false;
                    }
                }
                catch (System.Exception)
                {
                    // Default used when the posted value is missing or is not an integer.
                    POINT_XS_CONSUME_DONATE = "1";
                }

                try
                {
                    int checkInt = int.Parse(POINT_XS_EQUAL_MONEY);
                    if (checkInt < 0)
                    {
                        errorInfo = "“积分兑换系系数2”必须大于或等于0.";
                        return false;
                    }
                }
                catch (System.Exception)
                {
                    // For example, "abc" posted here is saved as "10".
                    POINT_XS_EQUAL_MONEY = "10";
                }

                // float.Parse accepts fractions, so a limit of "1.5" is kept as posted. A missing
                // or non-numeric value becomes "24".
                try
                {
                    float checkInt = float.Parse(CONSUMECHARGE_CX_TIMELIMIT);
                    if (checkInt < 0)
                    {
                        errorInfo = "“收银撤销时限”必须大于或等于0.";
                        return false;
                    }
                }
                catch (System.Exception)
                {
                    CONSUMECHARGE_CX_TIMELIMIT = "24";
                }

                try
                {
                    // Same rule as the cashier limit: negative values are rejected, and unparsable
                    // values become "24".
                    float checkInt = float.Parse(WALLETCHARGE_CX_TIMELIMIT);
                    if (checkInt < 0)
                    {
                        errorInfo = "“充值撤销时限”必须大于或等于0.";
                        return false;
                    }
                }
                catch (System.Exception)
                {
                    WALLETCHARGE_CX_TIMELIMIT = "24";
                }

                try
                {
                    // The reminder intervals follow the same rule; both fall back to "5" when they
                    // do not parse.
                    float checkInt = float.Parse(ORDERREMIND_FIRST_TIMESPAN);
                    if (checkInt < 0)
                    {
                        errorInfo = "“初次催单时限”必须大于或等于0.";
                        return false;
                    }
                }
                catch (System.Exception)
                {
                    ORDERREMIND_FIRST_TIMESPAN = "5";
                }


                try
                {
                    float checkInt = float.Parse(ORDERREMIND_MIN_TIMESPAN);
                    if (checkInt < 0)
                    {
                        errorInfo = "“后续催单时限”必须大于或等于0.";
                        return false;
                    }
                }
                catch (System.Exception)
                {
                    ORDERREMIND_MIN_TIMESPAN = "5";
                }

                // A drop-down that posts nothing, or an empty value, is saved as "1". Any other
                // posted value is kept without checking it against the list items.
                if (string.IsNullOrEmpty(CHARGEITEM_APPLY_STOCKMANAGE))
                    CHARGEITEM_APPLY_STOCKMANAGE = "1";

                if (string.IsNullOrEmpty(GIFT_APPLY_STOCKMANAGE))
                    GIFT_APPLY_STOCKMANAGE = "1";

                if (string.IsNullOrEmpty(PRINT_WALLET_CHARGE_BILL))
                    PRINT_WALLET_CHARGE_BILL = "1";

                if (string.IsNullOrEmpty(PRINT_CONSUME_CHARGE_BILL))
                    PRINT_CONSUME_CHARGE_BILL = "1";

                if (string.IsNullOrEmpty(NOTIFY_MEMBER_WHEN_CHARGED))
                    NOTIFY_MEMBER_WHEN_CHARGED = "1";

                if (string.IsNullOrEmpty(NOTIFY_MEMBER_WHEN_WITHDRAWED))
                    NOTIFY_MEMBER_WHEN_WITHDRAWED = "1";

                if (string.IsNullOrEmpty(NOTIFY_MEMBER_WHEN_CONSUMED))
                    NOTIFY_MEMBER_WHEN_CONSUMED = "1";
            }
            catch (System.Exception ex)
            {
                // Any exception while reading or checking the form aborts the save before anything
                // is written.
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            #endregion

            #region 保存各项设置

            try
            {

                // Collects one message for each key that fails to save. Writing continues after a
                // failure, and keys already written stay written; nothing is rolled back.
                List<string> errorList = new List<string>();


                // 单位名称
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("COMPANY_NAME", COMPANY_NAME))
                {
                    errorList.Add("保存“单位名称”失败！");
                }

                // 订台电话
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("COMPANY_PHONE", COMPANY_PHONE))
                {
                    errorList.Add("保存“订台电话”失败！");
                }

                // 单位地址
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("COMPANY_ADDRESS", COMPANY_ADDRESS))
                {
                    errorList.Add("保存“单位地址”失败！");
                }

                // 积分兑换比例
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("POINT_XS_CONSUME_DONATE", POINT_XS_CONSUME_DONATE))
                {
                    errorList.Add("保存“每消费1元赠送积分”失败！");
                }
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("POINT_XS_EQUAL_MONEY", POINT_XS_EQUAL_MONEY))
                {
                    errorList.Add("保存“每多少个积分可抵1元消费用”失败！");
                }

                // 撤销时限
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("CONSUMECHARGE_CX_TIMELIMIT", CONSUMECHARGE_CX_TIMELIMIT))
                {
                    errorList.Add("保存“收银撤销时限”失败！");
                }

                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("WALLETCHARGE_CX_TIMELIMIT", WALLETCHARGE_CX_TIMELIMIT))
                {
                    errorList.Add("保存“充值撤销时限”失败！");
                }

                // 是否启用库存管理
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("CHARGEITEM_APPLY_STOCKMANAGE", CHARGEITEM_APPLY_STOCKMANAGE))
                {
                    errorList.Add("保存“是否启用商品库存管理”失败！");
                }

                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("GIFT_APPLY_STOCKMANAGE", GIFT_APPLY_STOCKMANAGE))
                {
                    errorList.Add("保存“是否启用礼品库存管理”失败！");
                }

                // 充值后是否打印小票
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("PRINT_WALLET_CHARGE_BILL", PRINT_WALLET_CHARGE_BILL))
                {
                    errorList.Add("保存“充值后是否默认打印小票”失败！");
                }
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("PRINT_CONSUME_CHARGE_BILL", PRINT_CONSUME_CHARGE_BILL))
                {
                    errorList.Add("保存“消费后是否默认打印小票”失败！");
                }

                // 充值后是否通知会员
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("NOTIFY_MEMBER_WHEN_CHARGED", NOTIFY_MEMBER_WHEN_CHARGED))
                {
                    errorList.Add("保存“充值后是否默认通知会员”失败！");
                }
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("NOTIFY_MEMBER_WHEN_WITHDRAWED", NOTIFY_MEMBER_WHEN_WITHDRAWED))
                {
                    errorList.Add("保存“提现后是否默认通知会员”失败！");
                }
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("NOTIFY_MEMBER_WHEN_CONSUMED", NOTIFY_MEMBER_WHEN_CONSUMED))
                {
                    errorList.Add("保存“消费后是否默认通知会员”失败！");
                }

                // 催单时限
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("ORDERREMIND_FIRST_TIMESPAN", ORDERREMIND_FIRST_TIMESPAN))
                {
                    errorList.Add("保存“初次催单时限”失败！");
                }
                if (!Core.Config.SystemConfig.BizConfig.UpdateConfigItemToDB("ORDERREMIND_MIN_TIMESPAN", ORDERREMIND_MIN_TIMESPAN))
                {
                    errorList.Add("保存“后续催单时限”失败！");
                }

                // If all sixteen keys saved, flag becomes "1". Any failure sets flag "2", and
                // errorInfo lists each failed item followed by <br/>.
                if (errorList.Count == 0)
                {
                    flag = "1"; // success
                }
                else if (errorList.Count > 0)
                {
                    flag = "2";

                    foreach (string item in errorList)
                    {
                        errorInfo += item + "<br/>";
                    }
                }

                // The cache entry is removed even after a partial failure, so the copy cached
                // under this key no longer serves the values from before the save.
                if (Cache["SYSTEM_BIZCONFIG"] != null)
                {
                    Cache.Remove("SYSTEM_BIZCONFIG");
                }

                // True here means the save ran to the end, not that every key was written; flag
                // carries that distinction.
                return true;

                #endregion
            }
            catch (System.Exception ex)
            {
                // An exception while writing stops at that key. Keys written before it keep their
                // new values, and the cache entry is not removed.
                errorInfo = "执行保存时发生异常：" + ex.Message;
                return false;
            }
        }
    }
}
