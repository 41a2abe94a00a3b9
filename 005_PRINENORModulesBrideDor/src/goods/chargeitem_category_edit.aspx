<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.goods.chargeitem_category_edit" %>
<html>
<head><title>项目分类</title></head>
<body>
<form id="Form1" runat="server">
<table>
<tr id="trEditResult" runat="server"><td colspan="2"><asp:Literal ID="litEditResult" runat="server" /></td></tr>
<tr><td>类型</td><td><asp:DropDownList ID="ddlItemType" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddlItemType" ErrorMessage="请选择类型" EnableClientScript="false" /></td></tr>
<tr><td>分类代码</td><td><va:TextBox ID="txtCategoryCode" runat="server" /></td></tr>
<tr><td>分类名称</td><td><va:TextBox ID="txtCategoryName" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<va:Hint ID="Hint1" runat="server" />
<va:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= flag == 1 ? "update" : "add" %>" /> <a href="chargeitem_category_editlist.aspx">返回</a>
</form>
</body>
</html>
