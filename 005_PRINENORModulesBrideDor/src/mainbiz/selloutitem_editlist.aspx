<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.selloutitem_editlist" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>沽清</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="hfCurrPage" runat="server" />
<p><asp:TextBox ID="txtKeyWords" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <a href="selloutitem_takeitems.aspx">添加沽清菜品</a> <input type="button" value="删除" onclick="listAct('Del', '', '确定删除吗？')" /></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th></th><th>代码</th><th>名称</th><th>单位</th><th>单价</th><th>沽清时间</th><th>操作人</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value="<%# Eval("RID") %>" /></td><td><%# Eval("Item_Code") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><%# Eval("Operate_Date") %></td><td><%# Eval("Operator_Name") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= pageInfo %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
