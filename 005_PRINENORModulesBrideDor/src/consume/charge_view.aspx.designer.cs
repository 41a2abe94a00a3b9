namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class charge_view
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Label lblFormTitle;
        protected global::System.Web.UI.WebControls.Repeater rpChargeItems;
        protected global::System.Web.UI.HtmlControls.HtmlTable srcTable_NoData;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::System.Web.UI.WebControls.HiddenField hfChargeID;
    }
}
