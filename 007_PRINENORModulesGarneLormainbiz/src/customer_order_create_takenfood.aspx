<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.customer_order_create_takenfood" %>
<html>
<head><title>我的菜单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfTableNo" runat="server" /><asp:HiddenField ID="hfCustomerQuantity" runat="server" />
<table>
<thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th><th></th></tr></thead>
<tbody id="items" data-fields="txtZuofa"></tbody>
</table>
<input type="hidden" name="hfTotalAmount" />
<input type="button" value="提交订单" onclick="post('act=add', function () { setSession({ tableno: 'hfTableNo' }); })" />
<iframe src="customer_order_create_takefood.aspx" width="100%" height="400"></iframe>
</form>
</body>
</html>
