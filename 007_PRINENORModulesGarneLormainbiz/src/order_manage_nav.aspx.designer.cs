namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class order_manage_nav
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.HiddenField hfKey;
    }
}
