<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.memberlevel_editlist" %>
<html>
<head><title>会员级别</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<a href="memberlevel_edit.aspx">新增</a>
<input type="button" value="删除" onclick="listAct('Del', '', '确定删除吗？')" />
<input type="button" value="启用" onclick="listAct('Enable')" />
<input type="button" value="停用" onclick="listAct('Disable')" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th></th><th>级别代码</th><th>级别名称</th><th>级别值</th><th>默认</th><th>状态</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value='<%# Eval("Level_Code") %>' /></td><td><a href='memberlevel_edit.aspx?levelCode=<%# Eval("Level_Code") %>'><%# Eval("Level_Code") %></a></td><td><%# Eval("Level_Name") %></td><td><%# Eval("Level_Value") %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.MemberLevelConverter.IsDefaultConverter.Convert_Value_ToText(Convert.ToString(Eval("Is_Default"))) %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.MemberLevelConverter.StatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater></div>
</form>
</body>
</html>
