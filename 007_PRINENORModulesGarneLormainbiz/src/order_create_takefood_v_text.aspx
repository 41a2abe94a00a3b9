<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.order_create_takefood_v_text" %>
<html>
<head><title>点菜</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Repeater ID="rpFoodCategories" runat="server"><ItemTemplate><a href="#" onclick="go('category=<%# Eval("Category_Code") %>&itemtype=<%# Eval("Item_Type") %>&letter=');return false;"><%# Eval("Category_Name") %></a> </ItemTemplate></asp:Repeater>
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table></HeaderTemplate>
<ItemTemplate><tr><td><%# ShowLetterIndex(Eval("Input_Code").ToString()) %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Price") %>/<%# Eval("Unit") %></td><td><a href="#" data-type='<%# Eval("Item_Type") %>' data-category='<%# Eval("Category_Code") %>' data-code='<%# Eval("Item_Code") %>' data-name='<%# Eval("Item_Name") %>' data-unit='<%# Eval("Unit") %>' data-price='<%# Eval("Price") %>' onclick="addItem(this);return false;">点菜</a></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater></div>
<asp:HiddenField ID="hfTableNo" runat="server" />
</form>
</body>
</html>
