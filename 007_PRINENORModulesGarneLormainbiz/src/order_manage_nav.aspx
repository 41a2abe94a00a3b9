<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.order_manage_nav" %>
<html>
<head><title>订单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<% if (orderInfo != null) { %>
<p>单号 <%= orderInfo.Order_No %> 台号 <%= orderInfo.Table_No %> 序号 <%= orderInfo.Order_SequenceNo %> 人数 <%= orderInfo.Customer_Quantity %> 金额 <%= orderInfo.Order_Costs %> 下单时间 <%= orderInfo.Order_Date %></p>
<table><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>金额</th><th>做法</th></tr>
<% foreach (var it in orderInfo.OrderItems) { %><tr><td><%= it.Item_Name %></td><td><%= it.Unit %></td><td><%= it.Price %></td><td><%= it.Quantity %></td><td><%= it.Amount %></td><td><%= it.Zuofa %></td></tr><% } %>
</table>
<% } %>
<asp:HiddenField ID="hfKey" runat="server" />
<a href="order_edit_view.aspx?orderno=<%= hfKey.Value %>">修改</a>
<a href="order_edit_addedfood.aspx?orderno=<%= hfKey.Value %>">加菜</a>
<a href="order_edit_removefood.aspx?orderno=<%= hfKey.Value %>">退菜</a>
<a href="order_changes.aspx?orderno=<%= hfKey.Value %>">加菜申请</a>
<a href="order_edit_trans.aspx?orderno=<%= hfKey.Value %>">转台</a>
<input type="button" value="撤单" onclick="if (confirm('确定撤单吗？')) post('act=cxbill')" />
</form>
</body>
</html>
