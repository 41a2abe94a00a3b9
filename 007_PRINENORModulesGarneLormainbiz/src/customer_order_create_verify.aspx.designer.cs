namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class customer_order_create_verify
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::PRINENOR.Controls.TextBox txtAuthorizationCode;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;

        protected global::System.Web.UI.WebControls.HiddenField hfCustomerQuantity;
    }
}
