<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.hc.order_change_list" %>
<html>
<head><title>加菜单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th>单号</th><th>台号</th><th>序号</th><th>菜品</th><th>单位</th><th>数量</th><th>做法</th><th>时间</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Order_No") %></td><td><%# Eval("Table_No") %></td><td><%# Eval("Order_SequenceNo") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Quantity") %></td><td><%# Eval("Zuofa") %></td><td><%# Eval("Change_Date") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater></div>
</form>
</body>
</html>
