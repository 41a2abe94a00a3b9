namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class chargeitem_category_edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow trEditResult;

        protected global::System.Web.UI.WebControls.Literal litEditResult;

        protected global::System.Web.UI.WebControls.DropDownList ddlItemType;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::VA.Controls.TextBox txtCategoryCode;

        protected global::VA.Controls.TextBox txtCategoryName;

        protected global::System.Web.UI.WebControls.HiddenField hfKey;

        protected global::VA.Controls.Hint Hint1;

        protected global::VA.Controls.ValidationSummary ValidationSummary1;
    }
}
