/*
 * Puts products on the wish list through the cart service (CartService.svc/AddToWishList with productCode
 * and quantity; a product in the basket moves from it), behind the session's anti-forgery token of the
 * AntiForgery cookie, which the answer's TokenKey renews, as for the basket (jquery.addToCartUtil.js).
 * A click on a link of the class enoAddToWishList (the product list's items, the compare page's wines, the
 * buy module's link) adds the product of its (or its item's) data-code, in the quantity chosen in its item's
 * select (else 1), through the cart service of the nearest data-cart, and shows the answer after the link. A
 * refused call (a fault, such as the catalog's licence check) shows the fault's reason.
 */
(function ($) {
    $(document).on("click", ".enoAddToWishList", function (e) {
        e.preventDefault();
        var link = $(this);
        var select = link.closest("li, tr, div").find("select").first();
        $.antiForgeryCall(link.closest("[data-cart]").data("cart") + "AddToWishList",
            { productCode: String(link.closest("[data-code]").data("code")), quantity: select.length ? parseInt(select.val(), 10) : 1 })
            .done(function (result) {
                $.showAnswer(link, result.IsSuccess ? result.Message || "Added to your wish list." : result.Message);
            })
            .fail(function (xhr) {
                $.showAnswer(link, $.serviceFault(xhr));
            });
    });
})(jQuery);
