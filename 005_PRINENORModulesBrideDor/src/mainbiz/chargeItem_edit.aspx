<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.food_edit" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜品</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label ID="lblFormTitle" runat="server" Text="添加菜品" /></h3>
<table>
<tr id="trEditResult" runat="server"><td colspan="2"><asp:Literal ID="litEditResult" runat="server" /></td></tr>
<tr><td>所属分类</td><td><asp:DropDownList ID="ddlCategory" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="ddlCategory" ErrorMessage="请选择分类" /></td></tr>
<tr><td>代码</td><td><va:TextBox ID="txtItemCode" runat="server" /></td></tr>
<tr><td>名称</td><td><va:TextBox ID="txtItemName" runat="server" onchange="fillInputCode(this)" /></td></tr>
<tr><td>输入码</td><td><va:TextBox ID="txtInputCode" runat="server" /></td></tr>
<tr><td>单位</td><td><va:TextBox ID="txtUnit" runat="server" onfocus="ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_units.aspx', true, true, 200, 180);" /><asp:HiddenField ID="txtUnit_hiddenValue" runat="server" /></td></tr>
<tr><td>单价</td><td><va:TextBox ID="txtPrice" runat="server" /></td></tr>
<tr><td>提成类型</td><td><asp:DropDownList ID="ddlCommisionType" runat="server"><asp:ListItem Value="0">无提成</asp:ListItem><asp:ListItem Value="1">按营业额比例提成</asp:ListItem><asp:ListItem Value="2">按营业额固定金额提成</asp:ListItem></asp:DropDownList> <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlCommisionType" ErrorMessage="请选择提成类型" /></td></tr>
<tr><td>提成系数/金额</td><td><va:TextBox ID="txtCommisionXS" runat="server" /></td></tr>
<tr><td>会员折扣</td><td><va:TextBox ID="txtMemberDiscount" runat="server" /></td></tr>
<tr><td>会员价</td><td><va:TextBox ID="txtMemberPrice" runat="server" /></td></tr>
<tr id="Tr1" runat="server"><td>支持优惠促销</td><td><asp:DropDownList ID="ddlIsSupportSaleStrategy" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList> <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddlIsSupportSaleStrategy" ErrorMessage="请选择" /></td></tr>
<tr><td>退菜回传后厨</td><td><asp:DropDownList ID="ddlIsBackProcess" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList> <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ddlIsBackProcess" ErrorMessage="请选择" /></td></tr>
<tr><td>图片</td><td><va:TextBox ID="txtItemImage" runat="server" /> <a href="../goods/chargeitem_uploadpic.aspx" target="_blank">上传</a></td></tr>
<tr><td>星级</td><td><asp:DropDownList ID="ddlStars" runat="server"><asp:ListItem Value="0">0</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="4">4</asp:ListItem><asp:ListItem Value="5">5</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>备注</td><td><va:TextBox ID="txtRemark" runat="server" /></td></tr>
<tr><td>说明</td><td><va:TextBox ID="txtItemDesc" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>子项目</td><td><table border="1"><thead><tr><th>名称</th><th>单位</th><th>单位成本</th><th>数量</th><th></th></tr></thead><tbody id="items">
<% foreach (var s in chargeItemInfo.SubItems) { %><tr><td><%: s.Item_Name %><input type="hidden" name="hfItemType" value="<%: s.Item_Type %>" /><input type="hidden" name="hfItemCategory" value="<%: s.Item_Category %>" /><input type="hidden" name="hfItemCode" value="<%: s.Item_Code %>" /><input type="hidden" name="hfItemName" value="<%: s.Item_Name %>" /><input type="hidden" name="hfUnit" value="<%: s.Unit %>" /><input type="hidden" name="hfPrice" value="<%: s.Purchase_Price %>" /><input type="hidden" name="hfAmount" value="<%: s.Costs %>" /><input type="hidden" name="hfDonate" value="0" /></td><td><%: s.Unit %></td><td><%: s.Purchase_Price %></td><td><input name="txtQuantity" value="<%: s.Quantity %>" size="6" onchange="sumItems()" /></td><td><a href="#" onclick="delItem(this);return false;">删除</a></td></tr><% } %>
</tbody></table>
<input id="txtSubItem" placeholder="代码/名称/输入码" onfocus="ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems.aspx', true, true, 500, 180);" /></td></tr>
</table>
<asp:HiddenField ID="hfKey" runat="server" />
<asp:HiddenField ID="hfShopCode" runat="server" />
<va:Hint ID="Hint1" runat="server" />
<va:ValidationSummary ID="ValidationSummary1" runat="server" />
<va:SmartDropDownList ID="SmartDropDownList1" runat="server" />
<input type="submit" value="保存" formaction="?act=<%= flag == 1 ? "update" : "add" %>" />
</form>
</body>
</html>
