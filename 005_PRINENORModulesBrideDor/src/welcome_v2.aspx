<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.welcome_v2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>首页</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<table border="1">
<tr><th></th><th>前日</th><th>昨日</th></tr>
<tr><td>店内开单笔数</td><td id="stat_qr_dnkdbs"></td><td id="stat_zr_dnkdbs"></td></tr>
<tr><td>店内收银金额</td><td id="stat_qr_dnsyje"></td><td id="stat_zr_dnsyje"></td></tr>
<tr><td>外卖开单笔数</td><td id="stat_qr_wmkdbs"></td><td id="stat_zr_wmkdbs"></td></tr>
<tr><td>外卖收银金额</td><td id="stat_qr_wmsyje"></td><td id="stat_zr_wmsyje"></td></tr>
<tr><td>自由收银金额</td><td id="stat_qr_zysyje"></td><td id="stat_zr_zysyje"></td></tr>
<tr><td>新增会员</td><td id="stat_qr_xzhy"></td><td id="stat_zr_xzhy"></td></tr>
<tr><td>充值收款</td><td id="stat_qr_czsk"></td><td id="stat_zr_czsk"></td></tr>
<tr><td>消费收款</td><td id="stat_qr_xfsk"></td><td id="stat_zr_xfsk"></td></tr>
<tr><td>计次卡收款</td><td id="stat_qr_ccsk"></td><td id="stat_zr_ccsk"></td></tr>
<tr><td>会员提现</td><td id="stat_qr_hytx"></td><td id="stat_zr_hytx"></td></tr>
<tr><td>现金收款</td><td id="stat_qr_xyjy"></td><td id="stat_zr_xyjy"></td></tr>
</table>
<p>今日生日会员：<span id="stat_hysrsl"></span></p>
<script>window.addEventListener('load', loadWelcomeStat);</script>
</form>
</body>
</html>
