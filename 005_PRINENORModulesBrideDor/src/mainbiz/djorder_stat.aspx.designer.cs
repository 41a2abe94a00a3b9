namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class djorder_stat
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
