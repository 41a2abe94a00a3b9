namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class tablezone_editlist
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.Repeater myRepeater;
    }
}
