<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.consume.charge_free_v2" %>
<%@ Register TagPrefix="uc" TagName="foodmenu" Src="../mainbiz/uc_foodmenu.ascx" %>
<html>
<head><title>自由收银</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfKey" runat="server" />
<asp:RadioButtonList ID="rblSettleType" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="2" Selected="True">散客</asp:ListItem><asp:ListItem Value="1">会员</asp:ListItem></asp:RadioButtonList>
<asp:CheckBox ID="ckbIsFreeCustomer" runat="server" Text="散客" />
会员姓名 <input type="text" name="hfMemberName" /> 会员ID <input type="text" name="hfMemberID" /> 卡号 <input type="text" name="hfCardNo" /> 手机 <input type="text" name="hfMobileNo" />
<uc:foodmenu ID="uc_foodmenu1" runat="server" ShopCode="001" MainHeight="200" />
项目 <va:TextBox ID="txtItemName" runat="server" /><asp:HiddenField ID="txtItemName_hiddenValue" runat="server" /><asp:HiddenField ID="txtItemName_CustomParms" runat="server" />
服务员 <va:TextBox ID="txtWaiter" runat="server" /><asp:HiddenField ID="txtWaiter_hiddenValue" runat="server" /><asp:HiddenField ID="txtWaiter_CustomParms" runat="server" />
<va:SmartDropDownList ID="SmartDropDownList1" runat="server" />
单价 <va:TextBox ID="txtPrice2" runat="server" /> 数量 <va:TextBox ID="txtQuantity2" runat="server" /> <asp:CheckBox ID="ckbChargeItemExcept" runat="server" Text="不计入" />
<table>
<thead><tr><th>项目</th><th>单位</th><th>单价</th><th>数量</th><th>实价</th><th>服务员</th><th></th></tr></thead>
<tbody id="items" data-fields="txtFinalPrice,txtWaiterName">
</tbody>
</table>
<input type="hidden" name="hfTotalCharges" />
消费总额 <va:TextBox ID="txtTotalAmount" runat="server" /><asp:HiddenField ID="hfTotalAmount" runat="server" />
<asp:HiddenField ID="hfStrategyCode" runat="server" /><asp:HiddenField ID="hfStrategyName" runat="server" />
优惠 <va:TextBox ID="txtDiscountAmount" runat="server" /> 应收 <va:TextBox ID="txtRealChargeAmount" runat="server" />
实收 <va:TextBox ID="txtChargeAmount" runat="server" /><asp:HiddenField ID="hfChargeAmount" runat="server" />
<asp:DropDownList ID="ddlPayTypes" runat="server" /><asp:HiddenField ID="hfPayAmount" runat="server" />
<asp:CheckBox ID="ckbUseVoucher" runat="server" Text="代金券" /> <va:TextBox ID="txtVoucherNo" runat="server" />
<asp:HiddenField ID="hfVoucherNo" runat="server" /><asp:HiddenField ID="hfVoucherName" runat="server" /><asp:HiddenField ID="hfVoucherFaceValue" runat="server" />
挂账人 <va:TextBox ID="txtDebtCustomerName" runat="server" /> 挂账电话 <va:TextBox ID="txtDebtMobileNo" runat="server" />
备注 <va:TextBox ID="txtRemark" runat="server" />
收款 <va:TextBox ID="txtSk" runat="server" /> 找零 <va:TextBox ID="txtZl" runat="server" />
<asp:CheckBox ID="ckbInvoiceGived" runat="server" Text="已开发票" /> <asp:CheckBox ID="ckbPrintBill" runat="server" Text="打印" /> <asp:CheckBox ID="ckbNotify" runat="server" Text="通知会员" />
<asp:HiddenField ID="hfPointXSEqualMoney" runat="server" /><asp:HiddenField ID="hfMemberPlatSiteURL" runat="server" /><asp:HiddenField ID="hfGlobalShopCode" runat="server" />
<asp:HiddenField ID="hfEmployeeID" runat="server" /><asp:HiddenField ID="hfEmployeeName" runat="server" /><asp:HiddenField ID="hfMemberPlatConsumeBizNo" runat="server" />
<va:Hint ID="Hint1" runat="server" /><va:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="结账" onclick="submitCharge(this)" />
</form>
</body>
</html>
