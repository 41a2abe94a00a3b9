<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.order_canceled_editlist" %>
<%@ Import Namespace="PRINENOR.Modules.BrideDor.Core.Enums" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>已撤销订单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="hfCurrPage" runat="server" />
<p><asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">手机号</asp:ListItem><asp:ListItem Value="2">顾客姓名</asp:ListItem><asp:ListItem Value="3">单号</asp:ListItem><asp:ListItem Value="4">台号</asp:ListItem><asp:ListItem Value="5">序号</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtKeyWords" runat="server" /> <asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <va:TextBox ID="txtBeginDate" runat="server" /> - <va:TextBox ID="txtEndDate" runat="server" /> <asp:DropDownList ID="ddlOrderBizStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOrderBizStatus_SelectedIndexChanged" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>单号</th><th>序号</th><th>台号</th><th>就餐人数</th><th>开单时间</th><th>登记人</th><th>金额</th><th>状态</th><th>撤单时间</th><th>撤单人</th><th>撤单原因</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# "<a href=\"order_view.aspx?type=3&orderno=" + Eval("Order_No") + "\">" + Eval("Order_No") + "</a>" %></td><td><%# Eval("Order_SequenceNo") %></td><td><%# Eval("Table_No") %></td><td><%# Eval("Customer_Quantity") %></td><td><%# Eval("Order_Date") %></td><td><%# Eval("OrderMan_Name") %></td><td><%# Eval("Order_Costs") %></td><td><%# OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Order_Biz_Status"))) %></td><td><%# Eval("Cx_Date") %></td><td><%# Eval("Cx_Operator_Name") %></td><td><%# Eval("Cx_Reason") %></td><td><%# ShowCXIcon(Convert.ToString(Eval("Order_No")), Convert.ToString(Eval("Order_Biz_Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table>合计：<%= TotalCosts %><%= pageInfo %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
