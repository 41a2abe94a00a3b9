/*
 * Declares only the page form, and Page_Load is empty, so this page runs no server-side logic of
 * its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public class comment_nav_metro_sample : WebBase.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        private void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
