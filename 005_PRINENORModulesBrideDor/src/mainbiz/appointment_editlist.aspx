<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.appointment_editlist" %>
<%@ Import Namespace="PRINENOR.Modules.BrideDor.Core.Enums" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订台登记</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="hfCurrPage" runat="server" />
<p><asp:DropDownList ID="ddlStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlStatus_SelectedIndexChanged" /> 预订日期 <asp:DropDownList ID="ddlAppointmentDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <prinenor:TextBox ID="txtAppointmentBeginDate" runat="server" /> - <prinenor:TextBox ID="txtAppointmentEndDate" runat="server" /> <asp:DropDownList ID="ddlTimespan" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTimespan_SelectedIndexChanged" /><br />
<asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">手机号</asp:ListItem><asp:ListItem Value="2">顾客姓名</asp:ListItem><asp:ListItem Value="3">台号</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtKeyWords" runat="server" /> 登记日期 <asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <prinenor:TextBox ID="txtBeginDate" runat="server" /> - <prinenor:TextBox ID="txtEndDate" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton></p>
<p>撤销原因 <asp:DropDownList ID="ddlCXReason" runat="server"><asp:ListItem Value="顾客取消">顾客取消</asp:ListItem><asp:ListItem Value="其他原因">其他原因</asp:ListItem></asp:DropDownList></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>登记时间</th><th>登记人</th><th>顾客</th><th>手机号</th><th>台号</th><th>人数</th><th>预订日期</th><th>预订时间</th><th>状态</th><th>备注</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Order_Date") %></td><td><%# Eval("OrderMan_Name") %></td><td><%# Eval("Customer_Name") %></td><td><%# Eval("MobileNo") %></td><td><%# Eval("Table_No") %></td><td><%# Eval("Customer_Quantity") %></td><td><%# Eval("Appointment_Date") %></td><td><%# AppointmentConverter.TimespanConverter.Convert_Value_ToText(Convert.ToString(Eval("Appointment_Timespan"))) %></td><td><%# AppointmentConverter.StatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Status"))) %></td><td><%# Eval("Remark") %></td><td><%# ShowCXIcon(Convert.ToString(Eval("RID")), Convert.ToString(Eval("Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table><%= pageInfo %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
