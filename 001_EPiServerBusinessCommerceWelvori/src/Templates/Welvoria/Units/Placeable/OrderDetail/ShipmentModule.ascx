<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail.ShipmentModule" %>
<%@ Import Namespace="System.Linq" %>
<%@ Register TagPrefix="Welvoria" TagName="ShippingMethod" Src="ShippingMethod.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="OrderItemList" Src="OrderItemList.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="SubTotalModule" Src="SubTotalModule.ascx" %>
<asp:Repeater ID="OrderShipments" runat="server">
    <ItemTemplate>
        <div class="enoShipment">
            <Welvoria:ShippingMethod ID="ShippingMethod" runat="server" ShippingMethodName='<%# Eval("ShippingMethodName") %>' />
            <Welvoria:OrderItemList ID="OrderItemList" runat="server" LineItems='<%# Mediachase.Commerce.Orders.Shipment.GetShipmentLineItems((Mediachase.Commerce.Orders.Shipment)Container.DataItem).ToArray() %>'
                SplitShipment='<%# Container.DataItem %>' BillingCurrency='<%# OrderForm.Parent.BillingCurrency %>' IsMultiShipment='<%# OrderForm.Shipments.Count > 1 %>' />
            <Welvoria:SubTotalModule ID="SubTotal" runat="server" BillingCurrency='<%# OrderForm.Parent.BillingCurrency %>'
                SubTotal='<%# OrderFormController.GetShipmentSubtotal((Mediachase.Commerce.Orders.Shipment)Container.DataItem) %>'
                ShippingTotal='<%# CalculateShippingCost((Mediachase.Commerce.Orders.Shipment)Container.DataItem) %>'
                Taxes='<%# OrderFormController.CalculateTaxes((Mediachase.Commerce.Orders.Shipment)Container.DataItem) %>' />
        </div>
    </ItemTemplate>
</asp:Repeater>
