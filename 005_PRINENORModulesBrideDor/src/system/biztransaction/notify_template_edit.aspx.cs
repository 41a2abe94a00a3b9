/*
 * Edits fifteen SMS notification templates on one page. A first load fetches all templates once
 * and fills each text box by its template key. With act=save, Save first checks the software
 * level, then reads the fifteen posted fields and updates each template on its own, collecting a
 * title for every update that returns false. Save reports through flag: "1" when all were saved,
 * "2" when some failed (with their titles in errorInfo), or "0" as the starting value. Page_Load
 * then turns that flag into ResponseOk or ResponseError.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PRINENOR.Utils;
using PRINENOR.FX.Core;
using PRINENOR.Controls;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Notification;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;


namespace PRINENOR.Modules.BrideDor.system.biztransaction
{
    public partial class system_biztransaction_notify_template_edit : BasePage_Edit
    {
        #region Designer generated code

        protected HtmlForm Form1;

        /// <summary>
        /// Each text box ID is "txt_" followed by a template key; Save reads posted values by these
        /// IDs, and the first load fills them by the matching key.
        /// </summary>
        protected PRINENOR.Controls.TextBox txt_MEMBER_CHANGECARD_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_MEMBER_CHANGELEVEL_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_MEMBER_FREEZE_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_MEMBER_UNFREEZE_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_WALLETCHARGE_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_WALLETWITHDRAW_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_CONSUMECHARGE_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_CONSUME_POINT_CHARGE_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_DONATE_CHARGEITEM_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_DONATE_GIFT_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_DONATE_POINT_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_DONATE_VOUCHER_NOTIFICATION_MSG;
        protected PRINENOR.Controls.TextBox txt_GIFTEXCHANGE_NOTIFICATION_MSG;

        #endregion

        //判断当前页面是否接收Post请求
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["act"]))
            {
                string action = Request.QueryString["act"];
                action = action.ToLower();

                bool isSaveSuccess = false;
                // Filled by Save with "0", "1" or "2" to tell a full save from a partial one.
                string flag = null;
                string errorInfo = null;
                switch (action)
                {
                    case "save":
                        {
                            isSaveSuccess = Save(out flag, out errorInfo);
                            break;
                        }
                }
                // True only when the level check passed and no exception was thrown; flag then
                // tells full from partial success.
                if (isSaveSuccess)
                {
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
                        // errorInfo lists the failed template titles, each followed by <br/>.
                        ResponseError("部分模板保存失败：<br/>" + errorInfo);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(action))
                    {
                        errorInfo = "未知的参数值：act=" + action;
                    }
                    // When Save returns false, errorInfo holds the level-limit message or the
                    // exception text.
                    ResponseError(errorInfo);
                }
            }
            else
            {
                if (!Page.IsPostBack)
                {
                    // A single query returns every template, and each box is then looked up in
                    // memory from this table.
                    DataTable dt_SMS_Template = SMSTemplate.GetAllTemplateDataList();

                    txt_MEMBER_CHANGECARD_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "MEMBER_CHANGECARD_NOTIFICATION_MSG");
                    txt_MEMBER_CHANGELEVEL_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "MEMBER_CHANGELEVEL_NOTIFICATION_MSG");
                    txt_MEMBER_FREEZE_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "MEMBER_FREEZE_NOTIFICATION_MSG");
                    txt_MEMBER_UNFREEZE_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "MEMBER_UNFREEZE_NOTIFICATION_MSG");
                    txt_WALLETCHARGE_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "WALLETCHARGE_NOTIFICATION_MSG");
                    txt_WALLETWITHDRAW_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "WALLETWITHDRAW_NOTIFICATION_MSG");
                    txt_CONSUMECHARGE_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "CONSUMECHARGE_NOTIFICATION_MSG");
                    txt_CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG");
                    txt_CONSUME_POINT_CHARGE_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "CONSUME_POINT_CHARGE_NOTIFICATION_MSG");
                    txt_CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG");
                    txt_DONATE_CHARGEITEM_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "DONATE_CHARGEITEM_NOTIFICATION_MSG");
                    txt_DONATE_GIFT_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "DONATE_GIFT_NOTIFICATION_MSG");
                    txt_DONATE_POINT_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "DONATE_POINT_NOTIFICATION_MSG");
                    txt_DONATE_VOUCHER_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "DONATE_VOUCHER_NOTIFICATION_MSG");
                    txt_GIFTEXCHANGE_NOTIFICATION_MSG.Text = GetTemplateContent(dt_SMS_Template, "GIFTEXCHANGE_NOTIFICATION_MSG");
                }
            }
        }

        /// <summary>
        /// Filters rows on Template_Key and returns Template_value of the first match; if no row
        /// matches, drList[0] throws IndexOutOfRangeException and the page load fails.
        /// </summary>
        private string GetTemplateContent(DataTable dtbData, string key)
        {
            // The key is placed inside quotes in the filter; the keys passed here are fixed
            // constants with no quote characters.
            DataRow[] drList = dtbData.Select("Template_Key='" + key + "'");
            return drList[0]["Template_value"].ToString();
        }

        private bool Save(out string flag, out string errorInfo)
        {
            // Starting values; flag "0" with empty errorInfo stays only if Save returns before the
            // updates finish.
            flag = "0";
            errorInfo = string.Empty;
            // Software levels "1", "2" and "3" may not save templates; the message comes from
            // GetSoftFunctionLimitNoteMsg with the level's name.
            if (SoftInfo.SoftLevel == "1" || SoftInfo.SoftLevel == "2" || SoftInfo.SoftLevel == "3")
            {
                errorInfo = GetSoftFunctionLimitNoteMsg(SoftInfo.SoftLevelName);
                return false;
            }

            string txtMEMBER_CHANGECARD_NOTIFICATION_MSG = "";
            string txtMEMBER_CHANGELEVEL_NOTIFICATION_MSG = "";
            string txtMEMBER_FREEZE_NOTIFICATION_MSG = "";
            string txtMEMBER_UNFREEZE_NOTIFICATION_MSG = "";
            string txtWALLETCHARGE_NOTIFICATION_MSG = "";
            string txtWALLETWITHDRAW_NOTIFICATION_MSG = "";
            string txtCONSUMECHARGE_NOTIFICATION_MSG = "";
            string txtCONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG = "";
            string txtCONSUME_POINT_CHARGE_NOTIFICATION_MSG = "";
            string txtCONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG = "";
            string txtDONATE_CHARGEITEM_NOTIFICATION_MSG = "";
            string txtDONATE_GIFT_NOTIFICATION_MSG = "";
            string txtDONATE_POINT_NOTIFICATION_MSG = "";
            string txtDONATE_VOUCHER_NOTIFICATION_MSG = "";
            string txtGIFTEXCHANGE_NOTIFICATION_MSG = "";

            try
            {
                // Request.Form yields null for any field missing from the post, and that null is
                // passed on to UpdateTemplate.
                txtMEMBER_CHANGECARD_NOTIFICATION_MSG = Request.Form["txt_MEMBER_CHANGECARD_NOTIFICATION_MSG"];
                txtMEMBER_CHANGELEVEL_NOTIFICATION_MSG = Request.Form["txt_MEMBER_CHANGELEVEL_NOTIFICATION_MSG"];
                txtMEMBER_FREEZE_NOTIFICATION_MSG = Request.Form["txt_MEMBER_FREEZE_NOTIFICATION_MSG"];
                txtMEMBER_UNFREEZE_NOTIFICATION_MSG = Request.Form["txt_MEMBER_UNFREEZE_NOTIFICATION_MSG"];
                txtWALLETCHARGE_NOTIFICATION_MSG = Request.Form["txt_WALLETCHARGE_NOTIFICATION_MSG"];
                txtWALLETWITHDRAW_NOTIFICATION_MSG = Request.Form["txt_WALLETWITHDRAW_NOTIFICATION_MSG"];
                txtCONSUMECHARGE_NOTIFICATION_MSG = Request.Form["txt_CONSUMECHARGE_NOTIFICATION_MSG"];
                txtCONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG = Request.Form["txt_CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG"];
                txtCONSUME_POINT_CHARGE_NOTIFICATION_MSG = Request.Form["txt_CONSUME_POINT_CHARGE_NOTIFICATION_MSG"];
                txtCONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG = Request.Form["txt_CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG"];
                txtDONATE_CHARGEITEM_NOTIFICATION_MSG = Request.Form["txt_DONATE_CHARGEITEM_NOTIFICATION_MSG"];
                txtDONATE_GIFT_NOTIFICATION_MSG = Request.Form["txt_DONATE_GIFT_NOTIFICATION_MSG"];
                txtDONATE_POINT_NOTIFICATION_MSG = Request.Form["txt_DONATE_POINT_NOTIFICATION_MSG"];
                txtDONATE_VOUCHER_NOTIFICATION_MSG = Request.Form["txt_DONATE_VOUCHER_NOTIFICATION_MSG"];
                txtGIFTEXCHANGE_NOTIFICATION_MSG = Request.Form["txt_GIFTEXCHANGE_NOTIFICATION_MSG"];
            }
            catch (Exception exc)
            {
                errorInfo = "数据赋值及校验失败：" + exc.Message;
                return false;
            }

            try
            {
                // Updates run one by one, and a false result does not stop the later ones; for
                // example two failures still save the other thirteen and give flag "2".
                List<string> lstSaveFailTitle = new List<string>();
                // An exception from any UpdateTemplate call skips the remaining updates and goes
                // to the catch; this method does not undo updates already made.
                if (!SMSTemplate.UpdateTemplate("MEMBER_CHANGECARD_NOTIFICATION_MSG", txtMEMBER_CHANGECARD_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“会员补卡通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("MEMBER_CHANGELEVEL_NOTIFICATION_MSG", txtMEMBER_CHANGELEVEL_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“会员级别变通通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("MEMBER_FREEZE_NOTIFICATION_MSG", txtMEMBER_FREEZE_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“会员卡挂失通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("MEMBER_UNFREEZE_NOTIFICATION_MSG", txtMEMBER_UNFREEZE_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“会员卡取消挂失通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("WALLETCHARGE_NOTIFICATION_MSG", txtWALLETCHARGE_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“会员充值通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("WALLETWITHDRAW_NOTIFICATION_MSG", txtWALLETWITHDRAW_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“会员提现通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("CONSUMECHARGE_NOTIFICATION_MSG", txtCONSUMECHARGE_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“普通消费通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG", txtCONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“计次卡划次消费通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("CONSUME_POINT_CHARGE_NOTIFICATION_MSG", txtCONSUME_POINT_CHARGE_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“普通划次消费通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG", txtCONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“快速消费/收银通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("DONATE_CHARGEITEM_NOTIFICATION_MSG", txtDONATE_CHARGEITEM_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“赠送商品/服务项目通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("DONATE_GIFT_NOTIFICATION_MSG", txtDONATE_GIFT_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“赠送礼品通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("DONATE_POINT_NOTIFICATION_MSG", txtDONATE_POINT_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“赠送积分通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("DONATE_VOUCHER_NOTIFICATION_MSG", txtDONATE_VOUCHER_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“赠送代金券通知短信”失败！");
                }
                if (!SMSTemplate.UpdateTemplate("GIFTEXCHANGE_NOTIFICATION_MSG", txtGIFTEXCHANGE_NOTIFICATION_MSG))
                {
                    lstSaveFailTitle.Add("保存“礼品兑换通知短信”失败！");
                }

                // flag "1" means every update returned true.
                if (lstSaveFailTitle.Count == 0)
                {
                    flag = "1";
                }
                else if (lstSaveFailTitle.Count > 0)
                {
                    flag = "2";
                    foreach (string title in lstSaveFailTitle)
                    {
                        // Two failures give errorInfo "title1<br/>title2<br/>", which Page_Load
                        // places after its own heading.
                        errorInfo += title + "<br/>";
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                // Exceptions here return false, so Page_Load reports this text and not the flag.
                errorInfo = "执行保存时发生异常：" + exc.Message;
                return false;
            }
        }
    }
}
