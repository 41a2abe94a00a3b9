namespace PRINENOR.Modules.BrideDor {
    public partial class welcome_v2 {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
