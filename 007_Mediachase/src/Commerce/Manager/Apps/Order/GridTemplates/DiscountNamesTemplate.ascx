<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.DiscountNamesTemplate" %>
<asp:Label ID="lblDiscountNames" runat="server" />
