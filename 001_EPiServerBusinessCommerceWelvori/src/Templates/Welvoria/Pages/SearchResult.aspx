<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.PageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="SearchResults" Src="~/Templates/Welvoria/Units/Placeable/SearchResultsModule.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:SearchResults ID="SearchResults" runat="server" />
</asp:Content>
