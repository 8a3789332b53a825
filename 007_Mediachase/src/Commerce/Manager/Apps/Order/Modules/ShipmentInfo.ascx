<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.ShipmentInfo" %>
<h4><asp:Label ID="lblShipmentName" runat="server" /></h4>
