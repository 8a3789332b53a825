<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.OtherAddresses" %>
<div id="AddressesContainer" runat="server">
    <h3 id="otherAddressTitle" runat="server">Other addresses</h3>
    <asp:Repeater ID="AddressList" runat="server">
        <ItemTemplate>
            <div class="address" data-address-id="<%# Eval("AddressId") %>">
                <%# HttpUtility.HtmlEncode(Eval("FirstName")) %> <%# HttpUtility.HtmlEncode(Eval("LastName")) %><br /><%# HttpUtility.HtmlEncode(Eval("Line1")) %><br />
                <%# HttpUtility.HtmlEncode(Eval("PostalCode")) %> <%# HttpUtility.HtmlEncode(Eval("Town")) %><br /><%# HttpUtility.HtmlEncode(Eval("CountryName")) %>
            </div>
        </ItemTemplate>
    </asp:Repeater>
</div>
