/*
 * Page_Load does no work, so this page adds nothing beyond what BasePage and its markup provide.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.kc
{
    public partial class default_ : PRINENOR.Modules.BrideDor.WebBase.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
