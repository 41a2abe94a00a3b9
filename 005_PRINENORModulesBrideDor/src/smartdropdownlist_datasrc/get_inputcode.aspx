<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.smartdropdownlist_datasrc.get_inputcode" %>
