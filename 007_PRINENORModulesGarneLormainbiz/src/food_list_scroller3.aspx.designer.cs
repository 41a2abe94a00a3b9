namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class food_list_scroller3
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.Repeater myRepeater;
    }
}
