<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.tools.tools_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>工具</title></head>
<body>
<form id="Form1" runat="server">
<h3>工具</h3>
<ul>
<li><a href="qrcode_creator.aspx">二维码生成</a></li>
</ul>
</form>
</body>
</html>
