<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyCheckoutAddressStep" %>
<%@ Register TagPrefix="Welvoria" TagName="PrimaryAddress" Src="CheckoutAddress/PrimaryAddress.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="OtherAddresses" Src="CheckoutAddress/OtherAddresses.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="AddAddress" Src="CheckoutAddress/AddAddress.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="DeliveryOptions" Src="CheckoutAddress/DeliveryOptions.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="DeliveryAddress" Src="CheckoutAddress/DeliveryAddress.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="AddressForm" Src="CheckoutAddress/AddressForm.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="MultipleDeliveryOptions" Src="CheckoutAddress/MultipleDeliveryOptions.ascx" %>
<div id="DeliveryAddressArea" runat="server">
    <Welvoria:PrimaryAddress ID="PrimaryAddress" runat="server" IsShippingAddress="true" />
    <Welvoria:AddAddress ID="AddAddressCommand" runat="server" IsShippingAddress="true" />
    <Welvoria:OtherAddresses ID="OtherAddressList" runat="server" IsShippingAddress="true" />
    <Welvoria:DeliveryOptions ID="DeliveryOptions" runat="server" />
</div>
<div id="MultipleDeliveryOptionsContainer" runat="server">
    <Welvoria:MultipleDeliveryOptions ID="MultipleDeliveryOptions" runat="server" />
</div>
<div id="BillingAddressContainer" runat="server">
    <Welvoria:PrimaryAddress ID="PrimaryBillingAddress" runat="server" />
    <Welvoria:AddAddress ID="AddBillingAddressCommand" runat="server" />
    <Welvoria:OtherAddresses ID="OtherBillingAddressList" runat="server" />
</div>
