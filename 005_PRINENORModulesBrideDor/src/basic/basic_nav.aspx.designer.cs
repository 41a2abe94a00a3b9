namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class basic_nav
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
