// Stand-in for the maker's Hint control (PRINENOR.Controls, older name VA.Controls): the note box
// each edit page places beside its ValidationSummary; its text is set in the page markup.
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PRINENOR.Controls
{
    [ParseChildren(false), PersistChildren(true)]
    public class Hint : WebControl
    {
        public Hint() : base(HtmlTextWriterTag.Div)
        {
        }

        [Bindable(true), DefaultValue("")]
        public string Text
        {
            get { return (string)this.ViewState["Text"] ?? string.Empty; }
            set { this.ViewState["Text"] = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (this.Text.Length > 0)
            {
                writer.Write(this.Text);
            }
            base.RenderContents(writer);
        }
    }
}
