<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail.OrderAddressModule" %>
<div class="enoOrderAddress">
    <h3><%: ControlHeader %></h3>
    <p><%= Name %></p>
    <p><%= Company %></p>
    <p><%= Line1 %></p>
    <p><%= Zip %></p>
    <p><%= Country %></p>
</div>
