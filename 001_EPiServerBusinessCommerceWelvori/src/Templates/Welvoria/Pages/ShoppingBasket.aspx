<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="false" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages.ShoppingBasket" %>
<%@ Register TagPrefix="Welvoria" TagName="ShoppingBasketHeader" Src="~/Templates/Welvoria/Units/Placeable/ShoppingBasketHeader.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="ShoppingBasketItemList" Src="~/Templates/Welvoria/Units/Placeable/ShoppingBasketItemList.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="BasketPromotion" Src="~/Templates/Welvoria/Units/Placeable/BasketPromotion.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="BasketSummary" Src="~/Templates/Welvoria/Units/Placeable/BasketSummary.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="YouMayAlsoLike" Src="~/Templates/Welvoria/Units/Placeable/YouMayAlsoLike.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1><%= BasketHeaderText %></h1>
    <Welvoria:ShoppingBasketHeader ID="HeaderPanel" runat="server" />
    <Welvoria:ShoppingBasketItemList ID="ItemListControl" runat="server" />
    <Welvoria:BasketPromotion ID="PromotionControl" runat="server" />
    <Welvoria:BasketSummary ID="SummaryControl" runat="server" />
    <asp:LinkButton ID="UpdateBasket" runat="server" />
    <asp:LinkButton ID="GotoCheckout" runat="server" />
    <Welvoria:YouMayAlsoLike ID="YouMayAlsoLikeControl" runat="server" />
</asp:Content>
