<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.system.biztransaction.system_biztransaction_notify_template_edit" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>短信通知模板</title></head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td>会员换卡</td><td><prinenor:TextBox ID="txt_MEMBER_CHANGECARD_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>会员升级</td><td><prinenor:TextBox ID="txt_MEMBER_CHANGELEVEL_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>会员冻结</td><td><prinenor:TextBox ID="txt_MEMBER_FREEZE_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>会员解冻</td><td><prinenor:TextBox ID="txt_MEMBER_UNFREEZE_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>储值充值</td><td><prinenor:TextBox ID="txt_WALLETCHARGE_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>储值提现</td><td><prinenor:TextBox ID="txt_WALLETWITHDRAW_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>消费收银</td><td><prinenor:TextBox ID="txt_CONSUMECHARGE_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>计次卡消费</td><td><prinenor:TextBox ID="txt_CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>积分消费</td><td><prinenor:TextBox ID="txt_CONSUME_POINT_CHARGE_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>快速收银</td><td><prinenor:TextBox ID="txt_CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>赠送项目</td><td><prinenor:TextBox ID="txt_DONATE_CHARGEITEM_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>赠送礼品</td><td><prinenor:TextBox ID="txt_DONATE_GIFT_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>赠送积分</td><td><prinenor:TextBox ID="txt_DONATE_POINT_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>赠送赠券</td><td><prinenor:TextBox ID="txt_DONATE_VOUCHER_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>礼品兑换</td><td><prinenor:TextBox ID="txt_GIFTEXCHANGE_NOTIFICATION_MSG" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
</table>
<input type="submit" value="保存" formaction="?act=<%= "save" %>" />
</form>
</body>
</html>
