<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.order.order_edit" %>
<%@ Register TagPrefix="uc" TagName="uc_foodmenu" Src="../mainbiz/uc_foodmenu.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>点菜</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<table>
<tr><td>台号</td><td><asp:TextBox ID="txtTableNo" runat="server" onchange="document.getElementById('hfTableNo').value=this.value" /><asp:HiddenField ID="hfTableNo" runat="server" /> <input type="button" id="btnBrowseTables" runat="server" value="选台" /></td></tr>
<tr><td>就餐人数</td><td><asp:DropDownList ID="ddlCustomerQuantity" runat="server" /></td></tr>
<tr><td>菜品</td><td><prinenor:TextBox ID="txtItemName" runat="server" /><asp:HiddenField ID="txtItemName_hiddenValue" runat="server" /><asp:HiddenField ID="txtItemName_CustomParms" runat="server" /> 数量 <prinenor:TextBox ID="txtQuantity2" runat="server" /> <asp:CheckBox ID="ckbItemMerge" runat="server" Text="合并相同菜品" /></td></tr>
<tr><td>服务员</td><td><prinenor:TextBox ID="txtWaiter" runat="server" /><asp:HiddenField ID="txtWaiter_hiddenValue" runat="server" /><asp:HiddenField ID="txtWaiter_CustomParms" runat="server" /></td></tr>
<tr><td>备注</td><td><prinenor:TextBox ID="txtRemark" runat="server" /></td></tr>
</table>
<table border="1"><thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th><th></th></tr></thead><tbody id="items" data-fields="txtZuofa" data-hidden="hfRowID=0,hfOriginalFlag=1,hfRowState=1,hfChangedQuantity=0,hfBizStatus=1">
<% if (orderInfo != null && orderInfo.OrderItems != null) foreach (PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderItemInfo it in orderInfo.OrderItems) { %><tr><td><%= Server.HtmlEncode(Convert.ToString(it.Item_Name)) %><input type="hidden" name="hfItemType" value="<%= Server.HtmlEncode(Convert.ToString(it.Item_Type)) %>" /><input type="hidden" name="hfItemCategory" value="<%= Server.HtmlEncode(Convert.ToString(it.Item_Category)) %>" /><input type="hidden" name="hfItemCode" value="<%= Server.HtmlEncode(Convert.ToString(it.Item_Code)) %>" /><input type="hidden" name="hfItemName" value="<%= Server.HtmlEncode(Convert.ToString(it.Item_Name)) %>" /><input type="hidden" name="hfUnit" value="<%= Server.HtmlEncode(Convert.ToString(it.Unit)) %>" /><input type="hidden" name="hfPrice" value="<%= it.Price %>" /><input type="hidden" name="hfAmount" value="<%= it.Amount %>" /><input type="hidden" name="hfDonate" value="<%= Server.HtmlEncode(Convert.ToString(it.Donate_Flag)) %>" /><input type="hidden" name="hfRowID" value="<%= it.RID %>" /><input type="hidden" name="hfOriginalFlag" value="1" /><input type="hidden" name="hfRowState" value="1" /><input type="hidden" name="hfChangedQuantity" value="0.00" /><input type="hidden" name="hfBizStatus" value="<%= Server.HtmlEncode(Convert.ToString(it.Biz_Status)) %>" /></td><td><%= Server.HtmlEncode(Convert.ToString(it.Unit)) %></td><td><%= it.Price %></td><td><input name="txtQuantity" value="<%= it.Quantity %>" data-q="<%= it.Quantity %>" size="6" onchange="sumItems()" /></td><td><input name="txtZuofa" value="<%= Server.HtmlEncode(Convert.ToString(it.Zuofa)) %>" size="6" /></td><td><a href="#" onclick="delItem(this);return false;">删除</a></td></tr><% } %>
</tbody></table>
<p>合计：<input type="text" name="txtTotalAmount" value="0" readonly="readonly" /><input type="hidden" name="hfTotalAmount" value="0" /></p>
<input type="submit" value="保存" formaction="?act=update" /> <input type="submit" value="催单" formaction="?act=remind" /> <input type="submit" value="核对" formaction="?act=check" /> <input type="submit" value="出菜单" formaction="?act=releaseorder" />
<p>撤单原因 <asp:DropDownList ID="ddlCXReason" runat="server" onchange="this.form.hfReasonContent.value=this.value"><asp:ListItem Value="顾客取消">顾客取消</asp:ListItem><asp:ListItem Value="其他原因">其他原因</asp:ListItem></asp:DropDownList> <input type="text" name="hfReasonContent" value="顾客取消" /> <input type="submit" value="撤单" formaction="?act=cxbill" /></p>
<p><a href="../mainbiz/page_order_changetable.aspx?orderno=<%= hfKey.Value %>">换台</a> <a href="../mainbiz/page_order_mergetable.aspx?orderno=<%= hfKey.Value %>">并台</a> <a href="../mainbiz/order_mergetable_cx.aspx?orderno=<%= hfKey.Value %>">取消并台</a> <a href="../mainbiz/order_change_list.aspx?orderno=<%= hfKey.Value %>">加菜申请</a></p>
<asp:HiddenField ID="hfKey" runat="server" />
<asp:HiddenField ID="hfDataVersionNum" runat="server" />
<prinenor:Hint ID="Hint1" runat="server" />
<prinenor:ValidationSummary ID="ValidationSummary1" runat="server" />
<prinenor:SmartDropDownList ID="SmartDropDownList1" runat="server" />
<uc:uc_foodmenu ID="uc_foodmenu1" runat="server" />
</form>
</body>
</html>
