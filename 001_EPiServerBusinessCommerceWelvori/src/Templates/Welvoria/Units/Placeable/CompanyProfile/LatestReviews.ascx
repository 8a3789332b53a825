<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyProfile.LatestReviews" %>
<div class="enoCompanyLatestReviews" data-service="<%: CompanyProfileReviewsServicePath %>" data-language="<%: CurrentPage.LanguageBranch %>"></div>
