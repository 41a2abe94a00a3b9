<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.hc.order_view" %>
<html>
<head><title>单子</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<% if (orderInfo != null) { %>
<p>单号 <%= orderInfo.Order_No %> 台号 <%= orderInfo.Table_No %> 序号 <%= orderInfo.Order_SequenceNo %> 人数 <%= orderInfo.Customer_Quantity %> 下单时间 <%= orderInfo.Order_Date %> 备注 <%= orderInfo.Remark %></p>
<table><tr><th>菜品</th><th>单位</th><th>数量</th><th>做法</th></tr>
<% foreach (var it in orderInfo.OrderItems) { %><tr><td><%= it.Item_Name %></td><td><%= it.Unit %></td><td><%= it.Quantity %></td><td><%= it.Zuofa %></td></tr><% } %>
</table>
<% } %>
<asp:HiddenField ID="hfKey" runat="server" /><asp:HiddenField ID="hfSQLCondition" runat="server" />
<input type="button" id="btnFinish" runat="server" value="完成" onclick="post('act=finish', finished)" />
<asp:CheckBox ID="ckbAutoNext" runat="server" Text="自动下一单" />
<input type="button" id="btnCxFinish" runat="server" value="撤销完成" onclick="post('act=cxfinish')" />
<input type="button" value="下一单" onclick="nextOrder()" />
<a href="djorder_list.aspx">返回</a>
</form>
<script>
// The next order is looked up with the condition of the order list this order was opened from (djorder_list, kept in the session).
function finished() { var a = document.getElementById('ckbAutoNext'); if (a && a.checked) { nextOrder(); } else { location.reload(); } }
function nextOrder() {
    var x = new XMLHttpRequest();
    x.open('POST', '?act=getnextorder', true);
    x.onload = function () { if (x.responseText) { location.href = '?orderno=' + encodeURIComponent(x.responseText); } else { alert('没有下一单！'); } };
    x.send(new FormData(document.forms[0]));
}
</script>
</body>
</html>
