namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class diancai
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.Repeater rpFoodCategories;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor categoryName;

        protected global::System.Web.UI.WebControls.Repeater myRepeater;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;

        protected global::System.Web.UI.WebControls.HiddenField hfItemCategory;

        protected global::System.Web.UI.WebControls.HiddenField hfItemType;
    }
}
