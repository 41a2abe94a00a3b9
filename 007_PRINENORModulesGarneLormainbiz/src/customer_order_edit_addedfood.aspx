<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.customer_order_edit_addedfood" %>
<html>
<head><title>加菜</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfDataVersionNum" runat="server" /><asp:HiddenField ID="hfTableNo" runat="server" />
<table>
<thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th><th></th></tr></thead>
<tbody id="items" data-fields="txtZuofa"></tbody>
</table>
<input type="hidden" name="hfTotalAmount" />
<input type="button" value="提交加菜" onclick="post('act=addnew', function () { location.href = 'customer_order_edit_view.aspx'; })" />
<iframe src="customer_order_edit_addfood.aspx" width="100%" height="400"></iframe>
</form>
</body>
</html>
