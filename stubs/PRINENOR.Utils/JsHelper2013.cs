// Stand-in for the maker's JsHelper2013 (PRINENOR.Utils / VA.Utils): shows a message box in the
// browser once the page has loaded.
using System;
using System.Web;
using System.Web.UI;

namespace PRINENOR.Utils
{
    public abstract class JsHelper2013
    {
        public static void Alert(ClientScriptManager clientScript, Page page, string message)
        {
            // Each call gets its own key, so several messages on one page all show.
            clientScript.RegisterStartupScript(page.GetType(), "alert_" + Guid.NewGuid().ToString("N"),
                "alert('" + HttpUtility.JavaScriptStringEncode(message ?? string.Empty) + "');", true);
        }
    }
}
