<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.datasrc.get_chargeitems" %>
<html>
<head><title>选择项目</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:DropDownList ID="ddlItemType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlItemType_SelectedIndexChanged" />
<asp:DropDownList ID="ddlCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCategory_SelectedIndexChanged" />
<asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">名称</asp:ListItem><asp:ListItem Value="2">代码</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtKeyWords" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<input type="submit" value="添加选中项目" formaction="?act=add" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th></th><th>代码</th><th>名称</th><th>类型</th><th>单位</th><th>单价</th><th>状态</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="keyString" value='<%# Eval("Item_Code") %>' /></td><td><%# Eval("Item_Code") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Item_Type") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><%# Eval("Status") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %><%= pageInfo %></FooterTemplate>
</asp:Repeater></div>
<asp:HiddenField ID="hfCurrPage" runat="server" />
</form>
</body>
</html>
