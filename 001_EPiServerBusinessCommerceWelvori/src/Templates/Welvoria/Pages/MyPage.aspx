<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.AuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="SideMenu" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/SideMenuControl.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="Profile" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/MyPage/Profile.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:SideMenu runat="server" />
    <Welvoria:Profile runat="server" />
</asp:Content>
