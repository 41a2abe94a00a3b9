namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_importerrors
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.Repeater myRepeater;
    }
}
