<%@ Control Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.goods.uc_chargeitem_book" %>
<div style="height:<%= MainHeight %>px;overflow:auto">
<asp:Repeater ID="rpChargeItemCategory" runat="server" OnItemDataBound="rpChargeItemCategory_ItemDataBound"><ItemTemplate><div><b><%# Eval("Category_Name") %></b> <asp:Repeater ID="rpChargeItemDict" runat="server"><ItemTemplate><a href="#" data-type="<%# Eval("Item_Type") %>" data-category="<%# Eval("Category_Code") %>" data-code="<%# Eval("Item_Code") %>" data-name="<%# Eval("Item_Name") %>" data-unit="<%# Eval("Unit") %>" data-price="<%# Eval("Price") %>" onclick="addItem(this);return false;"><%# ShowLetterIndex(Convert.ToString(Eval("Input_Code"))) %> <%# Eval("Item_Name") %> <%# Eval("Price") %></a> </ItemTemplate></asp:Repeater></div>
</ItemTemplate></asp:Repeater>
</div>
