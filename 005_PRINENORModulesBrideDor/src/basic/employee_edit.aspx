<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.employee_edit" %>
<html>
<head><title>员工</title></head>
<body>
<form id="Form1" runat="server">
<table>
<tr id="trEditResult" runat="server"><td colspan="2"><asp:Literal ID="litEditResult" runat="server" /></td></tr>
<tr><td>门店</td><td><asp:DropDownList ID="ddlShops" runat="server" /></td></tr>
<tr><td>姓名</td><td><va:TextBox ID="txtEmployeeName" runat="server" /></td></tr>
<tr><td>输入码</td><td><va:TextBox ID="txtInputCode" runat="server" /></td></tr>
<tr><td>员工类型</td><td><asp:DropDownList ID="ddlEmployeeType" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<va:Hint ID="Hint1" runat="server" />
<va:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= flag == 1 ? "update" : "add" %>" /> <a href="employee_editlist.aspx">返回</a>
</form>
</body>
</html>
