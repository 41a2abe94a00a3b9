namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class order_edit_trans
    {
        protected global::System.Web.UI.WebControls.HiddenField hfKey;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;
    }
}
