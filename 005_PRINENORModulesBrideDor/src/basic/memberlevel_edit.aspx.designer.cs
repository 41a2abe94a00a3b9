namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class memberlevel_edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::VA.Controls.TextBox txtLevelCode;
        protected global::VA.Controls.TextBox txtLevelName;
        protected global::System.Web.UI.WebControls.CheckBox ckbIsDefault;
        protected global::VA.Controls.TextBox txtLevelValue;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::VA.Controls.Hint Hint1;
        protected global::VA.Controls.ValidationSummary ValidationSummary1;
    }
}
