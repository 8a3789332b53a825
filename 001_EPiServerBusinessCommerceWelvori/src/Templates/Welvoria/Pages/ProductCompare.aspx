<%@ Page Language="C#" MasterPageFile="~/Templates/Welvoria/Welvoria.master" AutoEventWireup="true" Inherits="EPiServer.PageBase" %>
<%@ Register TagPrefix="Welvoria" TagName="WineCompare" Src="~/Templates/Welvoria/Units/Placeable/WineCompareModule.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <Welvoria:WineCompare ID="WineCompare" runat="server" />
</asp:Content>
