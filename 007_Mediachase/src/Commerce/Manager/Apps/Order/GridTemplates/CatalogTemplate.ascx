<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.CatalogTemplate" %>
<asp:Literal ID="CatalogLiteral" runat="server" />
