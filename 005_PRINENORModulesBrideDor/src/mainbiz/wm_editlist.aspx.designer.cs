namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class wm_editlist
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.LinkButton lbnExportToExcel;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrderBizStatus;

        protected global::System.Web.UI.WebControls.RadioButtonList rbnOrderType;

        protected global::System.Web.UI.WebControls.DropDownList ddlSearchField;

        protected global::System.Web.UI.WebControls.TextBox txtKeyWords;

        protected global::System.Web.UI.WebControls.DropDownList ddlDateRule;

        protected global::VA.Controls.TextBox txtBeginDate;

        protected global::VA.Controls.TextBox txtEndDate;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::System.Web.UI.WebControls.Repeater myRepeater;

        protected global::System.Web.UI.WebControls.HiddenField hfCurrPage;

        protected global::System.Web.UI.WebControls.DropDownList ddlCXReason;

        protected global::System.Web.UI.WebControls.DropDownList ddlPayTypes;
    }
}
