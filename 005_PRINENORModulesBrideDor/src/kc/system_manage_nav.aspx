<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.kc.system_manage_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>系统管理</title></head>
<body>
<form id="Form1" runat="server">
<h3>系统管理</h3>
<ul>
<li><a href="../basic/system_config_kc.aspx">系统设置</a></li>
<li><a href="../basic/shop_editlist.aspx">门店</a></li>
<li><a href="../basic/employee_editlist.aspx">员工</a></li>
<li><a href="../system/config/systemconfig_nav.aspx">系统配置</a></li>
<li><a href="../system/biztransaction/notify_template_edit.aspx">短信通知模板</a></li>
<li><a href="../tools/tools_nav.aspx">工具</a></li>
</ul>
</form>
</body>
</html>
