namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class food_view
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;

        protected global::System.Web.UI.WebControls.HiddenField hfOrderNo;
    }
}
