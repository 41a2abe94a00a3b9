<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.order_change_list" %>
<%@ Import Namespace="PRINENOR.Modules.BrideDor.Core.Enums" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>加菜/退菜申请</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfKey" runat="server" />
<asp:HiddenField ID="hfTableNo" runat="server" />
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>申请时间</th><th>说明</th><th>菜品</th><th>数量</th><th>单位</th><th>金额</th><th>状态</th><th></th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Change_Date") %></td><td><%# Eval("Change_Desc") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Quantity") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Amount") %></td><td><%# OrderConverter.OrderChangeBizStatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Biz_Status"))) %></td><td><%# ShowConfirmButton(Convert.ToString(Eval("MasterID")), Convert.ToString(Eval("Biz_Status"))) %></td><td><%# ShowDeleteButton(Convert.ToString(Eval("Item_Name")), Convert.ToString(Eval("MasterID")), Convert.ToString(Eval("RID")), Convert.ToString(Eval("Biz_Status"))) %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
