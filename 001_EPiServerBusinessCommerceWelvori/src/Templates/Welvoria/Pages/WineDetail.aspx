<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages.WineDetail" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:PlaceHolder ID="ProductInfoHolder" runat="server" />
    <div><%= FooterAdvertise %></div>
</asp:Content>
