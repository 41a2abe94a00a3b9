namespace PRINENOR.Modules.BrideDor.hc
{
    public partial class order_change_list
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Repeater myRepeater;
    }
}
