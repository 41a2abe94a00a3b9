<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.system.config.systemconfig_nav" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>系统配置</title></head>
<body>
<form id="Form1" runat="server">
<h3>系统配置</h3>
<ul>
<li><a href="../../basic/system_config.aspx">系统设置</a></li>
<li><a href="../../basic/system_config_kc.aspx">系统设置(快餐)</a></li>
<li><a href="../biztransaction/notify_template_edit.aspx">短信通知模板</a></li>
</ul>
</form>
</body>
</html>
