<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDorPad.mainbiz.order_edit_addfood" %>
<html>
<head><title>加菜</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<% if (Request.QueryString["menu"] != "1") { %>
<asp:Repeater ID="rpOldOrderItems" runat="server">
<HeaderTemplate><table><tr><th>已点菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Item_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><%# Eval("Quantity") %></td><td><%# Eval("Zuofa") %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<% } else { %>
<asp:Repeater ID="rpFoodCategories" runat="server"><ItemTemplate><a href="#" onclick="go('category=<%# Eval("Category_Code") %>&itemtype=<%# Eval("Item_Type") %>&letter=');return false;"><%# Eval("Category_Name") %></a> </ItemTemplate></asp:Repeater>
<p><% for (char c = 'A'; c <= 'Z'; c++) { %><a href="#" onclick="go('letter=<%= c %>');return false;"><%= c %></a> <% } %><a href="#" onclick="go('letter=');return false;">全部</a></p>
<h3><a id="categoryName" runat="server"></a></h3>
<asp:Repeater ID="myRepeater" runat="server">
<ItemTemplate><div><%# Eval("Item_Name") %> <%# Eval("Price") %>/<%# Eval("Unit") %> <a href="#" data-type='<%# Eval("Item_Type") %>' data-category='<%# Eval("Category_Code") %>' data-code='<%# Eval("Item_Code") %>' data-name='<%# Eval("Item_Name") %>' data-unit='<%# Eval("Unit") %>' data-price='<%# Eval("Price") %>' onclick="addItem(this);return false;">点菜</a></div></ItemTemplate>
</asp:Repeater>
<% } %>
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfTableNo" runat="server" /><asp:HiddenField ID="hfDataVersionNum" runat="server" />
<asp:HiddenField ID="hfItemCategory" runat="server" /><asp:HiddenField ID="hfItemType" runat="server" />
<% if (Request.QueryString["menu"] != "1") { %>
<table>
<thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th><th></th></tr></thead>
<tbody id="items" data-fields="txtZuofa" data-suffix="2"></tbody>
</table>
<input type="hidden" name="hfTotalAmount2" />
<input type="button" value="提交加菜" onclick="post('act=addnew')" />
<iframe src="order-edit-addfood.aspx?menu=1&orderno=<%= Server.UrlEncode(hfKey.Value) %>" width="100%" height="400"></iframe>
<% } %>
</form>
</body>
</html>
