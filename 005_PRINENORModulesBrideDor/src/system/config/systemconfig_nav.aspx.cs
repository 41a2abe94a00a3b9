/*
 * Configuration navigation page whose code-behind only declares the form field and has an empty
 * Page_Load, so it adds no server-side processing of its own.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PRINENOR.FX.Core;
using PRINENOR.Controls;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.system.config
{
    public partial class systemconfig_nav : BasePage
    {
        #region Designer generated code

        protected HtmlForm Form1;

        #endregion

        //判断当前页面是否接收Post请求
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
