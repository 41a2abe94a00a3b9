namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class employee_editlist
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.LinkButton lbnExportToExcel;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.WebControls.DropDownList ddlShops;

        protected global::System.Web.UI.WebControls.DropDownList ddlEmployeeStatus;

        protected global::System.Web.UI.WebControls.DropDownList ddlEmployeeType;

        protected global::System.Web.UI.WebControls.TextBox txtKeyWords;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::System.Web.UI.WebControls.Repeater myRepeater;

        protected global::System.Web.UI.WebControls.HiddenField hfCurrPage;
    }
}
