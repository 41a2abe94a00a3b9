namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_dictmanage_nav
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
