namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class order_create_takefood_v_text
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.Repeater rpFoodCategories;

        protected global::System.Web.UI.WebControls.Repeater myRepeater;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;
    }
}
