<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.DeliveryAddress" %>
<%@ Register TagPrefix="Welvoria" TagName="AddressForm" Src="AddressForm.ascx" %>
<%-- A guest's delivery address, whose shipping methods jquery.deliveryAddress.js asks the checkout service for. --%>
<div id="DeliveryAddressContainer" runat="server" class="enoDeliveryAddress">
    <Welvoria:AddressForm ID="DeliveryAddressForm" runat="server" />
    <button type="button" class="enoGetDeliveryOptions">Show delivery options</button>
</div>
