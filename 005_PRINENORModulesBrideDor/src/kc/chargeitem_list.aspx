<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.chargeitem_list" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜谱</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="hfShopCode" runat="server" />
<p>
<a href="?">全部</a>
<asp:Repeater ID="rpFoodCategories" runat="server"><ItemTemplate><a href="?category=<%# Eval("Category_Code") %>"><%# Eval("Category_Name") %></a> </ItemTemplate></asp:Repeater>
</p>
<p>
<asp:TextBox ID="txtKeyWords" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton>
</p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>图片</th><th>代码</th><th>名称</th><th>分类</th><th>单位</th><th>单价</th><th>星级</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# ShowItemImage(Convert.ToString(Eval("Image")), "60", "45") %></td><td><%# Eval("Item_Code") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Category_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><%# ShowStars(Convert.ToInt32(Eval("Stars"))) %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
