<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.PrimaryAddress" %>
<div class="address" data-address-id="<%: AddressId %>">
    <asp:Literal ID="Name" runat="server" /><br /><asp:Literal ID="Company" runat="server" /><br />
    <asp:Literal ID="Address1" runat="server" /><br /><asp:Literal ID="Zip" runat="server" /><br />
    <asp:Literal ID="Country" runat="server" />
</div>
