namespace PRINENOR.Modules.BrideDor.hc
{
    public partial class djorders_nav
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.HiddenField hfOrderListPageURL;
    }
}
