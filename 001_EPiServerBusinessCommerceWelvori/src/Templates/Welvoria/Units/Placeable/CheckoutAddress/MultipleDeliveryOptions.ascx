<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress.MultipleDeliveryOptions" %>
<%-- One row for each delivery of a quantity of a line (jquery.multipleDeliveryOptions.js reads them); jquery.dynamicForm.js
     adds a row for a further delivery and removes one. --%>
<a href="<%= ShoppingCartPath %>">Basket</a>
<div class="enoDynamicForm">
<asp:Repeater ID="ShipmentList" runat="server" OnItemDataBound="ShipmentList_OnItemDataBound">
    <ItemTemplate>
        <div class="shipment enoDynamicRow">
            <input type="text" value="<%# Eval("Quantity") %>" data-field="Quantity" />
            <asp:DropDownList ID="ProductList" runat="server" DataSource="<%# Products %>" DataTextField="Name" DataValueField="Code" data-field="ProductId" />
            <asp:DropDownList ID="AddressList" runat="server" DataSource="<%# Addresses %>" DataTextField="Line1" DataValueField="AddressId" data-field="AddressId" />
            <asp:DropDownList ID="ShippingMethodList" runat="server" DataSource="<%# ShippingMethods %>" DataTextField="Name" DataValueField="Id" data-field="ShippingMethodId" />
            <a href="#" class="enoRemoveRow">Remove</a>
        </div>
    </ItemTemplate>
</asp:Repeater>
<a href="#" class="enoAddRow">Add a delivery</a>
</div>
