<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.leaderquery.sale_analysis_fenleixiaoshou" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>分类销售</title></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<p><asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <prinenor:TextBox ID="txtBeginDate" runat="server" /> - <prinenor:TextBox ID="txtEndDate" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /></p>
<asp:Label ID="lblHidden" runat="server" />
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>分类</th><th>销售金额</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Category_Name") %></td><td><%# Eval("TotalCharges") %></td></tr></ItemTemplate>
<FooterTemplate></table>合计：<%= TotalCharges %></FooterTemplate>
</asp:Repeater>
</form>
</body>
</html>
