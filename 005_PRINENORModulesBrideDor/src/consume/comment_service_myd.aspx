<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.consume.comment_service_myd" %>
<html>
<head><title>服务满意度</title></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList>
<va:TextBox ID="txtBeginDate" runat="server" /> - <va:TextBox ID="txtEndDate" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<table>
<% if (dtbData != null) { %>
<tr><% foreach (System.Data.DataColumn c in dtbData.Columns) { %><th><%= c.ColumnName %></th><% } %></tr>
<% foreach (System.Data.DataRow r in dtbData.Rows) { %><tr><% foreach (object v in r.ItemArray) { %><td><%= v %></td><% } %></tr><% } } %>
</table>
</form>
</body>
</html>
