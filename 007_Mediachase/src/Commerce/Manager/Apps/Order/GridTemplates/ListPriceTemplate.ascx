<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.ListPriceTemplate" %>
<asp:Literal ID="ListPriceLiteral" runat="server" />
