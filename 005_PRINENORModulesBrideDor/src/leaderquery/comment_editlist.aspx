<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.leaderquery.comment_editlist" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>顾客点评明细</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<p><asp:DropDownList ID="ddlCommentService" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCommentService_SelectedIndexChanged"><asp:ListItem Value="">服务</asp:ListItem><asp:ListItem Value="1">很好</asp:ListItem><asp:ListItem Value="2">一般</asp:ListItem><asp:ListItem Value="3">较差</asp:ListItem></asp:DropDownList> <asp:DropDownList ID="ddlCommentQuality" runat="server"><asp:ListItem Value="">味道</asp:ListItem><asp:ListItem Value="1">很好</asp:ListItem><asp:ListItem Value="2">一般</asp:ListItem><asp:ListItem Value="3">较差</asp:ListItem></asp:DropDownList> <asp:DropDownList ID="ddlCommentPrice" runat="server"><asp:ListItem Value="">价格</asp:ListItem><asp:ListItem Value="1">实惠</asp:ListItem><asp:ListItem Value="2">一般</asp:ListItem><asp:ListItem Value="3">偏高</asp:ListItem></asp:DropDownList> <asp:DropDownList ID="ddlCommentWaittime" runat="server"><asp:ListItem Value="">候餐时间</asp:ListItem><asp:ListItem Value="1">较短</asp:ListItem><asp:ListItem Value="2">一般</asp:ListItem><asp:ListItem Value="3">很长</asp:ListItem></asp:DropDownList><br />
<asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">菜品代码</asp:ListItem><asp:ListItem Value="2">菜品名称</asp:ListItem><asp:ListItem Value="3">点评内容</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtKeyWords" runat="server" /> <asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <prinenor:TextBox ID="txtBeginDate" runat="server" /> - <prinenor:TextBox ID="txtEndDate" runat="server" /> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton></p>
<asp:HiddenField ID="hfCurrPage" runat="server" />
<div id="list" data-load="PageTo">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th>点评时间</th><th>菜单号</th><th>台号</th><th>综合评分</th><th>服务</th><th>候餐时间</th><th>菜品</th><th>价格</th><th>味道</th><th>价格点评</th><th>份量</th><th>点评内容</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Post_Date") %></td><td><%# Eval("Order_No") %></td><td><%# Eval("Table_No") %></td><td><%# Eval("Comment_Score") %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.CommentConverter.ServiceConverter.Convert_Value_ToText(Convert.ToString(Eval("Comment_Service"))) %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.CommentConverter.WaittimeConverter.Convert_Value_ToText(Convert.ToString(Eval("Comment_WaitTime"))) %></td><td><%# Eval("Item_Name") %></td><td><%# Eval("Price") %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.CommentConverter.QualityConverter.Convert_Value_ToText(Convert.ToString(Eval("Comment_Quality"))) %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.CommentConverter.PriceConverter.Convert_Value_ToText(Convert.ToString(Eval("Comment_Price"))) %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.CommentConverter.FenliangConverter.Convert_Value_ToText(Convert.ToString(Eval("Comment_Fenliang"))) %></td><td><%# Eval("Comment_Content") %></td></tr></ItemTemplate>
<FooterTemplate></table><%= pageInfo %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
