<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.stock_manage_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>库存管理</title></head>
<body>
<form id="Form1" runat="server">
<h3>库存管理</h3>
<ul>
<li><a href="../goods/chargeitem_stock_import.aspx">商品入库导入</a></li>
<li><a href="../gift/gift_stock_import.aspx">礼品入库导入</a></li>
<li><a href="../leaderquery/chargeitem_stockinsum_list.aspx">入库汇总</a></li>
<li><a href="../leaderquery/chargeitem_stockoutsum_list.aspx">出库汇总</a></li>
<li><a href="../leaderquery/stock_material_insufficient_list.aspx">库存不足</a></li>
<li><a href="../leaderquery/supplies_cost_list.aspx">原料成本</a></li>
<li><a href="../leaderquery/material_cost_detail_list.aspx">原料成本明细</a></li>
</ul>
</form>
</body>
</html>
