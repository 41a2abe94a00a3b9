<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.goods.list_template" %>
<html>
<head><title>商品/服务项目</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:DropDownList ID="ddlItemType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlItemType_SelectedIndexChanged" />
<asp:DropDownList ID="ddlCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCategory_SelectedIndexChanged" />
<asp:DropDownList ID="ddlChargeItemStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlChargeItemStatus_SelectedIndexChanged" />
<asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">名称</asp:ListItem><asp:ListItem Value="2">代码</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtKeyWords" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton>
<a href="chargeitem_edit.aspx?shopcode=<%= hfShopCode.Value %>">新增</a>
<input type="button" value="删除" onclick="listAct('Del', '', '确定删除吗？')" />
<input type="button" value="启用" onclick="listAct('Enable')" />
<input type="button" value="停用" onclick="listAct('Disable')" />
<input type="button" value="转为全局" onclick="listAct('ConvertToGlobal')" />
<div id="list"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th></th><th>代码</th><th>名称</th><th>输入码</th><th>类型</th><th>分类</th><th>单位</th><th>单价</th><th>状态</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value='<%# Eval("RID") %>' /></td><td><%# Eval("Item_Code") %></td><td><a href='chargeitem_edit.aspx?RID=<%# Eval("RID") %>'><%# Eval("Item_Name") %></a></td><td><%# Eval("Input_Code") %></td><td><%# Eval("Item_Type") %></td><td><%# Eval("Category_Code") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><%# Eval("Status") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %><%= pageInfo %></FooterTemplate>
</asp:Repeater></div>
<asp:HiddenField ID="hfCurrPage" runat="server" /><asp:HiddenField ID="hfShopCode" runat="server" />
</form>
</body>
</html>
