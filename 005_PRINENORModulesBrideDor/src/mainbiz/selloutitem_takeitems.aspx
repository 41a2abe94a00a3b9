<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.selloutitem_takeitems" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加沽清菜品</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="hfCurrPage" runat="server" />
<p><asp:DropDownList ID="ddlItemType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlItemType_SelectedIndexChanged" /> <asp:DropDownList ID="ddlCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCategory_SelectedIndexChanged" /> <asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">名称</asp:ListItem><asp:ListItem Value="2">代码</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtKeyWords" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /></p>
<p><input type="submit" value="加入沽清" formaction="?act=add" /></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th></th><th>代码</th><th>名称</th><th>分类</th><th>单位</th><th>单价</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="keyString" value="<%# Eval("Item_Code") %>" /></td><td><%# Eval("Item_Code") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Category_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= pageInfo %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
