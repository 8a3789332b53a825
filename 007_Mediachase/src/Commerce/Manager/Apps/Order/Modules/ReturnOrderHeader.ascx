<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ReturnOrderHeader" %>
<asp:Label ID="lblHeader" runat="server" />
