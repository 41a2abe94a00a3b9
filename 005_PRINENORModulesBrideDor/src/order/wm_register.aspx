<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.order.wm_register" %>
<%@ Register TagPrefix="uc" TagName="uc_foodmenu" Src="../mainbiz/uc_foodmenu.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>外卖登记</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td>手机号</td><td><prinenor:TextBox ID="txtMobileNo" runat="server" onblur="fillRegularCustomer(this)" /></td></tr>
<tr><td>顾客姓名</td><td><prinenor:TextBox ID="txtCustomerName" runat="server" /></td></tr>
<tr><td>送餐地址</td><td><prinenor:TextBox ID="txtAddress" runat="server" /><asp:HiddenField ID="txtAddress_hiddenValue" runat="server" /></td></tr>
<tr><td>菜品</td><td><prinenor:TextBox ID="txtItemName" runat="server" /><asp:HiddenField ID="txtItemName_hiddenValue" runat="server" /><asp:HiddenField ID="txtItemName_CustomParms" runat="server" /> 数量 <prinenor:TextBox ID="txtQuantity2" runat="server" /></td></tr>
<tr><td>服务员</td><td><prinenor:TextBox ID="txtWaiter" runat="server" /><asp:HiddenField ID="txtWaiter_hiddenValue" runat="server" /></td></tr>
<tr><td>备注</td><td><prinenor:TextBox ID="txtRemark" runat="server" /></td></tr>
</table>
<table border="1"><thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th><th></th></tr></thead><tbody id="items" data-fields="txtZuofa"></tbody></table>
<p>合计：<input type="text" name="txtTotalAmount" value="0" readonly="readonly" /><input type="hidden" name="hfTotalAmount" value="0" /></p>
<input type="submit" value="登记外卖" formaction="?act=add" />
<asp:HiddenField ID="hfKey" runat="server" />
<prinenor:Hint ID="Hint1" runat="server" />
<prinenor:ValidationSummary ID="ValidationSummary1" runat="server" />
<prinenor:SmartDropDownList ID="SmartDropDownList1" runat="server" />
<uc:uc_foodmenu ID="uc_foodmenu1" runat="server" />
</form>
</body>
</html>
