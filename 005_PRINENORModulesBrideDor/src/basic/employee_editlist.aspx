<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.employee_editlist" %>
<html>
<head><title>员工</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:DropDownList ID="ddlShops" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShops_SelectedIndexChanged" />
<asp:DropDownList ID="ddlEmployeeStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEmployeeStatus_SelectedIndexChanged" />
<asp:DropDownList ID="ddlEmployeeType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEmployeeType_SelectedIndexChanged" />
<asp:TextBox ID="txtKeyWords" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton>
<a href="employee_edit.aspx">新增</a>
<input type="button" value="在职" onclick="listAct('SetOnTheJob')" />
<input type="button" value="离职" onclick="listAct('SetDimission')" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th></th><th>编号</th><th>姓名</th><th>输入码</th><th>门店</th><th>类型</th><th>状态</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value='<%# Eval("Employee_Code") %>' /></td><td><a href='employee_edit.aspx?employeecode=<%# Eval("Employee_Code") %>'><%# Eval("Employee_Code") %></a></td><td><%# Eval("Employee_Name") %></td><td><%# Eval("Input_Code") %></td><td><%# Eval("Shop_Name") %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.EmployeeTypeConverter.Convert_Value_ToText(Convert.ToString(Eval("Employee_Type"))) %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.EmployeeStatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %><%= pageInfo %></FooterTemplate>
</asp:Repeater></div>
<asp:HiddenField ID="hfCurrPage" runat="server" />
</form>
</body>
</html>
