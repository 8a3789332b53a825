<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.AuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="SideMenu" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/SideMenuControl.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="OrdersHistory" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/MyOrders/OrdersHistory.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:SideMenu runat="server" />
    <Welvoria:OrdersHistory runat="server" />
</asp:Content>
