/*
 * Declares only the page's form control field; the class holds no logic of its own.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DropDownFilter.demo.datasrc
{
    public class GetCategories_zonghe
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
