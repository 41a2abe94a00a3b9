<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.hc.djorder_list" %>
<html>
<head><title>单子列表</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:DropDownList ID="ddlDateRule" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDateRule_SelectedIndexChanged"><asp:ListItem Value="">日期</asp:ListItem><asp:ListItem Value="1">今天</asp:ListItem><asp:ListItem Value="2">昨天</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="ddlOrderBizStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOrderBizStatus_SelectedIndexChanged" />
<asp:HiddenField ID="hfOrderListPageURL" runat="server" /><asp:HiddenField ID="hfSQLCondition" runat="server" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th>单号</th><th>台号</th><th>序号</th><th>人数</th><th>金额</th><th>下单时间</th><th>用时</th><th>状态</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><a href='order_view.aspx?orderno=<%# Eval("Order_No") %>'><%# Eval("Order_No") %></a></td><td><%# Eval("Table_No") %></td><td><%# Eval("Order_SequenceNo") %></td><td><%# Eval("Customer_Quantity") %></td><td><%# Eval("Order_Costs") %></td><td><%# Eval("Order_Date") %></td><td><%# ShowUsedTime(Convert.ToDateTime(Eval("Order_Date"))) %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Order_Biz_Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table>合计 <%= TotalOrderCosts %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater></div>
</form>
</body>
</html>
