<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyPage.ReviewsTab" %>
<div class="enoReviewsTab" data-service="<%: MyProfileReviewsServicePath %>" data-language="<%: CurrentPage.LanguageBranch %>" data-delete="Delete"></div>
