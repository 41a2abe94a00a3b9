<%@ Page Language="C#" AutoEventWireup="true" Inherits="PRINENOR.Modules.LanlaRia.kc.logout" %>
