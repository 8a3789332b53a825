<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="WineCompareModule.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.WineCompareModule" %>
<%-- The tabs of the products' kinds open the compare view of a kind (the "mc" query value that the unit reads). --%>
<script type="text/javascript">var CSCompareProducts = { OpenCompareView: function (metaClassName) { window.location.search = "?mc=" + encodeURIComponent(metaClassName); } };</script>
<asp:Panel ID="EmptyPanel" runat="server" />
<asp:Panel ID="CompareProductsPanel" runat="server">
    <asp:Repeater ID="CompareGroupsRepeater" runat="server">
        <ItemTemplate><li id="liCompareGroup" runat="server"><asp:HyperLink ID="CompareGroup" runat="server" /><asp:Label ID="labelCompareGroup" runat="server" /></li></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="RepeaterProductImage" runat="server"><ItemTemplate><span></span></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="RepeaterProductSummary" runat="server"><ItemTemplate><span></span></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="RepeaterProductPrice" runat="server"><ItemTemplate><span></span></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="RepeaterProductDescription" runat="server"><ItemTemplate><span></span></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="RepeaterProductQuantity" runat="server">
        <ItemTemplate><div class="enoCompareBuy" data-code="<%# Eval("ID") %>" data-cart="<%# CartServicePath %>"><asp:DropDownList ID="ProductQuantity" runat="server" /><asp:HyperLink ID="AddToBasket" runat="server" CssClass="enoLargeButton enoAddToCart" Text="Add to basket" /><asp:HyperLink ID="AddToWishList" runat="server" CssClass="enoAddToWishList" Text="Add to wish list" /></div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="RepeaterProductDetail" runat="server"><ItemTemplate><span></span></ItemTemplate></asp:Repeater>
    <asp:LinkButton ID="ClearCompareButton" runat="server" />
</asp:Panel>
