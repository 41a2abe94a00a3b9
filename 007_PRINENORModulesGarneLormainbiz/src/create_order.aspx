<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.create_order" %>
<html>
<head><title>开台</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
台号 <%= hfTableNo.Value %> 预订 <asp:Label ID="lblAppointmentInfo" runat="server" />
人数 <asp:DropDownList ID="ddlCustomerQuantity" runat="server" />
<asp:HiddenField ID="hfTableNo" runat="server" />
<input type="button" value="开台点菜" onclick="post('act=checktable', function () { location.href = 'neworder_edit.aspx?tableno=' + encodeURIComponent(document.forms[0].hfTableNo.value); })" />
</form>
</body>
</html>
