<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.LineItemFulfillmentWarehouseTemplate" %>
<asp:Label ID="label1" runat="server" />
