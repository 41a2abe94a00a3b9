<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.default_" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>快餐管理</title></head>
<body>
<form id="Form1" runat="server">
<h3>快餐管理</h3>
<ul>
<li><a href="master_nav.aspx">基础管理</a></li>
<li><a href="consumecharge_manage_nav.aspx">收银管理</a></li>
<li><a href="dayaccount_manage_nav.aspx">交班日结</a></li>
<li><a href="member_manage_nav.aspx">会员管理</a></li>
<li><a href="sale_manage_nav.aspx">销售分析</a></li>
<li><a href="stock_manage_nav.aspx">库存管理</a></li>
<li><a href="wm_manage_nav.aspx">外卖管理</a></li>
<li><a href="system_manage_nav.aspx">系统管理</a></li>
<li><a href="../welcome_v2.aspx">首页</a></li>
</ul>
</form>
</body>
</html>
