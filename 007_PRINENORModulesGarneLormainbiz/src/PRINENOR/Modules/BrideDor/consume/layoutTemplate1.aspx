<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.consume.layoutTemplate1" %>
<html>
<head><title>门店等位条数设定</title></head>
<body>
<form id="Form1" runat="server">
</form>
</body>
</html>
