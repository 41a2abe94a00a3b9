<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.div_res.list_layout" %>
<html>
<head><title>列表</title></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:DropDownList ID="ddlItemType" runat="server" />
<asp:DropDownList ID="ddlSearchField" runat="server" />
<asp:TextBox ID="txtKeyWords" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" />
<asp:Repeater ID="myRepeater" runat="server" />
<asp:HiddenField ID="hfCurrPage" runat="server" />
</form>
</body>
</html>
