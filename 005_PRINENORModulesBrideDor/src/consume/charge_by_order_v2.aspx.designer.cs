namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class charge_by_order_v2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Label lblFormTitle;
        protected global::System.Web.UI.WebControls.HiddenField hfTableNo;
        protected global::System.Web.UI.WebControls.RadioButtonList rblSettleType;
        protected global::System.Web.UI.WebControls.CheckBox ckbIsFreeCustomer;
        protected global::PRINENOR.Controls.TextBox txtItemName;
        protected global::System.Web.UI.WebControls.HiddenField txtItemName_hiddenValue;
        protected global::System.Web.UI.WebControls.HiddenField txtItemName_CustomParms;
        protected global::PRINENOR.Controls.TextBox txtWaiter;
        protected global::System.Web.UI.WebControls.HiddenField txtWaiter_hiddenValue;
        protected global::System.Web.UI.WebControls.HiddenField txtWaiter_CustomParms;
        protected global::PRINENOR.Controls.TextBox txtTotalAmount;
        protected global::System.Web.UI.WebControls.HiddenField hfTotalAmount;
        protected global::System.Web.UI.WebControls.HiddenField hfStrategyCode;
        protected global::System.Web.UI.WebControls.HiddenField hfStrategyName;
        protected global::PRINENOR.Controls.TextBox txtDiscountAmount;
        protected global::PRINENOR.Controls.TextBox txtRealChargeAmount;
        protected global::PRINENOR.Controls.TextBox txtChargeAmount;
        protected global::System.Web.UI.WebControls.HiddenField hfChargeAmount;
        protected global::System.Web.UI.WebControls.DropDownList ddlPayTypes;
        protected global::System.Web.UI.WebControls.HiddenField hfPayAmount;
        protected global::System.Web.UI.WebControls.CheckBox ckbUseVoucher;
        protected global::PRINENOR.Controls.TextBox txtVoucherNo;
        protected global::System.Web.UI.WebControls.HiddenField hfVoucherNo;
        protected global::System.Web.UI.WebControls.HiddenField hfVoucherName;
        protected global::System.Web.UI.WebControls.HiddenField hfVoucherFaceValue;
        protected global::PRINENOR.Controls.TextBox txtDebtCustomerName;
        protected global::PRINENOR.Controls.TextBox txtDebtMobileNo;
        protected global::PRINENOR.Controls.TextBox txtRemark;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::System.Web.UI.WebControls.HiddenField hfPointXSEqualMoney;
        protected global::System.Web.UI.WebControls.HiddenField hfMemberPlatSiteURL;
        protected global::System.Web.UI.WebControls.HiddenField hfGlobalShopCode;
        protected global::System.Web.UI.WebControls.HiddenField hfEmployeeID;
        protected global::System.Web.UI.WebControls.HiddenField hfEmployeeName;
        protected global::System.Web.UI.WebControls.HiddenField hfMemberPlatConsumeBizNo;
        protected global::PRINENOR.Controls.Hint Hint1;
        protected global::PRINENOR.Controls.ValidationSummary ValidationSummary1;
        protected global::PRINENOR.Controls.TextBox txtPrice2;
        protected global::PRINENOR.Controls.TextBox txtQuantity2;
        protected global::System.Web.UI.WebControls.CheckBox ckbChargeItemExcept;
        protected global::PRINENOR.Controls.TextBox txtSk;
        protected global::PRINENOR.Controls.TextBox txtZl;
        protected global::System.Web.UI.WebControls.CheckBox ckbInvoiceGived;
        protected global::System.Web.UI.WebControls.CheckBox ckbPrintBill;
        protected global::System.Web.UI.WebControls.CheckBox ckbNotify;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFavPanel;
        protected global::PRINENOR.Modules.BrideDor.mainbiz.uc_foodmenu uc_foodmenu1;
        protected global::PRINENOR.Controls.SmartDropDownList SmartDropDownList1;
    }
}
