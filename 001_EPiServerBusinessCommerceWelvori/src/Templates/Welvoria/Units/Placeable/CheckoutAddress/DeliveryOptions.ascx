<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.DeliveryOptions" %>
<%-- The shipping methods of the delivery address, listed by jquery.deliveryOptions.js. --%>
<div id="DeliveryOptionContainer" runat="server" class="enoDeliveryOptions"></div>
