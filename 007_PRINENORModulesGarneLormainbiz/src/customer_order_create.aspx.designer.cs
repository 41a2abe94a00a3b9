namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class customer_order_create
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.DropDownList ddlTableNo;

        protected global::System.Web.UI.WebControls.Label lblAppointmentInfo;

        protected global::System.Web.UI.WebControls.DropDownList ddlCustomerQuantity;

        protected global::System.Web.UI.WebControls.Button btnNext;

        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;
    }
}
