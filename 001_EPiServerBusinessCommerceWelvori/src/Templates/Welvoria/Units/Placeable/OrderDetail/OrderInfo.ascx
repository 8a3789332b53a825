<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail.OrderInfo" %>
<dl class="enoOrderInfo">
    <dt>#</dt><dd><%: TrackingNumber %></dd>
    <dd><%: OrderDate %></dd>
    <dd><%: OrderEmail %></dd>
    <dd><%: Status %></dd>
</dl>
