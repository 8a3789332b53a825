<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.DeliveryOptions" %>
<div id="DeliveryOptionContainer" runat="server"></div>
