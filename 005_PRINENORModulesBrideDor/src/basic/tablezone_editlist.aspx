<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.tablezone_editlist" %>
<html>
<head><title>餐区</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<a href="tablezone_edit.aspx">新增餐区</a> <a href="table_edit.aspx">新增餐台</a>
<input type="button" value="删除" onclick="listAct('Del', '', '确定删除吗？')" />
<input type="button" value="启用" onclick="listAct('Enable')" />
<input type="button" value="停用" onclick="listAct('Disable')" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th></th><th>餐区代码</th><th>餐区名称</th><th>状态</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value='<%# Eval("Zone_Code") %>' /></td><td><a href='tablezone_edit.aspx?zonecode=<%# Eval("Zone_Code") %>'><%# Eval("Zone_Code") %></a></td><td><%# Eval("Zone_Name") %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.DictDataStatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater></div>
</form>
</body>
</html>
