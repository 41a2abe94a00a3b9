<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.goods.chargeitem_category_editlist" %>
<html>
<head><title>项目分类</title><script src="/resources/js/pages.js"></script><script>var editUrl = 'chargeitem_category_edit.aspx?categoryCode=';</script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<a href="chargeitem_category_edit.aspx">新增</a>
<input type="button" value="启用" onclick="listAct('Enable')" />
<input type="button" value="停用" onclick="listAct('Disable')" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th></th><th>分类代码</th><th>分类名称</th><th>类型</th><th>状态</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value='<%# Eval("Category_Code") %>' /></td><td><%# Eval("Category_Code") %></td><td><%# Eval("Category_Name") %></td><td><%# Eval("Item_Type") %></td><td><%# Eval("Status") %></td><td><%# ShowEditIcon(Eval("Category_Code").ToString(), Eval("Is_SysDefine").ToString()) %> <%# ShowDeleteIcon(Eval("Category_Code").ToString(), Eval("Is_SysDefine").ToString()) %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater></div>
</form>
</body>
</html>
