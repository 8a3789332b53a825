<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.AuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="SideMenu" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/SideMenuControl.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="OrderDetail" Src="~/Templates/Welvoria/Units/Placeable/OrderDetail/OrderDetail.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:SideMenu runat="server" />
    <Welvoria:OrderDetail runat="server" />
</asp:Content>
