<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.hc.order_remindmsgs" %>
<html>
<head><title>催单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="lblLastRefreshTime" runat="server" />
<asp:HiddenField ID="hfOrderListPageURL" runat="server" /><asp:HiddenField ID="hfSQLCondition" runat="server" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th>单号</th><th>台号</th><th>序号</th><th>下单时间</th><th>用时</th><th>催单人</th><th>催单时间</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><a href='order_view.aspx?orderno=<%# Eval("Order_No") %>'><%# Eval("Order_No") %></a></td><td><%# Eval("Table_No") %></td><td><%# Eval("Order_SequenceNo") %></td><td><%# Eval("Order_Date") %></td><td><%# ShowUsedTime(Convert.ToDateTime(Eval("Order_Date"))) %></td><td><%# Eval("Reminder_Name") %></td><td><%# Eval("Remind_Date") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater></div>
</form>
</body>
</html>
