<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.consume.charge_cx" %>
<html>
<head><title>撤单</title></head>
<body>
<form id="Form1" runat="server">
<asp:Label ID="lblFormTitle" runat="server" Text="收银撤单" />
收银单号 <asp:TextBox ID="txtBizNo" runat="server" />
<input type="button" value="查询" onclick="location.search = '?bizno=' + encodeURIComponent(this.form.txtBizNo.value)" />
<% if (chargeInfo != null && !string.IsNullOrEmpty(chargeInfo.BizNo)) { %>
<p>单号 <%= chargeInfo.BizNo %> 客户 <%= chargeInfo.Name %> 消费总额 <%= chargeInfo.Costs %> 应收 <%= chargeInfo.Charges %> 实收 <%= chargeInfo.PayAmount %> 支付方式 <%= chargeInfo.PayType_Desc %> 时间 <%= chargeInfo.Operate_Date %></p>
<% } %>
<asp:Repeater ID="rpChargeItems" runat="server">
<HeaderTemplate><table><tr><th>项目</th><th>单位</th><th>单价</th><th>数量</th><th>实收</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Item_Name") %></td><td><%# Eval("Unit") %></td><td><%# Eval("Price") %></td><td><%# Eval("Quantity") %></td><td><%# Eval("Charges") %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<table id="srcTable_NoData" runat="server"><tr><td>暂无记录</td></tr></table>
<asp:HiddenField ID="hfKey" runat="server" />
<asp:HiddenField ID="hfChargeID" runat="server" />
撤单原因 <asp:DropDownList ID="ddlCXReason" runat="server" onchange="this.form.hfReasonContent.value = this.value">
<asp:ListItem Value="">请选择</asp:ListItem><asp:ListItem>收银错误</asp:ListItem><asp:ListItem>顾客退单</asp:ListItem><asp:ListItem>其他</asp:ListItem>
</asp:DropDownList>
<input type="text" name="hfReasonContent" />
<input type="submit" value="撤单" formaction="?act=cxbill" />
</form>
</body>
</html>
