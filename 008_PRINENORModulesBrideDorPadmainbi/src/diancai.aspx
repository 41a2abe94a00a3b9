<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDorPad.mainbiz.diancai" %>
<html>
<head><title>点菜</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<% if (Request.QueryString["menu"] == "1") { %>
<asp:Repeater ID="rpFoodCategories" runat="server"><ItemTemplate><a href="#" onclick="go('category=<%# Eval("Category_Code") %>&itemtype=<%# Eval("Item_Type") %>&letter=');return false;"><%# Eval("Category_Name") %></a> </ItemTemplate></asp:Repeater>
<p><% for (char c = 'A'; c <= 'Z'; c++) { %><a href="#" onclick="go('letter=<%= c %>');return false;"><%= c %></a> <% } %><a href="#" onclick="go('letter=');return false;">全部</a></p>
<h3><a id="categoryName" runat="server"></a></h3>
<asp:Repeater ID="myRepeater" runat="server">
<ItemTemplate><%# DisplayItem(Eval("RID").ToString(), Eval("Item_Type").ToString(), Eval("Item_Code").ToString(), Eval("Item_Name").ToString(), Eval("Input_Code").ToString(), Eval("Image").ToString(), Eval("Price").ToString(), "120", "90", Eval("Stars").ToString()) %> <a href="#" data-type='<%# Eval("Item_Type") %>' data-category='<%# Eval("Category_Code") %>' data-code='<%# Eval("Item_Code") %>' data-name='<%# Eval("Item_Name") %>' data-unit='<%# Eval("Unit") %>' data-price='<%# Eval("Price") %>' onclick="addItem(this);return false;">点菜</a></ItemTemplate>
</asp:Repeater>
<% } %>
<asp:HiddenField ID="hfTableNo" runat="server" /><asp:HiddenField ID="hfItemCategory" runat="server" /><asp:HiddenField ID="hfItemType" runat="server" />
<% if (Request.QueryString["menu"] != "1") { %>
<input type="hidden" name="hfCustomerQuantity" value="1" />
<table>
<thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th><th></th></tr></thead>
<tbody id="items" data-fields="txtZuofa" data-suffix="2"></tbody>
</table>
<input type="hidden" name="hfTotalAmount2" />
<input type="button" value="下单" onclick="post('act=add', function (r) { location.href = '/modules/garnelor/mainbiz/order_manage_nav.aspx?orderno=' + r.split('|')[1]; })" />
<iframe src="diancai.aspx?menu=1&tableno=<%= Server.UrlEncode(hfTableNo.Value) %>" width="100%" height="400"></iframe>
<% } %>
</form>
</body>
</html>
