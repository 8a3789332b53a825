<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutPaymentStep" %>
<%@ Register TagPrefix="Welvoria" TagName="EntryQuantityControl" Src="EntryQuantityControl.ascx" %>
<asp:ListView ID="BasketItemList" runat="server">
    <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
    <ItemTemplate>
        <li><%# GetLineItemDisplayName((Mediachase.Commerce.Orders.LineItem)Container.DataItem) %>
            <Welvoria:EntryQuantityControl ID="Quantity" runat="server" />
            <%# IsExistDiscount((Mediachase.Commerce.Orders.LineItem)Container.DataItem) ? GetItemDiscount((Mediachase.Commerce.Orders.LineItem)Container.DataItem).ToString() : string.Empty %></li>
    </ItemTemplate>
</asp:ListView>
<asp:Label ID="SubTotalCostString" runat="server" /> <asp:Label ID="ShippingCostString" runat="server" />
<asp:Label ID="OrderDiscountString" runat="server" /> <asp:Label ID="TotalCostString" runat="server" />
<asp:HiddenField ID="TotalCost" runat="server" />
