<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.pointcard.pointcard_sale_free" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>计时卡销售</title></head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td>会员编号</td><td><input type="text" name="hfMemberID" /></td></tr>
<tr><td>会员姓名</td><td><input type="text" name="hfMemberName" /></td></tr>
<tr><td>卡号</td><td><input type="text" name="hfCardNo" /></td></tr>
<tr><td>手机号</td><td><input type="text" name="hfMobileNo" /></td></tr>
<tr><td>计次卡</td><td><asp:DropDownList ID="ddlPointCards" runat="server" /></td></tr>
<tr><td>价格</td><td><asp:Label ID="lblPointCardPrice" runat="server" /></td></tr>
<tr><td>类型</td><td><asp:Label ID="lblPointCardType" runat="server" /></td></tr>
<tr><td>启用规则</td><td><asp:Label ID="lblPointCardEnableRule" runat="server" /></td></tr>
<tr><td>合计</td><td><asp:Label ID="lblTotalAmount" runat="server" /></td></tr>
<tr><td>付款方式</td><td><asp:DropDownList ID="ddlPayTypes" runat="server" /></td></tr>
<tr><td>备注</td><td><prinenor:TextBox ID="txtRemark" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<prinenor:Hint ID="Hint1" runat="server" />
<prinenor:ValidationSummary ID="ValidationSummary1" runat="server" />
<prinenor:SmartDropDownList ID="SmartDropDownList1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= "add" %>" />
</form>
</body>
</html>
