<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.memberlevel_edit" %>
<html>
<head><title>会员级别</title></head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td>级别代码</td><td><va:TextBox ID="txtLevelCode" runat="server" /></td></tr>
<tr><td>级别名称</td><td><va:TextBox ID="txtLevelName" runat="server" /></td></tr>
<tr><td>级别值</td><td><va:TextBox ID="txtLevelValue" runat="server" /></td></tr>
<tr><td>默认级别</td><td><asp:CheckBox ID="ckbIsDefault" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<va:Hint ID="Hint1" runat="server" />
<va:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= flag == 1 ? "update" : "add" %>" /> <a href="memberlevel_editlist.aspx">返回</a>
</form>
</body>
</html>
