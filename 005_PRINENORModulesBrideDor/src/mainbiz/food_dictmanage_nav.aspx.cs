/*
 * Navigation page for the food dictionary. When SoftInfo.SoftType is "1", the load handler
 * redirects straight to food_editlist.aspx; otherwise the page's own markup is shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;
using Evvilio.CN.SysMembership.API;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.FX.Core.Config;


namespace PRINENOR.Modules.BrideDor.mainbiz
{
    /// <summary>
    /// food_dictmanage_nav[菜品字典管理导航页面]
    /// </summary>
    public partial class food_dictmanage_nav : BasePage
    {
        /// <summary>
        /// Passing true to Redirect ends the current response, so nothing after the redirect runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //软件类型为"1"时直接转到菜品字典列表
            if (SoftInfo.SoftType == "1")
                Response.Redirect("food_editlist.aspx", true);
        }

        
    }
}
