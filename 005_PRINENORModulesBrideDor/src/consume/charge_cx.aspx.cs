/*
 * Shows the items of one charge bill, looked up by its business number, and answers script
 * requests that check whether a bill can be reversed and that perform the reversal. A non-empty
 * "act" query value sends the request down the script path, which writes a direct response and
 * returns before any display code runs. Otherwise, on first load, the bill named by the "bizno"
 * query value is loaded, its items are bound to the repeater, and its number and ID go into hidden
 * fields. The reversal reads the charge ID and reason from posted form fields, so it depends on
 * the client posting back the hidden ID filled on that earlier load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using VA.FX.Core;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business.Consume;
using ConsumeCharge = PRINENOR.Modules.BrideDor.Core.Business.Consume.ConsumeCharge;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;
using VA.FX.Core.Config;

namespace PRINENOR.Modules.BrideDor.consume
{
    /// <summary>
    /// 收银明细--录单数据增加撤单功能
    /// </summary>
    public partial class charge_cx : BasePage_Edit
    {
        #region 声明相关对象

        /// <summary>
        /// Used both by the number check in the script path and by the initial display.
        /// </summary>
        private ChargeMaster chargeObj = new ChargeMaster();
        protected ChargeMasterInfo chargeInfo;

        #endregion 声明相关对象

        #region 页面Page_Load事件的处理

        /// <summary>
        /// Filled only on a first, non-postback load; postbacks leave it unset.
        /// </summary>
        private string bizNo;//收银单号
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 处理JQuery的请求（撤单，检查收银单号）

            //处理JQuery的请求（撤单，检查收银单号）
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                // Lowercasing makes matching case-insensitive, e.g. "CheckBizNo" selects the
                // "checkbizno" case.
                act = act.ToLower();
                bool isOk = false;
                string strMessage = null;
                string strBizNo = Request.QueryString["bizno"];
                switch (act)
                {
                    // Both values run the same reversal.
                    case "add":
                    case "cxbill":
                        {
                            //撤单
                            isOk = CxBill(out strMessage);
                        }
                        break;
                    case "checkbizno":
                        ChargeMasterInfo chargeMaster = null;
                        try
                        {
                            chargeMaster = this.chargeObj.GetEntityByBizNo(strBizNo, false);
                        }
                        catch(Exception)
                        {
                            // A lookup exception is answered with the text "error", which the
                            // client can tell apart from the empty reply meaning not found or not
                            // reversible.
                            Response.Write("error");
                            Response.End();
                            return;
                        }
                        // An empty reply means no bill with this number exists.
                        if (chargeMaster == null || string.IsNullOrEmpty(chargeMaster.BizNo))
                        {
                            Response.Write("");
                            Response.End();
                        }
                        else
                        {
                            //如果是单据本身就是撤单，或者已经被冲红的单据，也不能再撤单
                            if (chargeMaster.Bill_Type == BillType.CXBill.ToString("d") ||
                                chargeMaster.Bill_Status == BillStatus.Canceled.ToString("d"))
                            {
                                Response.Write("");
                                Response.End();
                            }
                            // Reached only for a bill that is neither a reversal itself nor
                            // canceled, because Response.End above ends the request; the bill
                            // number echoed back confirms it can be reversed.
                            Response.Write(chargeMaster.BizNo);
                            Response.End();
                        }
                        break;
                }
                // Only the reversal cases reach here with a result; the outcome goes to the client
                // through the base page's ResponseOk or ResponseError, carrying the message set by
                // CxBill.
                if (isOk == true)
                {
                    base.ResponseOk();
                    return;
                }
                else
                {
                    if (string.IsNullOrEmpty(act))
                    {
                        strMessage = "未知的参数值：act=" + act;
                    }
                    base.ResponseError(strMessage);
                    return;
                }
            }
            #endregion

            //页面刚初始化时的情况
            if (!this.Page.IsPostBack)
            {
                #region 处理顾客信息

                this.chargeInfo = new ChargeMasterInfo();
                // The no-data table is shown by default and hidden only after a bill's items are
                // bound.
                this.srcTable_NoData.Visible = true;

                this.bizNo = Request.QueryString["bizno"];
                if (!string.IsNullOrEmpty(bizNo))
                {
                    this.chargeInfo = this.chargeObj.GetEntityByBizNo(bizNo, true);
                    // An unknown number ends the request with a text message before any binding is
                    // attempted.
                    if (this.chargeInfo == null || string.IsNullOrEmpty(this.chargeInfo.BizNo))
                    {
                        Response.Write("该记录不存在或已删除！");
                        Response.End();
                    }

                    #region 绑定数据详情
                    this.rpChargeItems.DataSource = this.chargeInfo.ChargeItems;
                    this.rpChargeItems.DataBind();

                    this.srcTable_NoData.Visible = false;
                    #endregion

                    #region 绑定隐藏控件

                    // These values go to the client; CxBill later reads hfChargeID back from the
                    // posted form.
                    this.hfKey.Value = chargeInfo.BizNo;
                    this.hfChargeID.Value = chargeInfo.Charge_ID.ToString();

                    #endregion
                }

                #endregion
            }
        }

        #endregion 页面Page_Load事件的处理
        /// <summary>
        /// 撤单处理
        /// </summary>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        private bool CxBill(out string errorInfo)
        {
            errorInfo = string.Empty;
            // Both values come from the posted form, not the query string.
            string chargeID = Request.Form["hfChargeID"];
            string strContent = Request.Form["hfReasonContent"];
            try
            {
                string bizNoCx ;
                string errorInfoCx ;

                //撤单
                ConsumeCharge allocateObj = new ConsumeCharge();
                // int.Parse throws on a missing or non-numeric ID; the catch below turns that into
                // a false result with a message.
                bool bSuccess = allocateObj.CXBill(int.Parse(chargeID),
                    base.EmployeeID, base.EmployeeName,
                    base.ShopCode, strContent,
                    base.SystemConfig, out bizNoCx, out errorInfoCx);
                if (bSuccess)
                {
                    return true;
                }
                else
                {
                    // The failure text from the business call is handed back for ResponseError.
                    errorInfo = errorInfoCx;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Every exception becomes a false result, with its message prefixed, so the caller
                // always sends an error reply instead of failing the request.
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }
    }
}
