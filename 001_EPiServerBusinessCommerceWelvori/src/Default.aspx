<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="false" Inherits="EPiServer.Business.Commerce.Welvoria.Default" %>
<%@ Register TagPrefix="EPiServer" Namespace="EPiServer.Web.WebControls" Assembly="EPiServer" %>
<%@ Register TagPrefix="Welvoria" TagName="Carousel" Src="~/Templates/Welvoria/Units/Placeable/Carousel.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="AboutUs" Src="~/Templates/Welvoria/Units/Placeable/AboutUs.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="RecentReviews" Src="~/Templates/Welvoria/Units/Placeable/RecentReviews.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="Advertises" Src="~/Templates/Welvoria/Units/Placeable/Advertises.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <EPiServer:Property ID="mainAdvertise" runat="server" PropertyName="MainAdvertise" />
    <Welvoria:Carousel ID="CarouselControl" runat="server" ImageRollingInterval="3" />
    <EPiServer:Property ID="DeliveriesPage" runat="server" PropertyName="DeliveriesPage" />
    <EPiServer:Property ID="CorporatePage" runat="server" PropertyName="CorporatePage" />
    <Welvoria:AboutUs ID="AboutUs" runat="server" />
    <Welvoria:RecentReviews ID="RecentReviewList" runat="server" />
    <Welvoria:Advertises ID="AdvertiseList" runat="server" />
    <EPiServer:Property ID="bottomAdvertise" runat="server" PropertyName="BottomAdvertise" />
</asp:Content>
