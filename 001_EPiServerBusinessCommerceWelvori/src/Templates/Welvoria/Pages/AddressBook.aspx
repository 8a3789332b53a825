<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.AuthorizedPageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="SideMenu" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/SideMenuControl.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="DefaultAddress" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/AddressBook/DefaultAddress.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="MyAddress" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/AddressBook/MyAddress.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="UserAddressForm" Src="~/Templates/Welvoria/Units/Placeable/MyProfile/AddressBook/UserAddressForm.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:SideMenu runat="server" />
    <Welvoria:DefaultAddress runat="server" AddressType="Billing" />
    <Welvoria:DefaultAddress runat="server" AddressType="Shipping" />
    <Welvoria:MyAddress runat="server" />
    <Welvoria:UserAddressForm runat="server" />
</asp:Content>
