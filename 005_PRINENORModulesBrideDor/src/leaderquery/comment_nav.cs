/*
 * Page code-behind that declares only its form and has an empty Page_Load, so it adds no
 * server-side behavior.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public class comment_nav : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
