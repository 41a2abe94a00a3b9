/*
 * Shows the items of one charge bill, looked up by the numeric "chargeid" query value, and answers
 * a script request that records whether an invoice has been issued for the bill. A non-empty "act"
 * query value is answered directly through the base page's ResponseOk or ResponseError and returns
 * before the display code. On first load, an invalid ID or an unknown bill ends the response with
 * a text message; otherwise the items are bound and the bill's number and ID are stored in hidden
 * fields. The invoice update reads the charge ID from the posted hidden field and the flag from
 * the query string.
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
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;
using VA.FX.Core.Config;

namespace PRINENOR.Modules.BrideDor.consume
{
    /// <summary>
    /// “消费收银”明细界面与增改界面Page是在同一页面内实现的
    /// </summary>
    public partial class charge_view : BasePage_Edit
    {
        #region 声明相关对象

        /// <summary>
        /// Loads the bill for display and performs the invoice flag update.
        /// </summary>
        private ChargeMaster chargeObj = new ChargeMaster();
        protected ChargeMasterInfo chargeInfo;

        #endregion 声明相关对象

        #region 页面Page_Load事件的处理

        private int chargeID;//编辑一张消费单据的ID
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 处理JQuery的请求（设置发票状态）

            //处理JQuery的请求（设置发票状态）
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();
                bool isOk = false;
                string strMessage = null;
                switch (act)
                {
                    // Matched against the lowercased act, so any casing of this name selects it.
                    case "setinvoicegivedflag":
                        {
                            //是否已经开具发票
                            isOk = SetInvoiceGivedFlag(out strMessage);
                        }
                        break;
                }
                // Any act other than this one leaves isOk false, so the request still ends through
                // ResponseError.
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
                this.srcTable_NoData.Visible = true;

                // A result of -1 is treated as invalid and ends the request below.
                this.chargeID = context.GetIntFromQueryString("chargeid");
                if (this.chargeID == -1)
                {
                    Response.Write("参数[chargeid]的值无效！");
                    Response.End();
                }

                // The ID is passed as read; a bill without a BizNo counts as not found.
                this.chargeInfo = this.chargeObj.GetEntity(this.chargeID, true);
                if (this.chargeInfo == null || string.IsNullOrEmpty(this.chargeInfo.BizNo))
                {
                    Response.Write("该记录不存在或已删除！");
                    Response.End();
                }
                this.rpChargeItems.DataSource = this.chargeInfo.ChargeItems;
                this.rpChargeItems.DataBind();

                this.srcTable_NoData.Visible = false;

                #endregion 处理顾客信息

                #region 绑定隐藏控件

                // hfChargeID is posted back later and read by SetInvoiceGivedFlag.
                this.hfKey.Value = chargeInfo.BizNo;
                this.hfChargeID.Value = chargeInfo.Charge_ID.ToString();

                #endregion
            }
        }

        /// <summary>
        /// 是否已经开具发票
        /// </summary>
        /// <param name="errorInfo">发生错误时，输出错误信息</param>
        /// <returns>成功返回true,否则返回false</returns>
        private bool SetInvoiceGivedFlag(out string errorInfo)
        {
            errorInfo = string.Empty;
            // This parse runs outside the try, so a missing or non-numeric posted ID throws out of
            // the method instead of producing an error message.
            int chargeIDIn = int.Parse(Request.Form["hfChargeID"]);
            // The flag text goes to UpdateInvoiceGivedFlag unchanged.
            string strInvoiceGivedFlag = Request.QueryString["invoicegivedflag"];
            try
            {
                string rtnDesc = null;
                bool bIsOk = this.chargeObj.UpdateInvoiceGivedFlag(
                    chargeIDIn, strInvoiceGivedFlag);

                if (bIsOk)
                {
                    return true;
                }
                else
                {
                    errorInfo = rtnDesc;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the update become a false result with a prefixed message, which
                // Page_Load sends through ResponseError.
                errorInfo = "执行处理时发生异常：" + ex.Message;
                return false;
            }
        }

        #endregion 页面Page_Load事件的处理
    }
}
