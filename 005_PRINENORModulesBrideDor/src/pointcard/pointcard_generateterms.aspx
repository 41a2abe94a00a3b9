<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.pointcard.pointcard_generateterms" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>积分卡：专项积分充值</title></head>
<body>
<form id="form1" runat="server">
<h3>积分卡：专项积分充值</h3>
</form>
</body>
</html>
