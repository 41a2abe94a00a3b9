/*
 * Declares only Form1 and an empty Page_Load, so the page adds no server-side logic of its own on
 * top of BasePage.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using VA.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;

namespace PRINENOR.Modules.BrideDor.tools
{
    public class tools_nav : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        private void Page_Load(object sender, EventArgs e)
        {

        }

    }
}
