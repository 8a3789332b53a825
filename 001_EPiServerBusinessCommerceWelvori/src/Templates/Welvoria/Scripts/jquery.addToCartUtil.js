/*
 * Puts products into the basket through the cart service (CartService.svc/AddToCart with productCode and
 * quantity). The service runs the call only with the session's anti-forgery token, which every page writes
 * into the AntiForgery cookie and the browser sends with the call; its answer carries the session's next
 * token (TokenKey), which is written back into that cookie for the next call.
 * A click on a link of the class enoAddToCart adds the product of its (or its item's) data-code, in the
 * quantity chosen in its item's select (else 1), through the cart service of the nearest data-cart (else the one of this
 * script's web root), and shows the answer after the link; "basketchanged" is then triggered on the
 * document. $.addToCart(productCode, quantity[, service]) is the call itself, a promise of its ResultMessage.
 * A refused call (a fault, such as the catalog's licence check) shows the fault's reason.
 */
(function ($) {
    var script = $("script[src*='jquery.addToCartUtil.js']").attr("src") || "";
    var defaultService = script.replace(/Templates\/Welvoria\/Scripts\/.*$/, "") + "Services/CartService.svc/";

    $.addToCart = function (productCode, quantity, service) {
        return $.antiForgeryCall((service || defaultService) + "AddToCart", { productCode: productCode, quantity: quantity });
    };

    $(document).on("click", ".enoAddToCart", function (e) {
        e.preventDefault();
        var link = $(this);
        var select = link.closest("li, tr, div").find("select").first();
        $.addToCart(String(link.closest("[data-code]").data("code")), select.length ? parseInt(select.val(), 10) : 1, link.closest("[data-cart]").data("cart"))
            .done(function (result) {
                $.showAnswer(link, result.IsSuccess ? result.Message || "Added to your basket." : result.Message);
                if (result.IsSuccess) {
                    $(document).trigger("basketchanged");
                }
            })
            .fail(function (xhr) {
                $.showAnswer(link, $.serviceFault(xhr));
            });
    });
})(jQuery);
