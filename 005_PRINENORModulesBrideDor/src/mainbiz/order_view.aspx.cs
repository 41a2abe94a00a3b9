/*
 * Shows one order chosen by the "orderno" query parameter. The "type" parameter picks where it is
 * loaded from: 1 for unsettled orders, 2 for settled orders and 3 for cancelled ones. On the first
 * request the order is loaded into orderInfo for the page markup and its number is stored in
 * hfKey. A missing parameter or a missing record ends the response with a message.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using VA.FX.Core;
using VA.FX.Core.Config;

using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public class order_view : BasePage_Edit
    {
        private Core.Business.MainBiz.Order order = new Core.Business.MainBiz.Order();

        /// <summary>
        /// Filled only on the first GET request and left null on postbacks.
        /// </summary>
        protected Core.Model.MainBiz.OrderInfo orderInfo;

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected HiddenField hfKey;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //验证Id为null时
                string str_user_id = Request.QueryString["orderno"];
                if (null == str_user_id || string.IsNullOrEmpty(str_user_id))
                {
                    Response.Write("参数[orderno]的值无效！");
                    Response.End();
                }

                // 查看类别
                string type = Request.QueryString["type"];
                // Any type other than 1, 2 or 3 leaves orderInfo null, which leads to the
                // not-found message below.
                if (type == "1")
                {//未结账订单
                    this.orderInfo = this.order.GetEntity(str_user_id,true);
                }
                else if (type == "2")
                {//已结账订单
                    // Settled orders come back wrapped, so the OrderInfo inside the result is
                    // taken.
                    this.orderInfo = this.order.GetEntity_CheckedOut(str_user_id,true).OrderInfo;
                }
                else if (type == "3")
                {//已撤销订单
                    this.orderInfo = this.order.GetEntity_Canceled(str_user_id,true);
                }

                if (null == this.orderInfo || String.IsNullOrEmpty(this.orderInfo.Order_No))
                {
                    Response.Write("该记录不存在或已删除！");
                    Response.End();
                }

                // The key comes from the loaded record, not from the raw query value.
                this.hfKey.Value = orderInfo.Order_No;
            }
        }
    }
}
