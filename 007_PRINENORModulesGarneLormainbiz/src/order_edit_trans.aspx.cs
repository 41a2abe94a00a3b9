/*
 * Opens an existing order on a first GET. The orderno query value is required, the order is loaded
 * through the Order business object, and its order and table numbers go into hidden fields for the
 * client page. A missing number, or an order that cannot be found, ends the request with a
 * message.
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
    public partial class order_edit_trans : BasePage_EditList_NoFresh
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
            if (!Page.IsPostBack)
            {
                string orderNo = Request.QueryString["orderno"];
                if (string.IsNullOrEmpty(orderNo))
                {
                    Response.Write("参数[orderno]的值无效！");
                    Response.End();
                }

                // A null result and an entity without Order_No both count as not found;
                // Response.End stops the request before the hidden fields are touched.
                this.orderInfo = order.GetEntity(orderNo, true);
                if (this.orderInfo == null || string.IsNullOrEmpty(this.orderInfo.Order_No))
                {
                    Response.Write("该记录不存在或已删除！");
                    Response.End();
                }

                hfKey.Value = this.orderInfo.Order_No;
                hfTableNo.Value = this.orderInfo.Table_No;
            }
        }
    }
}
