<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.order_mergetable_cx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>取消并台</title></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfKey" runat="server" />
<asp:HiddenField ID="hfOldTableNo" runat="server" />
<p>台号 <asp:TextBox ID="txtOldTableNo" runat="server" /> 就餐人数 <asp:TextBox ID="txtCustomerQuantity" runat="server" /> 并台 <asp:Label ID="lblSubTableNos" runat="server" /></p>
<input type="submit" value="取消并台" formaction="?act=save" />
</form>
</body>
</html>
