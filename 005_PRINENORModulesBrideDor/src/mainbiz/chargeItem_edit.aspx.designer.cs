namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Label lblFormTitle;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trEditResult;
        protected global::System.Web.UI.WebControls.Literal litEditResult;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategory;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::VA.Controls.TextBox txtItemCode;
        protected global::VA.Controls.TextBox txtItemName;
        protected global::VA.Controls.TextBox txtInputCode;
        protected global::VA.Controls.TextBox txtUnit;
        protected global::System.Web.UI.WebControls.HiddenField txtUnit_hiddenValue;
        protected global::VA.Controls.TextBox txtPrice;
        protected global::System.Web.UI.WebControls.DropDownList ddlCommisionType;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::VA.Controls.TextBox txtCommisionXS;
        protected global::VA.Controls.TextBox txtMemberDiscount;
        protected global::VA.Controls.TextBox txtMemberPrice;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow Tr1;
        protected global::System.Web.UI.WebControls.DropDownList ddlIsSupportSaleStrategy;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.DropDownList ddlIsBackProcess;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::VA.Controls.TextBox txtItemImage;
        protected global::System.Web.UI.WebControls.DropDownList ddlStars;
        protected global::VA.Controls.TextBox txtRemark;
        protected global::VA.Controls.TextBox txtItemDesc;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::System.Web.UI.WebControls.HiddenField hfShopCode;
        protected global::VA.Controls.Hint Hint1;
        protected global::VA.Controls.ValidationSummary ValidationSummary1;
        protected global::VA.Controls.SmartDropDownList SmartDropDownList1;
    }
}
