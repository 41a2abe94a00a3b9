using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 门店加菜申请页面类
    /// </summary>
    public partial class customer_order_view_emptytable : BasePage_EditList_NoFresh_Customer
    {
        #region 1 加载页面

        /// <summary>
        /// 加载页面时
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
