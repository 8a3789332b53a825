<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.OrderLinkFromPaymentPlan" %>
<asp:HyperLink ID="HyperLink1" runat="server" />
