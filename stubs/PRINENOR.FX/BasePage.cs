// Stand-in for the maker's PRINENOR.FX.WebBase: the base class of every page (through the product's
// own PRINENOR.Modules.BrideDor.WebBase.BasePage) with the query-string helper `context` and the
// site's ApplicationPath, and BasePage_Admin, the base of the log-out pages.
using System.Globalization;
using System.Web;
using System.Web.UI;

namespace PRINENOR.FX.WebBase
{
    /// <summary>Typed reads of the current request's query string.</summary>
    public class PageContext
    {
        private readonly HttpRequest request;

        public PageContext(HttpRequest request)
        {
            this.request = request;
        }

        /// <summary>The value of the key, or "" when the key is absent.</summary>
        public string GetStringFromQueryString(string name)
        {
            return this.request.QueryString[name] ?? string.Empty;
        }

        /// <summary>The value of the key as a whole number, or -1 when it is absent or not a number.</summary>
        public int GetIntFromQueryString(string name)
        {
            int value;
            return int.TryParse(this.request.QueryString[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
                ? value : -1;
        }
    }

    public class BasePage : Page
    {
        private PageContext pageContext;

        protected PageContext context
        {
            get { return this.pageContext ?? (this.pageContext = new PageContext(this.Request)); }
        }

        /// <summary>The site's virtual root without a trailing slash ("" at the server root), so paths append as ApplicationPath + "/x".</summary>
        protected string ApplicationPath
        {
            get { return (this.Request.ApplicationPath ?? string.Empty).TrimEnd('/'); }
        }
    }

    public class BasePage_Admin : BasePage
    {
    }
}
