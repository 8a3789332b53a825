<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.OrderTotalAmountTemplate" %>
<asp:Label ID="lblOrderTotalAmount" runat="server" />
