<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyPaymentStep" %>
<%-- Shown by the address step's script; jquery.paymentstep.js lists the shipments and totals of the checkout service's
     payment step information in the site's language. --%>
<div class="enoPaymentStep enoCompanyPaymentStep" style="display:none" data-service="<%= ResolveUrl("~/Services/CheckoutService.svc/") %>" data-language="<%: Mediachase.Commerce.Website.SiteContext.Current.LanguageName %>">
<ul class="enoShipments"></ul>
<p>Discount <asp:Label ID="OrderDiscountString" runat="server" CssClass="enoDiscount" /> Total <asp:Label ID="TotalCostString" runat="server" CssClass="enoTotal" /></p>
</div>
