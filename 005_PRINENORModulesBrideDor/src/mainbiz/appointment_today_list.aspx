<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.appointment_today_list" %>
<%@ Import Namespace="PRINENOR.Modules.BrideDor.Core.Enums" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>今日订台</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="hfCurrPage" runat="server" />
<p><asp:DropDownList ID="ddlStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlStatus_SelectedIndexChanged" /> <asp:DropDownList ID="ddlTimespan" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTimespan_SelectedIndexChanged" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton></p>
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
