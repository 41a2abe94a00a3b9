<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.unit_edit" %>
<html>
<head><title>单位</title></head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td>单位名称</td><td><va:TextBox ID="txtUnitName" runat="server" /></td></tr>
<tr><td>输入码</td><td><va:TextBox ID="txtInputCode" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<va:Hint ID="Hint1" runat="server" />
<va:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= flag == 1 ? "update" : "add" %>" /> <a href="unit_editlist.aspx">返回</a>
</form>
</body>
</html>
