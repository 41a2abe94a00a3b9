<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.sale_manage_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>销售分析</title></head>
<body>
<form id="Form1" runat="server">
<h3>销售分析</h3>
<ul>
<li><a href="../leaderquery/sale_analysis_nav.aspx">销售分析</a></li>
<li><a href="../leaderquery/comment_nav.aspx">顾客评价</a></li>
</ul>
</form>
</body>
</html>
