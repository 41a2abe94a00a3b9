<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.food_importerrors" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>导入失败明细</title></head>
<body>
<form id="Form1" runat="server">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>名称</th><th>导入失败原因</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("名称") %></td><td><%# Eval("导入失败原因") %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</form>
</body>
</html>
