<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.GarneLor.mainbiz.customer_comment" %>
<html>
<head><title>评价</title></head>
<body>
<form id="Form1" runat="server">
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfOrderSequenceNo" runat="server" /><asp:HiddenField ID="hfTableNo" runat="server" />
<% if (commentInfo != null && commentInfo.RID > 0) { %>
<p>您已评价：<%= commentInfo.Comment_Score %>分 <%= commentInfo.Comment_Content %></p>
<% } else if (orderInfo != null) { %>
<table><tr><th>菜品</th><th>质量</th><th>价格</th><th>分量</th></tr>
<% foreach (var it in orderInfo.OrderItems) { %>
<tr><td><%= it.Item_Name %><input type="hidden" name="hfItemType" value="<%= it.Item_Type %>" /><input type="hidden" name="hfItemCategory" value="<%= it.Item_Category %>" /><input type="hidden" name="hfItemName" value="<%= it.Item_Name %>" /><input type="hidden" name="hfItemCode" value="<%= it.Item_Code %>" /><input type="hidden" name="hfUnit" value="<%= it.Unit %>" /><input type="hidden" name="hfPrice" value="<%= it.Price %>" /><input type="hidden" name="hfQuantity" value="<%= it.Quantity %>" /><input type="hidden" name="hfAmount" value="<%= it.Amount %>" /></td>
<td><select name="ddlQuality"><option value="1">很好</option><option value="2">一般</option><option value="3">较差</option></select></td>
<td><select name="ddlPrice"><option value="1">实惠</option><option value="2">一般</option><option value="3">偏高</option></select></td>
<td><select name="ddlFenliang"><option value="1">充足</option><option value="2">一般</option><option value="3">偏少</option></select></td></tr>
<% } %>
</table>
<p>总体评分 <select name="rdScore"><option>5</option><option>4</option><option>3</option><option>2</option><option>1</option></select>
服务 <select name="rdService"><option value="1">很好</option><option value="2">一般</option><option value="3">较差</option></select>
等餐时间 <select name="rdWaittime"><option value="1">较短</option><option value="2">一般</option><option value="3">很长</option></select></p>
<p>姓名 <input type="text" name="txtCustomerName" /> 手机 <input type="text" name="txtMobileNo" value="<%= mobileNo %>" /></p>
<p>意见 <input type="text" name="txtRemark" /></p>
<input type="submit" value="提交评价" formaction="?act=add" />
<% } %>
</form>
</body>
</html>
