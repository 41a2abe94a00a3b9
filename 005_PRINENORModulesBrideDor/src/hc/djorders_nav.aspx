<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.hc.djorders_nav" %>
<html>
<head><title>后厨</title></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfOrderListPageURL" runat="server" Value="djorder_list.aspx" />
<a href="djorder_list.aspx">单子列表</a>
<a href="djorder_stat.aspx">单子统计</a>
<a href="order_change_list.aspx">加菜单</a>
<a href="order_remindmsgs.aspx">催单</a>
</form>
</body>
</html>
