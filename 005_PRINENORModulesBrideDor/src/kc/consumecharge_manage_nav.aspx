<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.consumecharge_manage_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>收银管理</title></head>
<body>
<form id="Form1" runat="server">
<h3>收银管理</h3>
<ul>
<li><a href="../consume/charge_kc_v2.aspx">快餐收银</a></li>
<li><a href="../consume/quickcharge.aspx">快速收银</a></li>
<li><a href="../consume/charge_free_v2.aspx">自由收银</a></li>
<li><a href="../consume/charge_editlist_kc.aspx">收银记录</a></li>
</ul>
</form>
</body>
</html>
