namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class customer_order_changeapplies
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Repeater myRepeater;
        protected global::System.Web.UI.WebControls.Label lblHidden;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;
    }
}
