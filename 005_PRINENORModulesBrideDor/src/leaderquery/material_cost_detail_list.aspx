<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.leaderquery.material_cost_detail_list" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>配料消耗明细</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<p><asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">菜品名称</asp:ListItem><asp:ListItem Value="2">配料代码</asp:ListItem><asp:ListItem Value="3">配料名称</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtKeyWords" runat="server" /> <asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <prinenor:TextBox ID="txtBeginDate" runat="server" /> - <prinenor:TextBox ID="txtEndDate" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton></p>
<asp:HiddenField ID="hfCurrPage" runat="server" />
<div id="list" data-load="PageTo">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>日期</th><th>收银单号</th><th>菜品名称</th><th>配料代码</th><th>配料名称</th><th>单位</th><th>单位成本</th><th>数量</th><th>金额</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Cost_Date") %></td><td><%# Eval("Charge_BizNo") %></td><td><%# Eval("Master_Item_Name") %></td><td><%# Eval("Item_Code") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><%# Eval("Quantity") %></td><td><%# Eval("Amount") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= pageInfo %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
