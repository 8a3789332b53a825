<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="RecentReviewsTab.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.RecentReviewsTab" %>
<div class="enoRecentReviews" data-service="<%# RecentReviewsServicePath %>" data-code="<%# CatalogEntryCode %>" data-entry="<%# CatalogEntryId %>" data-expert-image="<%# ExpertReviewImagePath %>"></div>
