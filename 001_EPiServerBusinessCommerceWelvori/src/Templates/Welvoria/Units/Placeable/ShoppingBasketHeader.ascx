<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="ShoppingBasketHeader.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.ShoppingBasketHeader" %>
<div class="enoBasketHeader">
    <a href="<%= GetHomePageLink() %>"><%= Translate("/Welvoria/ShoppingBasket/Labels/ContinueShopping") %></a>
    <span><%= TotalItem %></span> <span><%= TotalOrderFormatted %></span>
</div>
