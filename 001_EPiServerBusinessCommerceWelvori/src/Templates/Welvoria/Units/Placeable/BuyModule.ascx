<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="BuyModule.aspx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.BuyModule" %>
<div class="enoBuyModule" data-code="<%# Code %>" data-compare="<%# CompareServicePath %>" data-compare-page="<%# ProductComparePageLink %>" data-cart="<%# EPiServer.UriSupport.ResolveUrlBySettings("~/Services/CartService.svc/") %>">
    <a href="#" class="enoAddToWishList">Add to wish list</a>
</div>
