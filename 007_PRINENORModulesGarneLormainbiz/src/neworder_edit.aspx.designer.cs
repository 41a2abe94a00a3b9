namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class neworder_edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;
    }
}
