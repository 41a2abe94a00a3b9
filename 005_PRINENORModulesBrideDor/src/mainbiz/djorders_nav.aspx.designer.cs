namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class djorders_nav
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
