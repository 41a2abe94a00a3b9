namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class customer_order_view_verify
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.DropDownList ddlTableNo;

        protected global::PRINENOR.Controls.TextBox txtAuthorizationCode;
    }
}
