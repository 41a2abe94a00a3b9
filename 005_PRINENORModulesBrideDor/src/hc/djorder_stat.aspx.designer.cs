namespace PRINENOR.Modules.BrideDor.hc
{
    public partial class djorder_stat
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
