// Stand-in for the maker's Control helper (PRINENOR.Utils / VA.Utils), not System.Web.UI.Control:
// renders a bound server control (the list pages' Repeater) to HTML text, which the pages hand
// back as the result of a client callback.
using System.IO;
using System.Web.UI;

namespace PRINENOR.Utils
{
    public class Control
    {
        public string RenderControl(System.Web.UI.Control control)
        {
            using (StringWriter sw = new StringWriter())
            using (HtmlTextWriter writer = new HtmlTextWriter(sw))
            {
                control.RenderControl(writer);
                writer.Flush();
                return sw.ToString();
            }
        }
    }
}
