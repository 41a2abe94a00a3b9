/*
 * Navigation page whose Page_Load has an empty body. What it does at runtime therefore comes from
 * BasePage and the page's Form1 control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PRINENOR.Modules.BrideDor.WebBase;
using System.Data.SqlClient;
using VA.FX.Core;

namespace PRINENOR.Modules.BrideDor.kc
{
    /// <summary>
    /// 管理导航页
    /// </summary>
    public class wm_manage_nav : BasePage
    {
        protected HtmlForm Form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
