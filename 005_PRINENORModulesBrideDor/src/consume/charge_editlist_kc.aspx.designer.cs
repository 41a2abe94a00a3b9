namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class charge_editlist_kc
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.LinkButton lbnExportToExcel;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrderType;
        protected global::System.Web.UI.WebControls.DropDownList ddlCustomerType;
        protected global::System.Web.UI.WebControls.DropDownList ddlSearchField;
        protected global::System.Web.UI.WebControls.TextBox txtKeyWords;
        protected global::System.Web.UI.WebControls.DropDownList ddlDateRule;
        protected global::VA.Controls.TextBox txtBeginDate;
        protected global::VA.Controls.TextBox txtEndDate;
        protected global::System.Web.UI.WebControls.DropDownList ddlDayAccountFlag;
        protected global::VA.Controls.TextBox txtDayAccountID;
        protected global::System.Web.UI.WebControls.DropDownList ddlInvoiceGived;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrderBy;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Repeater myRepeater;
        protected global::System.Web.UI.WebControls.HiddenField hfCurrPage;
        protected global::System.Web.UI.WebControls.DropDownList ddlCXReason;
        protected global::System.Web.UI.WebControls.CheckBox ckbPrintBill;
        protected global::System.Web.UI.WebControls.CheckBox ckbNotify;
    }
}
