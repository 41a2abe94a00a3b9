/*
 * Serves the management page for one order and its cxbill command. A request with act=cxbill calls
 * CxBill, which reads the order number back from the hfKey form field and passes it, with the
 * current employee and shop, to Order.CXBill. Success writes "ok|" and ends the request; failure
 * goes to ResponseError. A first GET without act needs an orderno query value for an existing
 * order, and stores that order's number in hfKey for the later post.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using VA.Utils;

using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class order_manage_nav : BasePage_EditList_NoFresh
    {
        #region 字段和属性
        protected OrderInfo orderInfo;
        private PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order order = new PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order();
        #endregion

        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Command requests are answered and return before the page setup below.
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();
                bool success = false;
                string bizNo = null;
                string errorInfo = null;
                switch (act)
                {
                    case "cxbill":
                        {
                            success = CxBill(out errorInfo);
                            if (success)
                            {
                                Response.Write("ok|" + bizNo);
                                // Response.End stops the request, so ResponseError below only runs
                                // on a failure or an unknown act.
                                Response.End();
                            }
                            break;
                        }
                    default:
                        {
                            if (!string.IsNullOrEmpty(act))
                            {
                                errorInfo = "未知的参数值：act=" + act;
                            }
                            break;
                        }
                }
                ResponseError(errorInfo);
                return;
            }

            if (!Page.IsPostBack)
            {
                string orderNo = Request.QueryString["orderno"];
                if (string.IsNullOrEmpty(orderNo))
                {
                    Response.Write("参数[orderno]的值无效！");
                    Response.End();
                }

                this.orderInfo = order.GetEntity(orderNo, true);
                // A null result or an entity without Order_No shows a not-found message with a
                // link back to workplat.aspx and ends the request.
                if (this.orderInfo == null || string.IsNullOrEmpty(this.orderInfo.Order_No))
                {
                    Response.Write("<p style='text-align:center;'><br /><br /><br />该订单不存在或已经被撤销！<br /><br /><a href='workplat.aspx'>[ 返回点餐台 ]</a><p>");
                    Response.End();
                }

                hfKey.Value = this.orderInfo.Order_No;

            }
        }
        /// <summary>
        /// Returns true only when CXBill reports success; its message or an exception's text
        /// becomes errorInfo.
        /// </summary>
        private bool CxBill(out string errorInfo)
        {
            errorInfo = string.Empty;
            string orderNo = Request.Form["hfKey"];
            try
            {
                string strMsg = null;
                // Passes the employee as the acting person with the Employee OrderManType, the
                // current shop, an empty string argument and SystemConfig.
                bool result = order.CXBill(orderNo, EmployeeID, EmployeeName, ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderManType.Employee).ToString("d"), ShopCode, "", SystemConfig, out strMsg);
                if (result)
                {
                    return true;
                }
                else
                {
                    errorInfo = strMsg;
                    return false;
                }
            }
            catch (Exception e)
            {
                errorInfo = "执行时发生异常：" + e.Message;
                return false;
            }
        }
    }
}
