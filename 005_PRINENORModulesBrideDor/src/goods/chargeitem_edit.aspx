<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.goods.chargeitem_edit" %>
<html>
<head><title>商品/服务项目</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label ID="lblFormTitle" runat="server" Text="添加商品/服务项目" /></h3>
<table>
<tr id="trEditResult" runat="server"><td colspan="2"><asp:Literal ID="litEditResult" runat="server" /></td></tr>
<tr><td>类型</td><td><asp:DropDownList ID="ddlItemType" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ddlItemType" ErrorMessage="请选择类型" EnableClientScript="false" /></td></tr>
<tr><td>分类</td><td><asp:DropDownList ID="ddlCategory" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="ddlCategory" ErrorMessage="请选择分类" EnableClientScript="false" /></td></tr>
<tr><td>项目代码</td><td><va:TextBox ID="txtItemCode" runat="server" /></td></tr>
<tr><td>项目名称</td><td><va:TextBox ID="txtItemName" runat="server" onchange="fillInputCode(this)" /></td></tr>
<tr><td>输入码</td><td><va:TextBox ID="txtInputCode" runat="server" /></td></tr>
<tr><td>单位</td><td><va:TextBox ID="txtUnit" runat="server" onfocus="ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_units.aspx', true, true, 200, 180);" /><asp:HiddenField ID="txtUnit_hiddenValue" runat="server" /></td></tr>
<tr><td>单价</td><td><va:TextBox ID="txtPrice" runat="server" /></td></tr>
<tr><td>进价</td><td><va:TextBox ID="txtPurchasePrice" runat="server" Text="0" /></td></tr>
<tr><td>提成方式</td><td><asp:DropDownList ID="ddlCommisionType" runat="server"><asp:ListItem Value="0">不提成</asp:ListItem><asp:ListItem Value="1">按营业额比例提成</asp:ListItem><asp:ListItem Value="2">按固定金额提成</asp:ListItem></asp:DropDownList><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlCommisionType" ErrorMessage="请选择提成方式" EnableClientScript="false" /></td></tr>
<tr><td>提成系数</td><td><va:TextBox ID="txtCommisionXS" runat="server" /></td></tr>
<tr><td>会员折扣</td><td><va:TextBox ID="txtMemberDiscount" runat="server" /></td></tr>
<tr><td>会员价</td><td><va:TextBox ID="txtMemberPrice" runat="server" Text="0" /></td></tr>
<tr><td>库存管理</td><td><asp:DropDownList ID="ddlStockManage" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="ddlStockManage" ErrorMessage="请选择" EnableClientScript="false" /></td></tr>
<tr><td>库存下限</td><td><va:TextBox ID="txtMinLevelNumber" runat="server" Text="0" /></td></tr>
<tr id="Tr1" runat="server"><td>图片</td><td><va:TextBox ID="txtItemImage" runat="server" /> <a href="chargeitem_uploadpic.aspx" target="_blank">上传</a></td></tr>
<tr><td>参与营销策略</td><td><asp:DropDownList ID="ddlIsSupportSaleStrategy" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddlIsSupportSaleStrategy" ErrorMessage="请选择" EnableClientScript="false" /></td></tr>
<tr><td>备注</td><td><va:TextBox ID="txtRemark" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfShopCode" runat="server" />
<va:Hint ID="Hint1" runat="server" />
<va:ValidationSummary ID="ValidationSummary1" runat="server" />
<va:SmartDropDownList ID="SmartDropDownList1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= flag == 1 ? "update" : "add" %>" /> <a href="list_template.aspx">返回</a>
</form>
</body>
</html>
