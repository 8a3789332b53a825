<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutPlaceOrder" %>
<%@ Register TagPrefix="Welvoria" TagName="OptionalPaymentMethodList" Src="OptionalPaymentMethodList.ascx" %>
<%-- The payment options and the place-order button of the checkout's and the company checkout's payment steps. --%>
<Welvoria:OptionalPaymentMethodList ID="PaymentMethodList" runat="server" />
<asp:Label ID="PlaceOrderMessage" runat="server" CssClass="enoError" />
<asp:Button ID="PlaceOrder" runat="server" OnClick="PlaceOrder_Click" Text="Place order" />
