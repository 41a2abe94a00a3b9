<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.gift.gift_import" %>
<html>
<head><title>礼品导入</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server" enctype="multipart/form-data">
Excel文件 <asp:FileUpload ID="fuFile" runat="server" />
<asp:Button ID="btnCheckData" runat="server" Text="校验数据" OnClick="btnCheckData_Click" />
<asp:DropDownList ID="ddlImportOption" runat="server"><asp:ListItem Value="1">全局</asp:ListItem><asp:ListItem Value="2">本店</asp:ListItem></asp:DropDownList>
<asp:Button ID="btnSubmit" runat="server" Text="导入" OnClick="btnSubmit_Click" />
<table><tr id="tr_note" runat="server" visible="false"><td><asp:Label ID="lblNote" runat="server" /></td></tr></table>
</form>
</body>
</html>
