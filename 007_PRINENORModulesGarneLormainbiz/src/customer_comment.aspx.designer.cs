namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class customer_comment
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.HiddenField hfKey;

        protected global::System.Web.UI.WebControls.HiddenField hfOrderSequenceNo;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;
    }
}
