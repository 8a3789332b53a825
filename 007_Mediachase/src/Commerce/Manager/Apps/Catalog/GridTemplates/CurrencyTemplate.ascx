<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Catalog.GridTemplates.CurrencyTemplate" %>
<asp:Label ID="CurrencyLabel" runat="server" />
