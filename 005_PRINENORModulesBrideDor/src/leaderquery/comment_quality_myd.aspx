<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.leaderquery.comment_quality_myd" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>味道满意度</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<p><asp:DropDownList ID="ddlCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCategory_SelectedIndexChanged" /> <asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <prinenor:TextBox ID="txtBeginDate" runat="server" /> - <prinenor:TextBox ID="txtEndDate" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>项目代码</th><th>项目名称</th><th>满意人次</th><th>满意比例</th><th>一般人次</th><th>一般比例</th><th>不满意人次</th><th>不满意比例</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Item_Code") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("A") %></td><td><%# Eval("AP") %></td><td><%# Eval("B") %></td><td><%# Eval("BP") %></td><td><%# Eval("C") %></td><td><%# Eval("CP") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
