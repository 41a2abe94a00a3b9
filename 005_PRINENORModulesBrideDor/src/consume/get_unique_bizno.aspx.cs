/*
 * Replies to every request with a newly generated GUID as plain text, then ends the response.
 */
using System;

namespace PRINENOR.Modules.BrideDor.consume
{
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    public class get_unique_bizno : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write(Guid.NewGuid());
            Response.End();
        }
    }
}
