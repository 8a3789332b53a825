<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail.OrderDetail" %>
<%@ Register TagPrefix="Welvoria" TagName="OrderInfo" Src="OrderInfo.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="Address" Src="Address.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="PaymentInformation" Src="PaymentInformation.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="ShipmentModule" Src="ShipmentModule.ascx" %>
<asp:Label ID="InvalidOrder" runat="server" Visible="false" Text="Invalid order" />
<asp:PlaceHolder ID="OrderDetailContent" runat="server">
    <Welvoria:OrderInfo ID="OrderInfo" runat="server" PurchaseOrder="<%# Order %>" BillingAddress="<%# OrderBillingAddress %>" />
    <Welvoria:Address ID="BillingAddress" runat="server" IsBillingAddress="true" OrderAddress="<%# OrderBillingAddress %>" />
    <Welvoria:PaymentInformation ID="PaymentInformation" runat="server" OrderForm="<%# FirstOrderForm %>" />
    <Welvoria:ShipmentModule ID="Shipment" runat="server" OrderForm="<%# FirstOrderForm %>" />
    <p class="enoDiscountTotal"><%# DiscountTotal %></p>
</asp:PlaceHolder>
