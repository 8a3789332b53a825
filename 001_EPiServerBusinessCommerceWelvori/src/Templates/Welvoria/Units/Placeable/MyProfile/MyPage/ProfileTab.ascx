<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyPage.ProfileTab" %>
<%@ Register TagPrefix="Welvoria" TagName="ReviewsTab" Src="ReviewsTab.ascx" %>
<div class="enoProfileTab">
    <Welvoria:ReviewsTab ID="MyProfileReviewList" runat="server" />
</div>
