<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.order_edit_addfood" %>
<html>
<head><title>加菜</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:Repeater ID="rpFoodCategories" runat="server"><ItemTemplate><a href="#" onclick="go('category=<%# Eval("Category_Code") %>&itemtype=<%# Eval("Item_Type") %>&letter=');return false;"><%# Eval("Category_Name") %></a> </ItemTemplate></asp:Repeater>
<p><% for (char c = 'A'; c <= 'Z'; c++) { %><a href="#" onclick="go('letter=<%= c %>');return false;"><%= c %></a> <% } %><a href="#" onclick="go('letter=');return false;">全部</a></p>
<h3><a id="categoryName" runat="server"></a></h3>
<div data-cart="order_edit_addedfood.aspx"><asp:Repeater ID="myRepeater" runat="server">
<ItemTemplate><div><%# ShowItemImage(Eval("Image").ToString(), "120", "90") %> <%# Eval("Item_Name") %> <%# Eval("Price") %> <%# ShowStars(Convert.ToInt32(Eval("Stars"))) %> <a href="#" data-type='<%# Eval("Item_Type") %>' data-category='<%# Eval("Category_Code") %>' data-code='<%# Eval("Item_Code") %>' data-name='<%# Eval("Item_Name") %>' data-unit='<%# Eval("Unit") %>' data-price='<%# Eval("Price") %>' onclick="addItem(this);return false;">点菜</a></div></ItemTemplate>
</asp:Repeater></div>
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfTableNo" runat="server" /><asp:HiddenField ID="hfItemCategory" runat="server" /><asp:HiddenField ID="hfItemType" runat="server" />
</form>
</body>
</html>
