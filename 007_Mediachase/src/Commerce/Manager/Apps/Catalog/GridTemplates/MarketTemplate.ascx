<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Catalog.GridTemplates.MarketTemplate" %>
<asp:Label ID="MarketLabel" runat="server" />
