namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class layoutTemplate1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
