<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.AddressForm" %>
<%-- Each field names the address property it holds (data-field), which jquery.addressForm.js fills, reads and marks. --%>
<fieldset class="addressForm">
    <label>Title <input type="text" id="Title" runat="server" data-field="Title" /></label>
    <label>First name <input type="text" id="FirstName" runat="server" data-field="FirstName" /></label>
    <label>Last name <input type="text" id="LastName" runat="server" data-field="LastName" /></label>
    <label>Company <input type="text" id="Company" runat="server" data-field="Company" /></label>
    <label>E-mail <input type="text" id="Email" runat="server" data-field="Email" /></label>
    <label>Phone <input type="text" id="PhoneNumber" runat="server" data-field="PhoneNumber" /></label>
    <label>Country <asp:DropDownList ID="CountryList" runat="server" data-field="CountryCode" /></label>
    <label>Postal code <input type="text" id="PostalCode" runat="server" data-field="PostalCode" /></label>
    <label>Address <input type="text" id="Line1" runat="server" data-field="Line1" /></label>
    <label>Address line 2 <input type="text" id="Line2" runat="server" data-field="Line2" /></label>
    <label>Town <input type="text" id="Town" runat="server" data-field="Town" /></label>
    <label>County <input type="text" id="County" runat="server" data-field="County" /></label>
</fieldset>
