<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.member_manage_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员管理</title></head>
<body>
<form id="Form1" runat="server">
<h3>会员管理</h3>
<ul>
<li><a href="../member/member_editlist.aspx">会员</a></li>
<li><a href="../basic/memberlevel_editlist.aspx">会员级别</a></li>
<li><a href="../pointcard/pointcard_sale_fixed.aspx">计次卡销售(固定)</a></li>
<li><a href="../pointcard/pointcard_sale_free.aspx">计次卡销售(自由)</a></li>
<li><a href="../leaderquery/pointcard_salerank_list.aspx">计次卡销售排行</a></li>
</ul>
</form>
</body>
</html>
