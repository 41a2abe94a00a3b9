<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.djorder_stat" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单统计</title></head>
<body>
<form id="Form1" runat="server">
<p>订单数：<%= OrderCount %></p>
<p>金额合计：<%= TotalOrderCosts %></p>
</form>
</body>
</html>
