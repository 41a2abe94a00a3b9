/*
 * An empty page class whose load handler does nothing; only its form and button controls are
 * declared.
 */
using System;

namespace PRINENOR.Modules.BrideDor.consume
{
    using System.Web.UI.WebControls;

    public class WebForm1 : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
