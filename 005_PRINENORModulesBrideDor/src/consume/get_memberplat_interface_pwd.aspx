<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.BrideDor.consume.get_memberplat_interface_pwd" %>
