namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class employee_edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow trEditResult;

        protected global::System.Web.UI.WebControls.Literal litEditResult;

        protected global::System.Web.UI.WebControls.DropDownList ddlShops;

        protected global::System.Web.UI.WebControls.DropDownList ddlEmployeeType;

        protected global::VA.Controls.TextBox txtEmployeeName;

        protected global::VA.Controls.TextBox txtInputCode;

        protected global::System.Web.UI.WebControls.HiddenField hfKey;

        protected global::VA.Controls.Hint Hint1;

        protected global::VA.Controls.ValidationSummary ValidationSummary1;
    }
}
