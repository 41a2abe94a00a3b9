<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.neworder_edit" %>
<html>
<head><title>下单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfTableNo" runat="server" />
<table>
<thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th><th></th></tr></thead>
<tbody id="items" data-fields="txtZuofa"></tbody>
</table>
<input type="hidden" name="hfTotalAmount" />
<input type="button" value="下单" onclick="post('act=add', function (r) { location.href = 'order_manage_nav.aspx?orderno=' + r.split('|')[1]; })" />
<iframe src="diancai.aspx?tableno=<%= hfTableNo.Value %>" width="100%" height="400"></iframe>
</form>
</body>
</html>
