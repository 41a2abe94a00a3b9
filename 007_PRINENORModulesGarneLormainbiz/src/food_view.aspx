<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.food_view" %>
<html>
<head><title>菜品</title></head>
<body>
<form id="Form1" runat="server">
<% if (chargeItemInfo != null) { %>
<img src="/resources/pics/chargeitem/m/<%= chargeItemInfo.Image %>" alt="" />
<h3><%= chargeItemInfo.Item_Name %></h3>
<p><%= chargeItemInfo.Price %> / <%= chargeItemInfo.Unit %> <%= ShowStars(chargeItemInfo.Stars) %></p>
<p><%= chargeItemInfo.Item_Desc %></p>
<% } %>
<asp:HiddenField ID="hfTableNo" runat="server" /><asp:HiddenField ID="hfOrderNo" runat="server" />
<a href="javascript:history.back()">返回</a>
</form>
</body>
</html>
