<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.AddressForm" %>
<fieldset class="addressForm">
    <input type="text" id="Title" runat="server" /> <input type="text" id="FirstName" runat="server" />
    <input type="text" id="LastName" runat="server" /> <input type="text" id="Company" runat="server" />
    <input type="text" id="Email" runat="server" /> <input type="text" id="PhoneNumber" runat="server" />
    <asp:DropDownList ID="CountryList" runat="server" />
    <input type="text" id="PostalCode" runat="server" /> <input type="text" id="Line1" runat="server" />
    <input type="text" id="Line2" runat="server" /> <input type="text" id="Town" runat="server" />
    <input type="text" id="County" runat="server" />
</fieldset>
