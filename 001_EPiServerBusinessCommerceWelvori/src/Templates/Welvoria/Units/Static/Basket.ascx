<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.Basket" %>
<div class="enoBasket" data-service="<%: MiniCartWSPath %>">
    <a href="<%: ShoppingCartPath %>">Basket</a>
    <a href="<%: CheckoutPath %>">Checkout</a>
</div>
