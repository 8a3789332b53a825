<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.OtherAddresses" %>
<div id="AddressesContainer" runat="server">
    <h3 id="otherAddressTitle" runat="server">Other addresses</h3>
    <asp:Repeater ID="AddressList" runat="server">
        <ItemTemplate>
            <div class="address" data-address-id="<%# Eval("AddressId") %>">
                <%#: Eval("FirstName") %> <%#: Eval("LastName") %><br /><%#: Eval("Line1") %><br />
                <%#: Eval("PostalCode") %> <%#: Eval("Town") %><br /><%#: Eval("CountryName") %>
            </div>
        </ItemTemplate>
    </asp:Repeater>
</div>
