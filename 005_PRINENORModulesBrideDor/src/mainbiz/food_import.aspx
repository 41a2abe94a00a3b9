<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.food_import" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜品导入</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td>Excel文件</td><td><asp:FileUpload ID="fuFile" runat="server" /> <asp:Button ID="btnCheckData" runat="server" OnClick="btnCheckData_Click" Text="检查数据" /></td></tr>
<tr><td>导入到</td><td><asp:DropDownList ID="ddlImportOption" runat="server"><asp:ListItem Value="1">全局菜品</asp:ListItem><asp:ListItem Value="2">本店菜品</asp:ListItem></asp:DropDownList> <asp:Button ID="btnSubmit" runat="server" OnClick="btnSubmit_Click" Text="导入" /></td></tr>
<tr id="tr_note" runat="server" visible="false"><td colspan="2"><asp:Label ID="lblNote" runat="server" /></td></tr>
</table>
</form>
</body>
</html>
