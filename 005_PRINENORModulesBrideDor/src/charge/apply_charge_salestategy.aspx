<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.charge.apply_charge_salestategy" %>
<form id="form1" runat="server"></form>
