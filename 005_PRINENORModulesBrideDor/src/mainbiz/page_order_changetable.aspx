<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.order_changetable" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>换台</title></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfKey" runat="server" />
<asp:HiddenField ID="hfOldTableNo" runat="server" />
<p>原台号 <asp:TextBox ID="txtOldTableNo" runat="server" /> 就餐人数 <asp:TextBox ID="txtCustomerQuantity" runat="server" /></p>
<p>换到：</p>
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th></th><th>台号</th><th>台名</th><th>座位数</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# "<input type=\"radio\" name=\"rdTable\" value=\"" + Eval("Table_No") + "\" />" %></td><td><%# Eval("Table_No") %></td><td><%# Eval("Table_Name") %></td><td><%# Eval("Seating_Quantity") %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<input type="submit" value="换台" formaction="?act=save" />
</form>
</body>
</html>
