<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.leaderquery.comment_nav_metro_sample" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>顾客点评</title></head>
<body>
<form id="Form1" runat="server">
<h3>顾客点评</h3>
<ul>
<li><a href="comment_editlist.aspx">顾客点评明细</a></li>
<li><a href="comment_quality_myd.aspx">味道满意度</a></li>
<li><a href="comment_price_myd.aspx">价格满意度</a></li>
<li><a href="comment_fenliang_myd.aspx">份量满意度</a></li>
<li><a href="../consume/comment_zonghe_myd.aspx">综合满意度</a></li>
<li><a href="../consume/comment_service_myd.aspx">服务满意度</a></li>
<li><a href="../consume/comment_waittime_myd.aspx">候餐时间满意度</a></li>
</ul>
</form>
</body>
</html>
