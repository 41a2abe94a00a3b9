<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.hc.djorder_stat" %>
<html>
<head><title>单子统计</title></head>
<body>
<form id="Form1" runat="server">
<p>单子总数 <%= TotalOrderCount %>，今天 <%= TodayOrderCount %>，今天以前 <%= BeforeTodayOrderCount %>，金额合计 <%= TotalOrderCosts %></p>
</form>
</body>
</html>
