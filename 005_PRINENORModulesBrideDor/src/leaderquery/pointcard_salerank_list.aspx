<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.leaderquery.pointcard_salerank_list" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>计次卡销售排行</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<p><asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <va:TextBox ID="txtBeginDate" runat="server" /> - <va:TextBox ID="txtEndDate" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>计次卡</th><th>销售金额</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("PointCard_Name") %></td><td><%# Eval("TotalCharges") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
