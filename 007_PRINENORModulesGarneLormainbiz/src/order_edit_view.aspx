<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.order_edit_view" %>
<html>
<head><title>修改订单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<% if (orderInfo != null) { %><p>单号 <%= orderInfo.Order_No %> 台号 <%= orderInfo.Table_No %> 序号 <%= orderInfo.Order_SequenceNo %> 下单时间 <%= orderInfo.Order_Date %></p><% } %>
加菜申请 <asp:Label ID="lblOrderChangeApplyCount" runat="server" /> 条 <a href="order_changes.aspx?orderno=<%= hfKey.Value %>">查看</a>
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfTableNo" runat="server" /><asp:HiddenField ID="hfDataVersionNum" runat="server" />
<table>
<thead><tr><th>菜品</th><th>单位</th><th>单价</th><th>数量</th><th>做法</th><th></th></tr></thead>
<tbody id="items">
<% if (orderInfo != null) foreach (var it in orderInfo.OrderItems) { %>
<tr><td><%= it.Item_Name %><input type="hidden" name="hfItemType" value="<%= it.Item_Type %>" /><input type="hidden" name="hfItemCategory" value="<%= it.Item_Category %>" /><input type="hidden" name="hfItemName" value="<%= it.Item_Name %>" /><input type="hidden" name="hfItemCode" value="<%= it.Item_Code %>" /><input type="hidden" name="hfUnit" value="<%= it.Unit %>" /><input type="hidden" name="hfPrice" value="<%= it.Price %>" /><input type="hidden" name="hfAmount" value="<%= it.Amount %>" /><input type="hidden" name="hfDonate" value="<%= it.Donate_Flag %>" /><input type="hidden" name="hfRowID" value="<%= it.RID %>" /><input type="hidden" name="hfOriginalFlag" value="1" /><input type="hidden" name="hfChangedQuantity" value="0" /><input type="hidden" name="hfBizStatus" value="<%= it.Biz_Status %>" /></td><td><%= it.Unit %></td><td><%= it.Price %></td><td><input name="txtQuantity" value="<%= it.Quantity %>" data-q="<%= it.Quantity %>" size="4" onchange="sumItems()" /></td><td><input name="txtZuofa" value="<%= it.Zuofa %>" size="8" /></td><td><select name="hfRowState" onchange="sumItems()"><option value="1">保留</option><option value="0">退菜</option></select></td></tr>
<% } %>
</tbody>
</table>
<input type="hidden" name="hfTotalAmount" />
<input type="submit" value="保存" formaction="?act=update" />
<input type="submit" value="审核" formaction="?act=check" />
<input type="submit" value="催单" formaction="?act=remind" />
<input type="submit" value="撤单" formaction="?act=cxbill" />
<input type="submit" value="释放" formaction="?act=releaseorder" />
</form>
</body>
</html>
