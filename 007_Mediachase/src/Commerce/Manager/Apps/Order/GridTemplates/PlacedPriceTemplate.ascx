<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.PlacedPriceTemplate" %>
<asp:Label ID="lblPlacedPrice" runat="server" />
