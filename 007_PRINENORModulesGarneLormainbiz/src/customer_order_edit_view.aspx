<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.customer_order_edit_view" %>
<html>
<head><title>我的订单</title></head>
<body>
<form id="Form1" runat="server">
<% if (orderInfo != null) { %>
<p>单号 <%= orderInfo.Order_No %> 台号 <%= orderInfo.Table_No %> 序号 <%= orderInfo.Order_SequenceNo %> 人数 <%= orderInfo.Customer_Quantity %> 金额 <%= orderInfo.Order_Costs %> 下单时间 <%= orderInfo.Order_Date %></p>
<table><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>金额</th><th>做法</th></tr>
<% foreach (var it in orderInfo.OrderItems) { %><tr><td><%= it.Item_Name %></td><td><%= it.Unit %></td><td><%= it.Price %></td><td><%= it.Quantity %></td><td><%= it.Amount %></td><td><%= it.Zuofa %></td></tr><% } %>
</table>
<% } %>
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfTableNo" runat="server" />
<a href="customer_order_edit_addedfood.aspx">加菜</a> <a href="customer_order_changeapplies.aspx">我的加菜申请</a> <a href="customer_comment.aspx">评价</a>
</form>
</body>
</html>
