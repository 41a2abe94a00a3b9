namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class wm_foodstat
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.LinkButton lbnExportToExcel;

        protected global::System.Web.UI.WebControls.Repeater myRepeater;
    }
}
