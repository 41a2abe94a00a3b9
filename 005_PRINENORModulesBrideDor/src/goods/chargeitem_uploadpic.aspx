<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.goods.chargeitem_edit_uploadpic" %>
<html>
<head><title>上传图片</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server" enctype="multipart/form-data">
<asp:Label ID="lblFormTitle" runat="server" Text="上传图片" />
<table><tr id="trEditResult" runat="server"><td><asp:Literal ID="litEditResult" runat="server" /></td></tr></table>
<input type="file" id="upFileObj" runat="server" />
<asp:Button ID="Button1" runat="server" Text="上传" OnClick="UpLoad" />
<asp:Label ID="lblUploadInfo" runat="server" />
</form>
</body>
</html>
