<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="BasketSummary.aspx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.BasketSummary" %>
<div class="enoBasketSummary">
    <p><asp:Literal ID="LiteralSubTotal" runat="server" /></p>
    <p><asp:Literal ID="LiteralOrderDiscount" runat="server" /></p>
    <p><asp:Literal ID="LiteralCompanyDiscount" runat="server" /></p>
    <p><asp:Literal ID="LiteralTotalOrder" runat="server" /></p>
    <p><%# DiscountAwarded %> <%# LoyaltyPoints %> <%# LoginRequest %></p>
</div>
