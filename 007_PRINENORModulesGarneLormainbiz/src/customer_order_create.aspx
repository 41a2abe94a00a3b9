<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.customer_order_create" %>
<html>
<head><title>开台点餐</title></head>
<body>
<form id="Form1" runat="server">
餐台 <asp:DropDownList ID="ddlTableNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTableNo_SelectedIndexChanged" />
预订 <asp:Label ID="lblAppointmentInfo" runat="server" />
人数 <asp:DropDownList ID="ddlCustomerQuantity" runat="server" />
<asp:HiddenField ID="hfTableNo" runat="server" />
<asp:Button ID="btnNext" runat="server" Text="下一步" OnClick="btnNext_Click" />
</form>
</body>
</html>
