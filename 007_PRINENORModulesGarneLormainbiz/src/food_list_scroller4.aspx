<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.food_list_scroller4" %>
<html>
<head><title>菜品</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th>分类</th><th>代码</th><th>名称</th><th>单位</th><th>单价</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Category_Code") %></td><td><%# Eval("Item_Code") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><a href="#" data-type='<%# Eval("Item_Type") %>' data-category='<%# Eval("Category_Code") %>' data-code='<%# Eval("Item_Code") %>' data-name='<%# Eval("Item_Name") %>' data-unit='<%# Eval("Unit") %>' data-price='<%# Eval("Price") %>' onclick="addItem(this);return false;">点菜</a></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater></div>
</form>
</body>
</html>
