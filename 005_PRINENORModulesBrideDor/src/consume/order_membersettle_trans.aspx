<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.consume.order_membersettle_trans" %>
<html>
<head><title>结账方式</title></head>
<body>
<form id="Form1" runat="server">
<asp:RadioButtonList ID="rblSettleType" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="1" Selected="True">会员</asp:ListItem>
<asp:ListItem Value="2">散客</asp:ListItem>
</asp:RadioButtonList>
</form>
</body>
</html>
