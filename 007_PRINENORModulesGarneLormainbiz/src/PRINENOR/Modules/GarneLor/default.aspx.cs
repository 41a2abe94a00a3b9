/*
 * Code-behind for the GarneLor default page, derived from BasePage, with an empty load handler.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.GarneLor
{
    public partial class default_ : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }

}
