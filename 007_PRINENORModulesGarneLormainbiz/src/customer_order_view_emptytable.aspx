<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.customer_order_view_emptytable" %>
<html>
<head><title>空台</title></head>
<body>
<form id="Form1" runat="server">
该餐台目前没有订单。<a href="customer_order_create.aspx">开台点餐</a>
</form>
</body>
</html>
