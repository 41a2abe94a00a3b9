<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.consume.charge_editlist_kc" %>
<html>
<head><title>收银记录</title><script src="/resources/js/pages.js"></script></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
<asp:DropDownList ID="ddlOrderType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOrderType_SelectedIndexChanged" />
<asp:DropDownList ID="ddlCustomerType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCustomerType_SelectedIndexChanged" />
<asp:DropDownList ID="ddlSearchField" runat="server">
<asp:ListItem Value="1">会员姓名</asp:ListItem><asp:ListItem Value="2">会员卡号</asp:ListItem><asp:ListItem Value="3">操作员</asp:ListItem><asp:ListItem Value="4">收银单号</asp:ListItem><asp:ListItem Value="5">付款方式</asp:ListItem>
</asp:DropDownList>
<asp:TextBox ID="txtKeyWords" runat="server" />
<asp:DropDownList ID="ddlDateRule" runat="server"><asp:ListItem Value="">自定义</asp:ListItem></asp:DropDownList>
<va:TextBox ID="txtBeginDate" runat="server" /> - <va:TextBox ID="txtEndDate" runat="server" />
<asp:DropDownList ID="ddlDayAccountFlag" runat="server"><asp:ListItem Value="">日结状态</asp:ListItem><asp:ListItem Value="0">未日结</asp:ListItem><asp:ListItem Value="1">已日结</asp:ListItem></asp:DropDownList>
<va:TextBox ID="txtDayAccountID" runat="server" />
<asp:DropDownList ID="ddlInvoiceGived" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlInvoiceGived_SelectedIndexChanged"><asp:ListItem Value="">发票</asp:ListItem><asp:ListItem Value="1">已开</asp:ListItem><asp:ListItem Value="0">未开</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="ddlOrderBy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOrderBy_SelectedIndexChanged"><asp:ListItem Value="Charge_ID|ASC">按单号升序</asp:ListItem><asp:ListItem Value="Charge_ID|DESC">按单号降序</asp:ListItem></asp:DropDownList>
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<asp:LinkButton ID="lbnExportToExcel" runat="server" OnClick="lbnExportToExcel_Click">导出Excel</asp:LinkButton>
<p>合计：消费 <%= TotalCosts %> 优惠 <%= TotalDiscounts %> 应收 <%= TotalCharges %> 实收 <%= TotalPayAmount %></p>
撤单原因 <asp:DropDownList ID="ddlCXReason" runat="server"><asp:ListItem>收银错误</asp:ListItem><asp:ListItem>顾客退单</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:DropDownList>
<asp:CheckBox ID="ckbPrintBill" runat="server" Text="打印" /> <asp:CheckBox ID="ckbNotify" runat="server" Text="通知会员" />
<div id="list" data-load="PageTo"><asp:Repeater ID="myRepeater" runat="server">
<HeaderTemplate><table><tr><th>收银日期</th><th>收银单号</th><th>台号</th><th>消费总额</th><th>优惠</th><th>应收</th><th>实收</th><th>付款方式</th><th>顾客类型</th><th>会员</th><th>操作员</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("Operate_Date") %></td><td><a href='charge_view.aspx?chargeid=<%# Eval("Charge_ID") %>'><%# Eval("BizNo") %></a></td><td><%# Eval("Table_No") %></td><td><%# Eval("Costs") %></td><td><%# Eval("Discounts") %></td><td><%# Eval("Charges") %></td><td><%# Eval("PayAmount") %></td><td><%# Eval("PayType_Desc") %></td><td><%# PRINENOR.Modules.BrideDor.Core.Enums.ConsumeChargeConverter.CustomerTypeConverter.Convert_Value_ToText(Eval("Customer_Type").ToString()) %></td><td><%# Eval("Name") %></td><td><%# Eval("Operator_Name") %></td><td><%# ShowCXIcon(Eval("Charge_ID").ToString(), Eval("BizNo").ToString(), Eval("Bill_Status").ToString(), Eval("Bill_Type").ToString()) %></td></tr></ItemTemplate>
<FooterTemplate></table><%= ShowNoRecordInfo() %><%= pageInfo %></FooterTemplate>
</asp:Repeater></div>
<asp:HiddenField ID="hfCurrPage" runat="server" />
</form>
</body>
</html>
