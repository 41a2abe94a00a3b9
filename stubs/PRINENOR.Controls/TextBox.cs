// Stand-in for the maker's server controls TextBox and ValidationSummary (PRINENOR.Controls, older
// name VA.Controls), declared on the edit and list pages. They are the ASP.NET controls, so a TextBox
// renders an <input> named after its ID that posts its value back (pages read it as Text or from
// Request.Form), plus AddAttributes, with which pages hook the item drop-down to a box.
using System.Web.UI.WebControls;

namespace PRINENOR.Controls
{
    public class TextBox : System.Web.UI.WebControls.TextBox
    {
        /// <summary>Sets an HTML attribute of the rendered input, e.g. ("onfocus", "script").</summary>
        public void AddAttributes(string key, string value)
        {
            this.Attributes[key] = value;
        }
    }

    public class ValidationSummary : System.Web.UI.WebControls.ValidationSummary
    {
    }
}
