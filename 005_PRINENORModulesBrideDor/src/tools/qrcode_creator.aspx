<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.tools.qrcode_creator" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>二维码生成</title></head>
<body>
<form id="Form1" runat="server">
<p><asp:TextBox ID="TextBox1" runat="server" /> <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="生成二维码" /></p>
<p><asp:Image ID="Image1" runat="server" /></p>
</form>
</body>
</html>
