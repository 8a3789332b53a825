<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.MultipleDeliveryOptions" %>
<a href="<%= ShoppingCartPath %>">Basket</a>
<asp:Repeater ID="ShipmentList" runat="server" OnItemDataBound="ShipmentList_OnItemDataBound">
    <ItemTemplate>
        <div class="shipment">
            <input type="text" value="<%# Eval("Quantity") %>" />
            <asp:DropDownList ID="ProductList" runat="server" DataSource="<%# Products %>" DataTextField="Name" DataValueField="Code" />
            <asp:DropDownList ID="AddressList" runat="server" DataSource="<%# Addresses %>" DataTextField="Line1" DataValueField="AddressId" />
            <asp:DropDownList ID="ShippingMethodList" runat="server" DataSource="<%# ShippingMethods %>" DataTextField="Name" DataValueField="Id" />
        </div>
    </ItemTemplate>
</asp:Repeater>
