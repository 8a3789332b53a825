<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail.ShipmentModule" %>
<asp:Repeater ID="OrderShipments" runat="server">
    <ItemTemplate>
        <div class="enoShipment">
            <p><%# HttpUtility.HtmlEncode(Eval("ShippingMethodName")) %></p>
            <p><%# HttpUtility.HtmlEncode(CalculateShippingCost((Mediachase.Commerce.Orders.Shipment)Container.DataItem)) %></p>
        </div>
    </ItemTemplate>
</asp:Repeater>
