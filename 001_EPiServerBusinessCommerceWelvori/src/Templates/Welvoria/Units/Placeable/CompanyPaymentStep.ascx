<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyPaymentStep" %>
<%@ Register TagPrefix="Welvoria" TagName="PlaceOrder" Src="CheckoutPlaceOrder.ascx" %>
<%-- Shown by the address step's script, and after a place-order postback; jquery.paymentstep.js lists the shipments and
     totals of the checkout service's payment step information in the site's language. --%>
<div class="enoPaymentStep enoCompanyPaymentStep"<%= IsPostBack ? "" : " style=\"display:none\"" %> data-service="<%= ResolveUrl("~/Services/CheckoutService.svc/") %>" data-language="<%: Mediachase.Commerce.Website.SiteContext.Current.LanguageName %>">
<ul class="enoShipments"></ul>
<p>Discount <asp:Label ID="OrderDiscountString" runat="server" CssClass="enoDiscount" /> Total <asp:Label ID="TotalCostString" runat="server" CssClass="enoTotal" /></p>
<Welvoria:PlaceOrder ID="PlaceOrder" runat="server" />
</div>
