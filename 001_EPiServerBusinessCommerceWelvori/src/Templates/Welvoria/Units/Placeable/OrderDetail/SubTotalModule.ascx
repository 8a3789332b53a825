<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail.SubTotalModule" %>
<div class="enoSubTotal">
    <p><%# SubTotal %></p>
    <p><%# ShippingTotal %></p>
    <p><%# Taxes %></p>
</div>
