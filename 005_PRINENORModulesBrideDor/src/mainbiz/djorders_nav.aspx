<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.djorders_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单</title></head>
<body>
<form id="Form1" runat="server">
<h3>订单</h3>
<ul>
<li><a href="djorder_list.aspx">订单列表</a></li>
<li><a href="djorder_stat.aspx">订单统计</a></li>
</ul>
</form>
</body>
</html>
