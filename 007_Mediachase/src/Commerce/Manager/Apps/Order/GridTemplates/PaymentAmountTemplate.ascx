<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.PaymentAmountTemplate" %>
<asp:Label ID="lblPaymentAmount" runat="server" />
