<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.system_config_kc" %>
<html>
<head><title>系统设置</title></head>
<body>
<form id="Form1" runat="server" action="?act=save">
<table>
<tr><td>单位名称</td><td><prinenor:TextBox ID="txtCompanyName" runat="server" /></td></tr>
<tr><td>单位电话</td><td><prinenor:TextBox ID="txtCompanyPhone" runat="server" /></td></tr>
<tr><td>单位地址</td><td><prinenor:TextBox ID="txtCompanyAddress" runat="server" /></td></tr>
<tr><td>每消费1元赠送积分</td><td><prinenor:TextBox ID="txtPointXSConsumeDonate" runat="server" /></td></tr>
<tr><td>每多少个积分可抵1元消费用</td><td><prinenor:TextBox ID="txtPointXSEqualMoney" runat="server" /></td></tr>
<tr><td>收银撤销时限</td><td><prinenor:TextBox ID="txtConsumeChargeCxTimeLimit" runat="server" /></td></tr>
<tr><td>充值撤销时限</td><td><prinenor:TextBox ID="txtWalletChargeCxTimeLimit" runat="server" /></td></tr>
<tr><td>初次催单时限</td><td><prinenor:TextBox ID="txtOrderRemindFirstTimespan" runat="server" /></td></tr>
<tr id="Tr1" runat="server"><td>后续催单时限</td><td><prinenor:TextBox ID="txtOrderRemindMinTimespan" runat="server" /></td></tr>
<tr><td>点餐台菜品展示模式</td><td><asp:DropDownList ID="ddlChargeItemDisplayMode" runat="server"><asp:ListItem Value="1">文字</asp:ListItem><asp:ListItem Value="2">图片</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>是否启用商品库存管理</td><td><asp:DropDownList ID="ddlChargeItem_Apply_StockManage" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>是否启用礼品库存管理</td><td><asp:DropDownList ID="ddlGift_Apply_StockManage" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>充值后打印小票</td><td><asp:DropDownList ID="ddlPrintWalletChargeBill" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>收银后打印小票</td><td><asp:DropDownList ID="ddlPrintConsumeChargeBill" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>充值后通知会员</td><td><asp:DropDownList ID="ddlNotifyMemberWhenCharged" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>取款后通知会员</td><td><asp:DropDownList ID="ddlNotifyMemberWhenWithdrawed" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>消费后通知会员</td><td><asp:DropDownList ID="ddlNotifyMemberWhenConsumed" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<prinenor:Hint ID="Hint1" runat="server" />
<prinenor:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="保存" />
</form>
</body>
</html>
