<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.consume.quickcharge" %>
<html>
<head><title>快速收银</title></head>
<body>
<form id="Form1" runat="server">
<asp:CheckBox ID="ckbIsFreeCustomer" runat="server" Text="散客" Checked="true" />
会员姓名 <input type="text" name="hfMemberName" /> 会员ID <input type="text" name="hfMemberID" /> 卡号 <input type="text" name="hfCardNo" /> 手机 <input type="text" name="hfMobileNo" />
<table>
<tr><td>消费金额</td><td><prinenor:TextBox ID="txtTotalAmount" runat="server" /></td></tr>
<tr><td>优惠金额</td><td><prinenor:TextBox ID="txtDiscountAmount" runat="server" /></td></tr>
<tr><td>实收金额</td><td><prinenor:TextBox ID="txtChargeAmount" runat="server" /></td></tr>
<tr><td>付款方式</td><td><asp:DropDownList ID="ddlPayTypes" runat="server" /></td></tr>
<tr><td>备注</td><td><prinenor:TextBox ID="txtRemark" runat="server" /></td></tr>
</table>
<asp:CheckBox ID="ckbNotify" runat="server" Text="通知会员" />
<asp:HiddenField ID="hfStrategyCode" runat="server" /><asp:HiddenField ID="hfStrategyName" runat="server" />
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfPointXSEqualMoney" runat="server" />
<prinenor:Hint ID="Hint1" runat="server" /><prinenor:ValidationSummary ID="ValidationSummary1" runat="server" />
<input type="submit" value="收银" formaction="?act=add" />
</form>
</body>
</html>
