<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.gift.gift_importerrors" %>
<html>
<head><title>礼品导入失败明细</title></head>
<body>
<form id="Form1" runat="server">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table></HeaderTemplate>
<ItemTemplate><tr><td><%# string.Join("</td><td>", ((System.Data.DataRowView)Container.DataItem).Row.ItemArray) %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</form>
</body>
</html>
