<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail.OrderItemList" %>
<asp:Repeater ID="OrderShipment" runat="server">
    <HeaderTemplate><table class="enoOrderItems"></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# GetLineItemDisplayName((Mediachase.Commerce.Orders.LineItem)Container.DataItem) %></td>
            <td><%# GetFormattedQuantity((Mediachase.Commerce.Orders.LineItem)Container.DataItem) %></td>
            <td><%# GetFormattedPrice((Mediachase.Commerce.Orders.LineItem)Container.DataItem) %></td>
            <td><%# GetFormattedDiscount((Mediachase.Commerce.Orders.LineItem)Container.DataItem) %></td>
            <td><%# GetFormattedTotal((Mediachase.Commerce.Orders.LineItem)Container.DataItem) %></td>
        </tr>
    </ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
