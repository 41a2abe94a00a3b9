/*
 * Shows the current order of the table held in the session cookie. On first load the cookie must
 * contain OrderNo; if it does not, the visitor is sent to the verify page. The table is then
 * looked up, and its current order is accepted only when that order's number matches the cookie's
 * OrderNo. The order and table numbers are then put into hidden fields. A missing or mismatched
 * order ends the response with a message and a link to start a new order.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PRINENOR.FX.Core;
using PRINENOR.FX.WebBase;

using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.WebBase;

using PRINENOR.Utils;

using Table = PRINENOR.Modules.BrideDor.Core.Business.Basic.Table;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class customer_order_edit_view : BasePage_EditList_NoFresh_Customer
    {
        /// <summary>
        /// Business object used to load the order entity.
        /// </summary>
        Order order = new Order();

        /// <summary>
        /// Filled only on first load, so it is null on postbacks.
        /// </summary>
        protected PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderInfo orderInfo;

        public string tableNo;

        /// <summary>
        /// 页面载入
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //页面首次加载
            if (!Page.IsPostBack)
            {
                //获取本地cookie中的餐台信息、订单编码信息
                HttpCookie tableAndOrderCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"];
                if (tableAndOrderCookie == null
                    || string.IsNullOrEmpty(tableAndOrderCookie["OrderNo"]))
                {
                    Response.Redirect("customer_order_view_verify.aspx", true);
                    return;
                }

                //字段[TableNo]
                this.tableNo = tableAndOrderCookie["TableNo"].ToString();

                TableInfo tableInfo = new Table().GetEntity(ShopCode, this.tableNo);

                if (tableInfo == null || string.IsNullOrEmpty(tableInfo.Table_No))
                {
                    JsHelper2013.Alert(ClientScript, this, this.tableNo + "号台不存在或已经删除！");
                    return;
                }

                // The order is taken from the table record, not from the cookie. If the table now
                // has a different order, the number check below fails and the message is shown.
                orderInfo = this.order.GetEntity(tableInfo.Order_No, true);
                if (orderInfo != null
                    && !string.IsNullOrEmpty(orderInfo.Order_No)
                    && orderInfo.Order_No == tableAndOrderCookie["OrderNo"])
                {
                    hfKey.Value = orderInfo.Order_No;
                    hfTableNo.Value = orderInfo.Table_No;
                }
                else
                {
                    Response.Write("<p style='text-align:center;'><br /><br /><br />该订单不存在或已经被撤销！<br /><br /><a href='customer_order_create.aspx'>[ 点此重新开单 ]</a><p>");
                    Response.End();
                }
            }
        }
    }
}
