<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.food_dictmanage_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜品字典管理</title></head>
<body>
<form id="Form1" runat="server">
<h3>菜品字典管理</h3>
<ul>
<li><a href="food_editlist.aspx?range=1">本店菜品</a></li>
<li><a href="food_editlist.aspx">全局菜品</a></li>
<li><a href="food_category_editlist.aspx">菜品分类</a></li>
<li><a href="food_import.aspx">菜品导入</a></li>
<li><a href="selloutitem_editlist.aspx">沽清</a></li>
</ul>
</form>
</body>
</html>
