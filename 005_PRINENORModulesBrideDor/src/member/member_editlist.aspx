<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.member.member_editlist" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="hfCurrPage" runat="server" />
<p><asp:DropDownList ID="ddlMemberStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMemberStatus_SelectedIndexChanged" /> <asp:DropDownList ID="ddlMemberLevel" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMemberLevel_SelectedIndexChanged" /> <asp:DropDownList ID="ddlSearchField" runat="server"><asp:ListItem Value="1">卡号</asp:ListItem><asp:ListItem Value="2">手机号</asp:ListItem><asp:ListItem Value="3">姓名</asp:ListItem><asp:ListItem Value="4">会员编号</asp:ListItem><asp:ListItem Value="5">生日</asp:ListItem><asp:ListItem Value="6">登记人</asp:ListItem><asp:ListItem Value="7">推荐人编号</asp:ListItem><asp:ListItem Value="8">业务员</asp:ListItem><asp:ListItem Value="9">门店</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtKeyWords" runat="server" /><br />
入会日期 <asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList> <va:TextBox ID="txtBeginDate" runat="server" /> - <va:TextBox ID="txtEndDate" runat="server" /> 余额 <asp:DropDownList ID="ddlAccountBalanceOperator" runat="server"><asp:ListItem Value="">不限</asp:ListItem><asp:ListItem Value=">">&gt;</asp:ListItem><asp:ListItem Value=">=">&gt;=</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem><asp:ListItem Value="<=">&lt;=</asp:ListItem><asp:ListItem Value="<">&lt;</asp:ListItem></asp:DropDownList> <va:TextBox ID="txtAccountBalance" runat="server" /> 积分 <asp:DropDownList ID="ddlPointOperator" runat="server"><asp:ListItem Value="">不限</asp:ListItem><asp:ListItem Value=">">&gt;</asp:ListItem><asp:ListItem Value=">=">&gt;=</asp:ListItem><asp:ListItem Value="=">=</asp:ListItem><asp:ListItem Value="<=">&lt;=</asp:ListItem><asp:ListItem Value="<">&lt;</asp:ListItem></asp:DropDownList> <va:TextBox ID="txtPoints" runat="server" /> <asp:DropDownList ID="ddlOrderBy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOrderBy_SelectedIndexChanged"><asp:ListItem Value="">默认排序</asp:ListItem><asp:ListItem Value="Create_Date|DESC">入会日期</asp:ListItem><asp:ListItem Value="Account_Balance|DESC">余额</asp:ListItem><asp:ListItem Value="Account_Points|DESC">积分</asp:ListItem></asp:DropDownList> <asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="查询" /> <asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton></p>
<p><input type="button" value="设为正常" onclick="listAct('SetStatus', '1')" /> <input type="button" value="冻结" onclick="listAct('SetStatus', '2')" /></p>
<div id="list">
<asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table border="1"><tr><th></th><th>会员编号</th><th>卡号</th><th>姓名</th><th>手机号</th><th>级别</th><th>余额</th><th>积分</th><th>状态</th><th>入会日期</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="chk" value="<%# Eval("MemberID") %>" /></td><td><%# Eval("MemberID") %></td><td><%# Eval("CardNo") %></td><td><%# Eval("Member_Name") %></td><td><%# Eval("MobileNo") %></td><td><%# Eval("Level_Name") %></td><td><%# Eval("Account_Balance") %></td><td><%# Eval("Account_Points") %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.MemberStatusConverter.Convert_Value_ToText(Eval("Status").ToString()) %></td><td><%# Eval("Create_Date") %></td></tr></ItemTemplate>
<FooterTemplate></table>余额合计：<%= TotalAccountBalance %><%= pageInfo %><%= ShowNoRecordInfo() %></FooterTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
