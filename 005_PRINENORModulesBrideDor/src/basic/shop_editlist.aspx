<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.shop_editlist" %>
<html>
<head><title>门店</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:DropDownList ID="ddlShopStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShopStatus_SelectedIndexChanged" />
<asp:TextBox ID="txtKeyWords" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<a href="shop_edit.aspx">新增</a>
<input type="button" value="启用" onclick="listAct('Enable')" />
<input type="button" value="停用" onclick="listAct('Disable')" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th></th><th>门店编号</th><th>门店名称</th><th>输入码</th><th>状态</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value='<%# Eval("Shop_Code") %>' /></td><td><a href='shop_edit.aspx?shopcode=<%# Eval("Shop_Code") %>'><%# Eval("Shop_Code") %></a></td><td><%# Eval("Shop_Name") %></td><td><%# Eval("Input_Code") %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.ShopStatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %><%= pageInfo %></FooterTemplate>
</asp:Repeater></div>
<asp:HiddenField ID="hfCurrPage" runat="server" />
</form>
</body>
</html>
