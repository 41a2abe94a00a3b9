namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class djorder_list
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrderBy;

        protected global::System.Web.UI.WebControls.Repeater myRepeater;
    }
}
