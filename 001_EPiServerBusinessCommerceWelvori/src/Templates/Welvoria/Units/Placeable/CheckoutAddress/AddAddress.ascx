<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.AddAddress" %>
<%@ Register TagPrefix="Welvoria" TagName="AddressForm" Src="AddressForm.ascx" %>
<%-- A member's new address, saved by jquery.addressForm.js through the address service. --%>
<div class="enoAddAddress <%= GetCommandCssClass %>" data-service="<%= AddressServicePath %>" data-default-address="<%: DefaultAddress %>">
    <Welvoria:AddressForm ID="AddressFormControl" runat="server" />
    <button type="button" class="enoSaveAddress">Add address</button> <span class="enoAddressMessage"></span>
</div>
