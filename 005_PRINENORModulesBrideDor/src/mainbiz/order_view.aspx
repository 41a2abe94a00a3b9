<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.order_view" %>
<%@ Import Namespace="PRINENOR.Modules.BrideDor.Core.Enums" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>订单</title></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfKey" runat="server" />
<% if (orderInfo != null) { %>
<table>
<tr><td>单号</td><td><%= orderInfo.Order_No %></td></tr>
<tr><td>序号</td><td><%= orderInfo.Order_SequenceNo %></td></tr>
<tr><td>台号</td><td><%= orderInfo.Table_No %></td></tr>
<tr><td>并台</td><td><%= orderInfo.Sub_Table_Nos %></td></tr>
<tr><td>顾客</td><td><%= orderInfo.Customer_Name %></td></tr>
<tr><td>手机号</td><td><%= orderInfo.MobileNo %></td></tr>
<tr><td>地址</td><td><%= orderInfo.Address %></td></tr>
<tr><td>就餐人数</td><td><%= orderInfo.Customer_Quantity %></td></tr>
<tr><td>开单时间</td><td><%= orderInfo.Order_Date %></td></tr>
<tr><td>登记人</td><td><%= orderInfo.OrderMan_Name %></td></tr>
<tr><td>服务员</td><td><%= orderInfo.Waiter_Name %></td></tr>
<tr><td>金额</td><td><%= orderInfo.Order_Costs %></td></tr>
<tr><td>备注</td><td><%= orderInfo.Remark %></td></tr>
<tr><td>状态</td><td><%= OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(orderInfo.Order_Biz_Status) %></td></tr>
</table>
<table border="1"><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>金额</th><th>做法</th></tr>
<% if (orderInfo.OrderItems != null) foreach (PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderItemInfo it in orderInfo.OrderItems) { %><tr><td><%= it.Item_Name %></td><td><%= it.Unit %></td><td><%= it.Price %></td><td><%= it.Quantity %></td><td><%= it.Amount %></td><td><%= it.Zuofa %></td></tr><% } %>
</table>
<% } %>
</form>
</body>
</html>
