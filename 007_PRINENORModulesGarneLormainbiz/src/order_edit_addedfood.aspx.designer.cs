namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class order_edit_addedfood
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.HiddenField hfKey;

        protected global::System.Web.UI.WebControls.HiddenField hfDataVersionNum;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;
    }
}
