<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.dayaccount_manage_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>交班日结</title></head>
<body>
<form id="Form1" runat="server">
<h3>交班日结</h3>
<ul>
<li><a href="../consume/charge_editlist_kc.aspx">收银记录</a></li>
</ul>
</form>
</body>
</html>
