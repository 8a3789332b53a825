<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="BasketPromotion.aspx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.BasketPromotion" %>
<div class="enoBasketPromotion">
    <asp:TextBox ID="PromotionCode" runat="server" CssClass="enoInput" />
    <asp:LinkButton ID="ApplyPromotionButton" runat="server" />
    <asp:Literal ID="PromotionMessage" runat="server" Visible="false" />
</div>
