<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyOrders.OrdersHistory" %>
<asp:ListView ID="OrderListView" runat="server">
    <LayoutTemplate><table class="enoOrderHistory"><tr id="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><a href="<%# GetPageLinkValueFromStartPage("OrderDetailPage") %>?OrderId=<%# Eval("OrderGroupId") %>"><%# HttpUtility.HtmlEncode(Eval("TrackingNumber")) %></a></td>
            <td><%# HttpUtility.HtmlEncode(Eval("Created")) %></td>
            <td><%# GetBillingAddressFullNameHtmlEncoded((Mediachase.Commerce.Orders.PurchaseOrder)Container.DataItem) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("Total")) %> <%# HttpUtility.HtmlEncode(Eval("BillingCurrency")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("Status")) %></td>
            <td><asp:LinkButton ID="ReoderLink" runat="server" OnCommand="ReoderLink_Command" CommandArgument='<%# Eval("OrderGroupId") %>' Text="Reorder" /></td>
        </tr>
    </ItemTemplate>
    <EmptyDataTemplate><p class="enoNoOrders"></p></EmptyDataTemplate>
</asp:ListView>
