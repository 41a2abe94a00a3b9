<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.consume.charge_view" %>
<html>
<head><title>收银单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:Label ID="lblFormTitle" runat="server" Text="收银单" />
<% if (chargeInfo != null) { %>
<p>单号 <%= chargeInfo.BizNo %> 台号 <%= chargeInfo.Table_No %> 客户 <%= chargeInfo.Name %> 消费总额 <%= chargeInfo.Costs %> 优惠 <%= chargeInfo.Discounts %> 应收 <%= chargeInfo.Charges %> 实收 <%= chargeInfo.PayAmount %> 支付方式 <%= chargeInfo.PayType_Desc %> 收银员 <%= chargeInfo.Operator_Name %> 时间 <%= chargeInfo.Operate_Date %> 备注 <%= chargeInfo.Remark %> 收款 <%= chargeInfo.SK_Amount %> 找零 <%= chargeInfo.ZL_Amount %> 发票 <%= PRINENOR.Modules.BrideDor.Core.Enums.ConsumeChargeConverter.InvoiceGivedConverter.Convert_Value_ToText(chargeInfo.Invoice_Gived) %></p>
<table id="payments"><tr><th>付款方式</th><th>金额</th><th>凭证号</th></tr>
<% foreach (var p in chargeInfo.Payments) { %><tr><td><%= p.PayType_Name %></td><td><%= p.PayAmount %></td><td><%= p.Certificate_No %></td></tr><% } %>
</table>
<table id="gifts"><tr><th>赠品</th><th>数量</th></tr>
<% foreach (var g in chargeInfo.Gifts) { %><tr><td><%= g.Item_Name %></td><td><%= g.Quantity %></td></tr><% } %>
</table>
<% } %>
<asp:Repeater ID="rpChargeItems" runat="server">
<HeaderTemplate><table><tr><th>项目</th><th>单位</th><th>单价</th><th>数量</th><th>金额</th><th>实收</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Item_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><%# Eval("Quantity") %></td><td><%# Eval("Costs") %></td><td><%# Eval("Charges") %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<table id="srcTable_NoData" runat="server"><tr><td>暂无记录</td></tr></table>
<asp:HiddenField ID="hfKey" runat="server" />
<asp:HiddenField ID="hfChargeID" runat="server" />
<input type="button" value="已开发票" onclick="post('act=setinvoicegivedflag&invoicegivedflag=1')" />
<input type="button" value="未开发票" onclick="post('act=setinvoicegivedflag&invoicegivedflag=0')" />
</form>
</body>
</html>
