<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.default_" %>
<html>
<head><title>点餐</title></head>
<body>
<form id="Form1" runat="server">
<a href="mainbiz/customer_order_create.aspx">开台点餐</a>
<a href="mainbiz/customer_order_view_verify.aspx">查看我的订单</a>
</form>
</body>
</html>
