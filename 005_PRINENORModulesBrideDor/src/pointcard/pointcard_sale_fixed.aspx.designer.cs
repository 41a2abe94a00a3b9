namespace PRINENOR.Modules.BrideDor.pointcard
{
    public partial class pointcard_sale_fixed
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlPointCards;
        protected global::System.Web.UI.WebControls.Label lblPointCardPrice;
        protected global::System.Web.UI.WebControls.Label lblPointCardType;
        protected global::System.Web.UI.WebControls.Label lblPointCardValidTerm;
        protected global::System.Web.UI.WebControls.Label lblPointCardEnableRule;
        protected global::System.Web.UI.WebControls.Label lblTotalAmount;
        protected global::System.Web.UI.WebControls.DropDownList ddlPayTypes;
        protected global::PRINENOR.Controls.TextBox txtRemark;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::PRINENOR.Controls.Hint Hint1;
        protected global::PRINENOR.Controls.ValidationSummary ValidationSummary1;
        protected global::PRINENOR.Controls.SmartDropDownList SmartDropDownList1;
    }
}
