<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyCheckoutAddressStep" %>
<%@ Register TagPrefix="Welvoria" TagName="PrimaryAddress" Src="CheckoutAddress/PrimaryAddress.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="OtherAddresses" Src="CheckoutAddress/OtherAddresses.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="AddAddress" Src="CheckoutAddress/AddAddress.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="DeliveryOptions" Src="CheckoutAddress/DeliveryOptions.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="DeliveryAddress" Src="CheckoutAddress/DeliveryAddress.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="AddressForm" Src="CheckoutAddress/AddressForm.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="MultipleDeliveryOptions" Src="CheckoutAddress/MultipleDeliveryOptions.ascx" %>
<%-- jquery.addressController.js with one delivery for the basket or, with jquery.multipleDeliveryOptions.js, one
     for each row of its lines. --%>
<div class="enoAddressStep" data-service="<%= ResolveUrl("~/Services/CheckoutService.svc/") %>">
<h3>Delivery address</h3>
<label><input type="checkbox" class="enoMultipleShipment" /> Deliver the lines to several addresses</label>
<div id="DeliveryAddressArea" runat="server" class="enoDeliveryArea">
    <Welvoria:PrimaryAddress ID="PrimaryAddress" runat="server" IsShippingAddress="true" />
    <Welvoria:AddAddress ID="AddAddressCommand" runat="server" IsShippingAddress="true" />
    <Welvoria:OtherAddresses ID="OtherAddressList" runat="server" IsShippingAddress="true" />
    <Welvoria:DeliveryOptions ID="DeliveryOptions" runat="server" />
</div>
<div id="MultipleDeliveryOptionsContainer" runat="server" class="enoMultipleDelivery" style="display:none">
    <Welvoria:MultipleDeliveryOptions ID="MultipleDeliveryOptions" runat="server" />
</div>
<h3>Billing address</h3>
<label><input type="checkbox" class="enoUseAsDeliveryAddress" checked="checked" /> The same as the delivery address</label>
<div id="BillingAddressContainer" runat="server" class="enoBillingArea">
    <Welvoria:PrimaryAddress ID="PrimaryBillingAddress" runat="server" />
    <Welvoria:AddAddress ID="AddBillingAddressCommand" runat="server" />
    <Welvoria:OtherAddresses ID="OtherBillingAddressList" runat="server" />
</div>
<button type="button" class="enoSubmitAddressStep">Continue to payment</button> <span class="enoAddressStepMessage"></span>
</div>
