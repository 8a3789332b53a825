<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail.ShippingMethod" %>
<p class="enoShippingMethod"><%# HttpUtility.HtmlEncode(ShippingMethodName) %></p>
