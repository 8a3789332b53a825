<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WishList.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.WishList.WishList" %>
<div class="enoWishList" data-service="<%= WishListService %>" data-language="<%: CurrentPage.LanguageBranch %>" data-add="Add to basket" data-remove="Remove"></div>
