namespace PRINENOR.Modules.BrideDor.kc
{
    public partial class default_
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
