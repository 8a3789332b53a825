<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="ShoppingBasketItemList.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.ShoppingBasketItemList" %>
<%@ Register TagPrefix="Welvoria" TagName="EntryQuantityControl" Src="EntryQuantityControl.ascx" %>
<asp:HiddenField ID="hidDeletedItemIndex" runat="server" />
<asp:ListView ID="BasketItemList" runat="server" DataKeyNames="LineItemId">
    <LayoutTemplate><table class="enoBasketItems"><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><%# GetLineItemDisplayName((Mediachase.Commerce.Orders.LineItem)Container.DataItem) %></td>
            <td><Welvoria:EntryQuantityControl ID="Quantity" runat="server" /></td>
            <td><%# IsExistDiscount((Mediachase.Commerce.Orders.LineItem)Container.DataItem) ? GetItemDiscount((Mediachase.Commerce.Orders.LineItem)Container.DataItem).ToString() : string.Empty %></td>
            <td><asp:LinkButton ID="RemoveCommand" runat="server" CommandName="Delete" CausesValidation="false" /></td>
        </tr>
    </ItemTemplate>
</asp:ListView>
