<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives.OrderAffiliate" %>
<asp:Label ID="Label6" runat="server" />
<asp:DropDownList ID="AffiliateList" runat="server" />
