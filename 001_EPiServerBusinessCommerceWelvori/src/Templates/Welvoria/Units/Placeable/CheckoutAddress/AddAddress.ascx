<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.AddAddress" %>
<%@ Register TagPrefix="Welvoria" TagName="AddressForm" Src="AddressForm.ascx" %>
<div class="<%= GetCommandCssClass %>" data-service="<%= AddressServicePath %>" data-default-address="<%: DefaultAddress %>">
    <Welvoria:AddressForm ID="AddressFormControl" runat="server" />
</div>
