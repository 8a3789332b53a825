<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.LineItemDiscountTemplate" %>
<asp:Label ID="label1" runat="server" />
