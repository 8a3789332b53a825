<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WineDetailTab.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.WineDetailTab" %>
<%@ Register TagPrefix="Welvoria" TagName="RecentReviewsTab" Src="RecentReviewsTab.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="YouMayAlsoLikeTab" Src="YouMayAlsoLikeTab.ascx" %>
<div class="enoDetailTabs">
    <asp:Literal ID="ReviewsTab" runat="server" />
    <asp:Literal ID="FeaturesInTab" runat="server" />
    <asp:Literal ID="AlsoLikeTab" runat="server" Visible="<%# IsYouMayAlsoLikeTabVisible %>" />
    <Welvoria:RecentReviewsTab ID="RecentReviewsTabControl" runat="server" />
    <Welvoria:YouMayAlsoLikeTab ID="YouMayAlsoLikeTabControl" runat="server" ProductCode="<%# Entry.ID %>" Visible="<%# IsYouMayAlsoLikeTabVisible %>" />
</div>
