<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutConfirmationStep" %>
<%@ Register TagPrefix="Welvoria" Namespace="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable" Assembly="EPiServer.Business.Commerce.Welvoria" %>
<p class="enoOrderConfirmation">Thank you for your order <span class="enoOrderNumber"><%: OrderNumber %></span>. Its confirmation is mailed to <span class="enoOrderEmail"><%: EmailAddress %></span>.</p>
<Welvoria:Advertises ID="AdvertiseList" runat="server" />
