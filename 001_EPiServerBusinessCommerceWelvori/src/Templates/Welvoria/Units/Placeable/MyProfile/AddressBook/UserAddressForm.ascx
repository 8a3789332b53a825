<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.AddressBook.UserAddressForm" %>
<%@ Register TagPrefix="Welvoria" TagName="AddressForm" Src="../../CheckoutAddress/AddressForm.ascx" %>
<Welvoria:AddressForm ID="AddressForm" runat="server" />
