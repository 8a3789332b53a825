<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.GridTemplates.OrderCustomerTemplate" %>
<asp:Label ID="NameLabel" runat="server" />
