namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class quickcharge
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.CheckBox ckbIsFreeCustomer;

        protected global::PRINENOR.Controls.TextBox txtTotalAmount;

        protected global::System.Web.UI.WebControls.HiddenField hfStrategyCode;

        protected global::System.Web.UI.WebControls.HiddenField hfStrategyName;

        protected global::PRINENOR.Controls.TextBox txtDiscountAmount;

        protected global::PRINENOR.Controls.TextBox txtChargeAmount;

        protected global::System.Web.UI.WebControls.DropDownList ddlPayTypes;

        protected global::PRINENOR.Controls.TextBox txtRemark;

        protected global::System.Web.UI.WebControls.HiddenField hfKey;

        protected global::System.Web.UI.WebControls.HiddenField hfPointXSEqualMoney;

        protected global::PRINENOR.Controls.Hint Hint1;

        protected global::PRINENOR.Controls.ValidationSummary ValidationSummary1;

        protected global::System.Web.UI.WebControls.CheckBox ckbNotify;
    }
}
