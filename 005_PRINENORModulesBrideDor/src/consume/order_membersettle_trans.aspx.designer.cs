namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class order_membersettle_trans
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.RadioButtonList rblSettleType;
    }
}
