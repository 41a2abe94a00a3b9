<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.leaderquery.sale_xiaofeidangci" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>消费档次</title></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<p><asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <prinenor:TextBox ID="txtBeginDate" runat="server" /> - <prinenor:TextBox ID="txtEndDate" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /></p>
<asp:Label ID="lblHidden" runat="server" />
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><% if (dtbData != null) foreach (System.Data.DataColumn c in dtbData.Columns) { %><th><%= c.ColumnName %></th><% } %></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# string.Join("</td><td>", ((System.Data.DataRowView)Container.DataItem).Row.ItemArray) %></td></tr></ItemTemplate>
<FooterTemplate></table>合计：<%= TotalCount %></FooterTemplate>
</asp:Repeater>
</form>
</body>
</html>
