// Stand-in for the maker's Net helper (PRINENOR.Utils): the address of the browser that sent the
// current request, stored with a customer's comment.
using System.Web;

namespace PRINENOR.Utils
{
    public abstract class Net
    {
        public static string GetClientIP()
        {
            HttpRequest request = HttpContext.Current.Request;
            // Behind a proxy (the web host runs behind nginx) the first forwarded address is the client.
            string forwarded = request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (!string.IsNullOrEmpty(forwarded))
            {
                string first = forwarded.Split(',')[0].Trim();
                if (first.Length > 0) { return first; }
            }
            return request.UserHostAddress ?? string.Empty;
        }
    }
}
