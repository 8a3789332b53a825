<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages.Standard" %>
<%@ Register TagPrefix="Welvoria" TagName="BreadCrumbs" Src="~/Templates/Welvoria/Units/Static/BreadCrumbs.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:BreadCrumbs runat="server" />
    <h1><%: Heading %></h1>
    <div><%= CurrentPage["MainBody"] %></div>
</asp:Content>
