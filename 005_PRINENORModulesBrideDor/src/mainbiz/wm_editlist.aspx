<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.wm_editlist" %>
<%@ Import Namespace="PRINENOR.Modules.BrideDor.Core.Enums" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>外卖单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<script>var editUrl = '../order/order_edit.aspx?orderno=';</script>
<asp:HiddenField ID="hfCurrPage" runat="server" />
<p><asp:RadioButtonList ID="rbnOrderType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rbnOrderType_SelectedIndexChanged" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">外卖</asp:ListItem><asp:ListItem Value="2">已结账外卖</asp:ListItem><asp:ListItem Value="3">已撤销外卖</asp:ListItem></asp:RadioButtonList> <asp:DropDownList ID="ddlOrderBizStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOrderBizStatus_SelectedIndexChanged" /><br />
<asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">手机号</asp:ListItem><asp:ListItem Value="2">顾客姓名</asp:ListItem><asp:ListItem Value="3">菜名</asp:ListItem><asp:ListItem Value="4">送餐地址</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtKeyWords" runat="server" /> <asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <va:TextBox ID="txtBeginDate" runat="server" /> - <va:TextBox ID="txtEndDate" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton> <a href="wm_foodstat.aspx">菜品统计</a></p>
<p>撤单原因 <asp:DropDownList ID="ddlCXReason" runat="server"><asp:ListItem Value="顾客取消">顾客取消</asp:ListItem><asp:ListItem Value="其他原因">其他原因</asp:ListItem></asp:DropDownList> 结账方式 <asp:DropDownList ID="ddlPayTypes" runat="server" /></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>单号</th><th>下单时间</th><th>顾客</th><th>手机号</th><th>地址</th><th>菜品</th><th>单价</th><th>数量</th><th>金额</th><th>做法</th><th>本单金额</th><th>状态</th><th>备注</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Order_No") %></td><td><%# Eval("Order_Date") %></td><td><%# Eval("Customer_Name") %></td><td><%# Eval("MobileNo") %></td><td><%# Eval("Address") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Price") %></td><td><%# Eval("Quantity") %></td><td><%# Eval("Amount") %></td><td><%# Eval("Zuofa") %></td><td><%# Eval("Order_Costs") %></td><td><%# OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Order_Biz_Status"))) %></td><td><%# Eval("Remark") %></td><td><%# ShowModifyIcon(Convert.ToString(Eval("Order_No")), Convert.ToString(Eval("Order_Biz_Status"))) + ShowCXIcon(Convert.ToString(Eval("Order_No")), Convert.ToString(Eval("Order_Biz_Status"))) + ShowSettleIcon(Convert.ToString(Eval("Order_No")), Convert.ToString(Eval("Order_Biz_Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table>订单数：<%= OrderCount %><%= pageInfo %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
