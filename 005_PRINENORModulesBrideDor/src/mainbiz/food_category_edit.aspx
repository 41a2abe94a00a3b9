<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.food_category_edit" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜品分类</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<table>
<tr id="trEditResult" runat="server"><td colspan="2"><asp:Literal ID="litEditResult" runat="server" /></td></tr>
<tr><td>分类名称</td><td><prinenor:TextBox ID="txtCategoryName" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<prinenor:Hint ID="Hint1" runat="server" />
<prinenor:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= flag == 1 ? "update" : "add" %>" />
</form>
</body>
</html>
