namespace PRINENOR.Modules.BrideDor.hc
{
    public partial class djorder_list
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.DropDownList ddlDateRule;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrderBizStatus;
        protected global::System.Web.UI.WebControls.Repeater myRepeater;
        protected global::System.Web.UI.WebControls.HiddenField hfOrderListPageURL;
        protected global::System.Web.UI.WebControls.HiddenField hfSQLCondition;
    }
}
