namespace PRINENOR.Modules.BrideDor.order
{
    public partial class order_edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.TextBox txtTableNo;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnBrowseTables;

        protected global::System.Web.UI.WebControls.DropDownList ddlCustomerQuantity;

        protected global::System.Web.UI.WebControls.CheckBox ckbItemMerge;

        protected global::PRINENOR.Controls.TextBox txtItemName;

        protected global::System.Web.UI.WebControls.HiddenField txtItemName_hiddenValue;

        protected global::System.Web.UI.WebControls.HiddenField txtItemName_CustomParms;

        protected global::PRINENOR.Controls.TextBox txtWaiter;

        protected global::System.Web.UI.WebControls.HiddenField txtWaiter_hiddenValue;

        protected global::System.Web.UI.WebControls.HiddenField txtWaiter_CustomParms;

        protected global::PRINENOR.Controls.TextBox txtRemark;

        protected global::System.Web.UI.WebControls.HiddenField hfKey;

        protected global::System.Web.UI.WebControls.HiddenField hfDataVersionNum;

        protected global::PRINENOR.Controls.Hint Hint1;

        protected global::PRINENOR.Controls.ValidationSummary ValidationSummary1;

        protected global::PRINENOR.Modules.BrideDor.mainbiz.uc_foodmenu uc_foodmenu1;

        protected global::PRINENOR.Controls.TextBox txtQuantity2;

        protected global::PRINENOR.Controls.SmartDropDownList SmartDropDownList1;

        protected global::System.Web.UI.WebControls.DropDownList ddlCXReason;
    }
}
