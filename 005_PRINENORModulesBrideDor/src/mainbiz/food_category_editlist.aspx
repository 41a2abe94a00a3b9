<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.food_category_editlist" %>
<%@ Import Namespace="PRINENOR.Modules.BrideDor.Core.Enums" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜品分类</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><a href="food_category_edit.aspx">新增分类</a> <input type="button" value="删除" onclick="listAct('Del', '', '确定删除吗？')" /> <input type="button" value="启用" onclick="listAct('Enable')" /> <input type="button" value="禁用" onclick="listAct('Disable')" /></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th></th><th>代码</th><th>名称</th><th>状态</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value="<%# Eval("Category_Code") %>" /></td><td><%# Eval("Category_Code") %></td><td><%# Eval("Category_Name") %></td><td><%# Eval("Status") %></td><td><%# "<a href=\"food_category_edit.aspx?categoryCode=" + Eval("Category_Code") + "\">修改</a>" %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
