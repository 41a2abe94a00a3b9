<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.wm_manage_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>外卖管理</title></head>
<body>
<form id="Form1" runat="server">
<h3>外卖管理</h3>
<ul>
<li><a href="../order/wm_register.aspx">外卖登记</a></li>
<li><a href="../mainbiz/wm_editlist.aspx">外卖单</a></li>
<li><a href="../mainbiz/food_list.aspx">外卖菜品</a></li>
</ul>
</form>
</body>
</html>
