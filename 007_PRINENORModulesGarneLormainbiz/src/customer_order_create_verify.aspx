<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.customer_order_create_verify" %>
<html>
<head><title>验证</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
手机号 <input type="text" name="txtMobileNo" />
授权码 <prinenor:TextBox ID="txtAuthorizationCode" runat="server" />
<asp:HiddenField ID="hfTableNo" runat="server" /><asp:HiddenField ID="hfCustomerQuantity" runat="server" />
<input type="button" value="下一步" onclick="post('act=check', function () { setSession({ tableno: 'hfTableNo', mobileno: 'txtMobileNo', authcode: 'txtAuthorizationCode', customerquantity: 'hfCustomerQuantity' }); })" />
</form>
</body>
</html>
