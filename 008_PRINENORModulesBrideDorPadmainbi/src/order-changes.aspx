<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDorPad.mainbiz.order_changes" %>
<html>
<head><title>加菜申请</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th>变更</th><th>菜品</th><th>单位</th><th>数量</th><th>做法</th><th>申请时间</th><th>状态</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Change_Desc") %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Quantity") %></td><td><%# Eval("Zuofa") %></td><td><%# Eval("Change_Date") %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.OrderConverter.OrderChangeBizStatusConverter.Convert_Value_ToText(Convert.ToString(Eval("Biz_Status"))) %></td><td><%# ShowConfirmButton(Eval("MasterID").ToString(), Eval("Biz_Status").ToString()) %> <%# ShowDeleteButton(Eval("Item_Name").ToString(), Eval("MasterID").ToString(), Eval("RID").ToString(), Eval("Biz_Status").ToString()) %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<asp:Label ID="lblHidden" runat="server" />
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfTableNo" runat="server" />
</form>
</body>
</html>
