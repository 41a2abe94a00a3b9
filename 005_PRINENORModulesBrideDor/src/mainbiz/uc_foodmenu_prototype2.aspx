<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.mainbiz.uc_foodmenu_prototype2" %>
<%@ Register TagPrefix="uc" TagName="uc_foodmenu" Src="uc_foodmenu.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜单</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="form1" runat="server">
<uc:uc_foodmenu ID="uc_foodmenu1" runat="server" />
<table><tbody id="items"></tbody></table>
</form>
</body>
</html>
