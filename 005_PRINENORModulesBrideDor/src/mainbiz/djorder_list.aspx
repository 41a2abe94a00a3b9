<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.djorder_list" %>
<%@ Import Namespace="PRINENOR.Modules.BrideDor.Core.Enums" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单列表</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><asp:DropDownList ID="ddlOrderBy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOrderBy_SelectedIndexChanged"><asp:ListItem Value="Order_No|ASC">按单号</asp:ListItem><asp:ListItem Value="Order_Date|DESC">按时间</asp:ListItem><asp:ListItem Value="Order_Costs|DESC">按金额</asp:ListItem></asp:DropDownList></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>单号</th><th>台号</th><th>顾客</th><th>开单时间</th><th>金额</th><th>状态</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# "<a href=\"order_view.aspx?type=1&orderno=" + Eval("Order_No") + "\">" + Eval("Order_No") + "</a>" %></td><td><%# Eval("Table_No") %></td><td><%# Eval("Customer_Name") %></td><td><%# Eval("Order_Date") %></td><td><%# Eval("Order_Costs") %></td><td><%# OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Order_Biz_Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table>合计：<%= TotalOrderCosts %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
