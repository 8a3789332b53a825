<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives.OrderStatusTitle" %>
<asp:Label ID="Label8" runat="server" />
<asp:Label ID="lblOrderStatus" runat="server" />
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="lblCouponCode" runat="server" />
