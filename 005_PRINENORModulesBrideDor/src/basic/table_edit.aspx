<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.table_edit" %>
<html>
<head><title>餐台</title></head>
<body>
<form id="Form1" runat="server">
<table>
<tr id="trEditResult" runat="server"><td colspan="2"><asp:Literal ID="litEditResult" runat="server" /></td></tr>
<tr><td>餐区</td><td><asp:DropDownList ID="ddlTableZone" runat="server" /></td></tr>
<tr><td>台号</td><td><prinenor:TextBox ID="txtTableNo" runat="server" /></td></tr>
<tr><td>台名</td><td><prinenor:TextBox ID="txtTableName" runat="server" /></td></tr>
<tr><td>座位数</td><td><prinenor:TextBox ID="txtSeatingQuantity" runat="server" /></td></tr>
<tr><td>类型</td><td><asp:DropDownList ID="ddlTableType" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<prinenor:Hint ID="Hint1" runat="server" />
<prinenor:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= flag == 1 ? "update" : "add" %>" /> <a href="tablezone_editlist.aspx">返回</a>
</form>
</body>
</html>
