<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.customer_order_view_verify" %>
<html>
<head><title>查看我的订单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
餐台 <asp:DropDownList ID="ddlTableNo" runat="server" />
授权码 <prinenor:TextBox ID="txtAuthorizationCode" runat="server" />
<input type="button" value="查看" onclick="post('act=check', function () { setSession({ tableno: 'ddlTableNo', authcode: 'txtAuthorizationCode' }); })" />
</form>
</body>
</html>
