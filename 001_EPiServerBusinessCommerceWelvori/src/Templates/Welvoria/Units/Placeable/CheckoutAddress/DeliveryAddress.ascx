<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.DeliveryAddress" %>
<%@ Register TagPrefix="Welvoria" TagName="AddressForm" Src="AddressForm.ascx" %>
<div id="DeliveryAddressContainer" runat="server">
    <Welvoria:AddressForm ID="DeliveryAddressForm" runat="server" />
</div>
