<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDorPad.mainbiz.order_edit_removefood" %>
<html>
<head><title>退菜</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfDataVersionNum" runat="server" /><asp:HiddenField ID="hfTableNo" runat="server" />
<table>
<thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th></th></tr></thead>
<tbody id="items">
<% if (orderInfo != null) foreach (var it in orderInfo.OrderItems) { %>
<tr><td><%= it.Item_Name %><input type="hidden" name="hfItemType" value="<%= it.Item_Type %>" /><input type="hidden" name="hfItemCategory" value="<%= it.Item_Category %>" /><input type="hidden" name="hfItemName" value="<%= it.Item_Name %>" /><input type="hidden" name="hfItemCode" value="<%= it.Item_Code %>" /><input type="hidden" name="hfUnit" value="<%= it.Unit %>" /><input type="hidden" name="hfPrice" value="<%= it.Price %>" /><input type="hidden" name="hfAmount" value="<%= it.Amount %>" /><input type="hidden" name="hfDonate" value="<%= it.Donate_Flag %>" /><input type="hidden" name="hfRID" value="<%= it.RID %>" /></td><td><%= it.Unit %></td><td><%= it.Price %></td><td><input name="txtQuantity" value="<%= it.Quantity %>" data-q="<%= it.Quantity %>" size="4" onchange="sumItems()" /></td><td><select name="hfRowState" onchange="sumItems()"><option value="1">保留</option><option value="0">退菜</option></select></td></tr>
<% } %>
</tbody>
</table>
<input type="hidden" name="hfTotalAmount" />
<input type="submit" value="退菜" formaction="?act=update" />
</form>
</body>
</html>
