<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.AddressBook.UserAddressForm" %>
<%@ Register TagPrefix="Welvoria" TagName="AddressForm" Src="../../CheckoutAddress/AddressForm.ascx" %>
<%-- A new address, or the one that an edit link names (?AddressId=), saved by jquery.addressForm.js through the address service. --%>
<div class="enoAddAddress enoUserAddressForm" data-service="<%= ResolveUrl("~/Services/AddressService.svc/") %>" data-address-id="<%: Request.QueryString["AddressId"] %>">
    <h3><%: string.IsNullOrEmpty(Request.QueryString["AddressId"]) ? "New address" : "Edit address" %></h3>
    <Welvoria:AddressForm ID="AddressForm" runat="server" />
    <label><input type="checkbox" class="enoDefaultBilling" /> Default billing address</label>
    <label><input type="checkbox" class="enoDefaultShipping" /> Default shipping address</label>
    <button type="button" class="enoSaveAddress">Save address</button> <span class="enoAddressMessage"></span>
</div>
<script type="text/javascript" src="<%= ResolveUrl("~/Templates/Welvoria/Scripts/jquery.addressForm.js") %>"></script>
