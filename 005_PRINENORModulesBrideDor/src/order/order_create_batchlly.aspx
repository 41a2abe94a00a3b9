<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.order.order_create_batchlly" %>
<%@ Register TagPrefix="uc" TagName="uc_foodmenu" Src="../mainbiz/uc_foodmenu.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>开台点菜</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td>台号</td><td><asp:TextBox ID="txtTableNo" runat="server" onchange="document.getElementById('hfTableNo').value=this.value" /><asp:HiddenField ID="hfTableNo" runat="server" /> <input type="button" id="btnBrowseTables" runat="server" value="选台" /></td></tr>
<tr><td>就餐人数</td><td><asp:DropDownList ID="ddlCustomerQuantity" runat="server" /></td></tr>
<tr><td>菜品</td><td><prinenor:TextBox ID="txtItemName" runat="server" /><asp:HiddenField ID="txtItemName_hiddenValue" runat="server" /><asp:HiddenField ID="txtItemName_CustomParms" runat="server" /> 数量 <prinenor:TextBox ID="txtQuantity2" runat="server" /> <asp:CheckBox ID="ckbItemMerge" runat="server" Text="合并相同菜品" /></td></tr>
<tr><td>服务员</td><td><prinenor:TextBox ID="txtWaiter" runat="server" /><asp:HiddenField ID="txtWaiter_hiddenValue" runat="server" /><asp:HiddenField ID="txtWaiter_CustomParms" runat="server" /></td></tr>
<tr><td>备注</td><td><prinenor:TextBox ID="txtRemark" runat="server" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="ckbPrintBill" runat="server" Text="打印点菜单" /></td></tr>
</table>
<table border="1"><thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th><th></th></tr></thead><tbody id="items" data-fields="txtZuofa"></tbody></table>
<p>合计：<input type="text" name="txtTotalAmount" value="0" readonly="readonly" /><input type="hidden" name="hfTotalAmount" value="0" /></p>
<input type="submit" value="开台下单" formaction="?act=add" />
<asp:HiddenField ID="hfKey" runat="server" />
<prinenor:Hint ID="Hint1" runat="server" />
<prinenor:ValidationSummary ID="ValidationSummary1" runat="server" />
<prinenor:SmartDropDownList ID="SmartDropDownList1" runat="server" />
<uc:uc_foodmenu ID="uc_foodmenu1" runat="server" />
</form>
</body>
</html>
