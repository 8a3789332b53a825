/* The member's wish list (Units/Placeable/MyProfile/WishList/WishList.ascx): the wish-list service's
   GetWishListProducts for the page's language (data-service, data-language), each wine with its link, image,
   description, prices and promotions, the quantities that its link puts in the basket
   (jquery.addToCartUtil.js), and a button that removes it (RemoveProduct, which answers the list left);
   the service's message is shown for an empty list. */
(function ($) {
    $.fn.wishlist = function () {
        return this.each(function () {
            var unit = $(this), language = unit.data("language");
            var call = function (operation, parameters) {
                $.ajax({
                    url: unit.data("service") + operation,
                    type: "POST",
                    contentType: "application/json; charset=utf-8",
                    dataType: "json",
                    data: JSON.stringify(parameters)
                }).done(show);
            };
            var show = function (result) {
                var list = $("<ul class='enoWishListItems'></ul>");
                $.each(result.Items || [], function (i, item) {
                    var row = $("<li class='enoWishListItem'></li>").attr("data-code", item.Code).appendTo(list);
                    $("<a><img alt='' /></a>").attr("href", item.ProductPageLink).find("img").attr("src", item.Image).end().appendTo(row);
                    $("<a class='enoWishListName'></a>").attr("href", item.ProductPageLink).text(item.Name).appendTo(row);
                    $("<p></p>").text(item.ShortDescription).appendTo(row);
                    $("<p class='enoPrice'></p>").text(item.DiscountPrice || item.ListPrice).appendTo(row);
                    if (item.SaveInformation) {
                        $("<p class='enoSave'></p>").text(item.SaveInformation).appendTo(row);
                    }
                    $.each(item.Promotions || [], function (j, promotion) {
                        $("<p class='enoPromotion'></p>").text(promotion).appendTo(row);
                    });
                    // The quantities to put in the basket, which jquery.addToCartUtil.js adds with its enoAddToCart link.
                    var quantities = $("<select></select>").appendTo(row);
                    $.each(item.Quantities || [], function (j, quantity) {
                        $("<option></option>").val(quantity).text(quantity).appendTo(quantities);
                    });
                    $("<a href='#' class='enoAddToCart'></a>").text(unit.data("add")).appendTo(row);
                    $("<input type='button' class='enoWishListRemove' />").val(unit.data("remove")).click(function () {
                        call("RemoveProduct", { lineItemId: item.LineItemId, languageCode: language });
                    }).appendTo(row);
                });
                unit.empty().append(list);
                if (result.Message) {
                    $("<p class='enoMessage'></p>").text(result.Message).appendTo(unit);
                }
            };
            call("GetWishListProducts", { languageCode: language });
        });
    };
    $(function () {
        $(".enoWishList").wishlist();
    });
})(jQuery);
