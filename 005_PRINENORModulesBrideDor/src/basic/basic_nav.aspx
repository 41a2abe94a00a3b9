<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.basic.basic_nav" %>
<html>
<head><title>基础资料</title></head>
<body>
<form id="Form1" runat="server">
<a href="shop_editlist.aspx">门店</a>
<a href="employee_editlist.aspx">员工</a>
<a href="memberlevel_editlist.aspx">会员级别</a>
<a href="tablezone_editlist.aspx">餐区</a>
<a href="table_edit.aspx">餐台</a>
<a href="unit_editlist.aspx">单位</a>
<a href="system_config.aspx">系统设置</a>
</form>
</body>
</html>
