<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.AuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="WishList" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/WishList/WishList.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:WishList ID="WishList" runat="server" />
</asp:Content>
