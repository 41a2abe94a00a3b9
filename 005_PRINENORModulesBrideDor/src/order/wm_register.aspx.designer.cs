namespace PRINENOR.Modules.BrideDor.order
{
    public partial class wm_register
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::PRINENOR.Controls.TextBox txtMobileNo;
        protected global::PRINENOR.Controls.TextBox txtCustomerName;
        protected global::PRINENOR.Controls.TextBox txtAddress;
        protected global::System.Web.UI.WebControls.HiddenField txtAddress_hiddenValue;
        protected global::PRINENOR.Controls.TextBox txtItemName;
        protected global::System.Web.UI.WebControls.HiddenField txtItemName_hiddenValue;
        protected global::System.Web.UI.WebControls.HiddenField txtItemName_CustomParms;
        protected global::PRINENOR.Controls.TextBox txtWaiter;
        protected global::System.Web.UI.WebControls.HiddenField txtWaiter_hiddenValue;
        protected global::PRINENOR.Controls.TextBox txtRemark;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::PRINENOR.Controls.Hint Hint1;
        protected global::PRINENOR.Controls.ValidationSummary ValidationSummary1;
        protected global::PRINENOR.Modules.BrideDor.mainbiz.uc_foodmenu uc_foodmenu1;
        protected global::PRINENOR.Controls.TextBox txtQuantity2;
        protected global::PRINENOR.Controls.SmartDropDownList SmartDropDownList1;
    }
}
