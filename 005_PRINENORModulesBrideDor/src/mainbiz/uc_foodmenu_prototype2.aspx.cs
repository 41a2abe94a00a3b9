/*
 * Hosts the uc_foodmenu control in an edit page. Its own Page_Load does nothing, leaving all menu
 * loading and binding to the control.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public class uc_foodmenu_prototype2 : PRINENOR.Modules.BrideDor.WebBase.BasePage_Edit
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected uc_foodmenu uc_foodmenu1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
