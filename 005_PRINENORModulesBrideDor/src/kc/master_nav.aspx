<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.master_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>基础管理</title></head>
<body>
<form id="Form1" runat="server">
<h3>基础管理</h3>
<ul>
<li><a href="chargeitem_list.aspx">菜谱</a></li>
<li><a href="../goods/list_template.aspx">商品/服务项目</a></li>
<li><a href="../goods/chargeitem_category_editlist.aspx">项目分类</a></li>
<li><a href="../mainbiz/food_dictmanage_nav.aspx">菜品字典</a></li>
<li><a href="../basic/unit_editlist.aspx">单位</a></li>
<li><a href="../basic/tablezone_editlist.aspx">餐区餐台</a></li>
<li><a href="../mainbiz/selloutitem_editlist.aspx">沽清</a></li>
</ul>
</form>
</body>
</html>
