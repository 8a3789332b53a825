<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutConfirmationStep" %>
<%@ Register TagPrefix="Welvoria" Namespace="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable" Assembly="EPiServer.Business.Commerce.Welvoria" %>
<p><%: OrderNumber %> <%: EmailAddress %></p>
<Welvoria:Advertises ID="AdvertiseList" runat="server" />
