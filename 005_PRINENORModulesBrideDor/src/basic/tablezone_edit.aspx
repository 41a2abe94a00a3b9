<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.tablezone_edit" %>
<html>
<head><title>餐区</title></head>
<body>
<form id="Form1" runat="server">
<table>
<tr id="trEditResult" runat="server"><td colspan="2"><asp:Literal ID="litEditResult" runat="server" /></td></tr>
<tr><td>餐区名称</td><td><va:TextBox ID="txtZoneName" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<va:Hint ID="Hint1" runat="server" />
<va:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= flag == 1 ? "update" : "add" %>" /> <a href="tablezone_editlist.aspx">返回</a>
</form>
</body>
</html>
