<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.unit_editlist" %>
<html>
<head><title>单位</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:TextBox ID="txtKeyWords" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<a href="unit_edit.aspx">新增</a>
<input type="button" value="删除" onclick="listAct('Del', '', '确定删除吗？')" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th></th><th>单位名称</th><th>输入码</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value='<%# Eval("RID") %>' /></td><td><a href='unit_edit.aspx?rid=<%# Eval("RID") %>'><%# Eval("Unit_Name") %></a></td><td><%# Eval("Input_Code") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %><%= pageInfo %></FooterTemplate>
</asp:Repeater></div>
<asp:HiddenField ID="hfCurrPage" runat="server" />
</form>
</body>
</html>
