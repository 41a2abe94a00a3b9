<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.food_editlist" %>
<%@ Import Namespace="PRINENOR.Modules.BrideDor.Core.Enums" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜品字典</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="hfShopCode" runat="server" />
<asp:HiddenField ID="hfCurrPage" runat="server" />
<p><asp:DropDownList ID="ddlItemType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlItemType_SelectedIndexChanged" /> <asp:DropDownList ID="ddlCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCategory_SelectedIndexChanged" /> <asp:DropDownList ID="ddlChargeItemStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlChargeItemStatus_SelectedIndexChanged" /> <asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">名称</asp:ListItem><asp:ListItem Value="2">代码</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtKeyWords" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton></p>
<p><a href="chargeItem_edit.aspx?shopcode=<%= hfShopCode.Value %>">新增菜品</a> <input type="button" value="删除" onclick="listAct('Del', '', '确定删除吗？')" /> <input type="button" value="启用" onclick="listAct('Enable')" /> <input type="button" value="禁用" onclick="listAct('Disable')" /> <input type="button" value="转为全局" onclick="listAct('ConvertToGlobal')" /></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th></th><th>图片</th><th>代码</th><th>名称</th><th>分类</th><th>单位</th><th>单价</th><th>会员折扣</th><th>星级</th><th>状态</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value="<%# Eval("RID") %>" /></td><td><%# ShowItemImage(Convert.ToString(Eval("Image")), "40", "30") %></td><td><%# Eval("Item_Code") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Category_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><%# Eval("Member_Discount") %></td><td><%# ShowStars(Convert.ToInt32(Eval("Stars"))) %></td><td><%# Eval("Status") %></td><td><%# "<a href=\"chargeItem_edit.aspx?RID=" + Eval("RID") + "\">修改</a>" %></td></tr></ItemTemplate>
<FooterTemplate></table><%= pageInfo %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
