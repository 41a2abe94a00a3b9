namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class tablezone_edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trEditResult;
        protected global::System.Web.UI.WebControls.Literal litEditResult;
        protected global::VA.Controls.TextBox txtZoneName;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::VA.Controls.Hint Hint1;
        protected global::VA.Controls.ValidationSummary ValidationSummary1;
    }
}
