<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static.Basket" %>
<div class="enoBasket" data-service="<%: MiniCartWSPath %>">
    <a href="<%: ShoppingCartPath %>">Basket</a>: <span class="enoBasketItemCount"></span> items, <span class="enoBasketSubtotal"></span>
    <a href="<%: CheckoutPath %>">Checkout</a>
</div>
<%-- The mini basket's item count and subtotal, from the mini-cart service, read again when a product is put in the
     basket (jquery.addToCartUtil.js triggers basketchanged). --%>
<script type="text/javascript">
    $(function () {
        $(".enoBasket").each(function () {
            var basket = $(this);
            var show = function () {
                $.ajax({ url: basket.data("service") + "ObtainMiniCartContent", type: "GET", dataType: "json", cache: false }).done(function (content) {
                    basket.find(".enoBasketItemCount").text(content.ItemCount);
                    basket.find(".enoBasketSubtotal").text(content.FormattedSubtotal);
                });
            };
            $(document).on("basketchanged", show);
            show();
        });
    });
</script>
