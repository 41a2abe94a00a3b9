namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class customer_order_view_emptytable
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
