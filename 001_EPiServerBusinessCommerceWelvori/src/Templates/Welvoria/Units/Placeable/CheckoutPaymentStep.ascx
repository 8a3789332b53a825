<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutPaymentStep" %>
<%@ Register TagPrefix="Welvoria" TagName="EntryQuantityControl" Src="EntryQuantityControl.ascx" %>
<%@ Register TagPrefix="Welvoria" TagName="PlaceOrder" Src="CheckoutPlaceOrder.ascx" %>
<%-- Shown by the address step's script once the address form is submitted, and after a place-order postback. --%>
<div class="enoPaymentStep" data-service="<%= ResolveUrl("~/Services/CheckoutService.svc/") %>"<%= IsPostBack ? "" : " style=\"display:none\"" %>>
<asp:ListView ID="BasketItemList" runat="server">
    <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
    <ItemTemplate>
        <li><%# GetLineItemDisplayName((Mediachase.Commerce.Orders.LineItem)Container.DataItem) %>
            <Welvoria:EntryQuantityControl ID="Quantity" runat="server" />
            <%# IsExistDiscount((Mediachase.Commerce.Orders.LineItem)Container.DataItem) ? GetItemDiscount((Mediachase.Commerce.Orders.LineItem)Container.DataItem).ToString() : string.Empty %></li>
    </ItemTemplate>
</asp:ListView>
<p>Subtotal <asp:Label ID="SubTotalCostString" runat="server" CssClass="enoSubtotal" /> Shipping <asp:Label ID="ShippingCostString" runat="server" CssClass="enoShipping" />
Discount <asp:Label ID="OrderDiscountString" runat="server" CssClass="enoDiscount" /> Total <asp:Label ID="TotalCostString" runat="server" CssClass="enoTotal" /></p>
<asp:HiddenField ID="TotalCost" runat="server" />
<Welvoria:PlaceOrder ID="PlaceOrder" runat="server" />
</div>
