<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.leaderquery.sale_analysis_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>销售分析</title></head>
<body>
<form id="Form1" runat="server">
<h3>销售分析</h3>
<ul>
<li><a href="sale_analysis_fenleixiaoshou.aspx">分类销售</a></li>
<li><a href="sale_analysis_xiangmuxiaoshou.aspx">项目销售</a></li>
<li><a href="sale_analysis_fukuanfangshi.aspx">付款方式</a></li>
<li><a href="sale_jingyingqushi_byday.aspx">经营趋势(按日)</a></li>
<li><a href="sale_jingyingqushi_month.aspx">经营趋势(按月)</a></li>
<li><a href="sale_xiaofeidangci.aspx">消费档次</a></li>
<li><a href="sale_xiaofeishiduan.aspx">消费时段</a></li>
<li><a href="sale_yongcanshichang.aspx">用餐时长</a></li>
<li><a href="pointcard_salerank_list.aspx">计次卡销售排行</a></li>
</ul>
</form>
</body>
</html>
