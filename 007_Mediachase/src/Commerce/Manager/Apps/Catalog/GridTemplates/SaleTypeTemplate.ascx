<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Catalog.GridTemplates.SaleTypeTemplate" %>
<asp:Label ID="SaleTypeLabel" runat="server" />
