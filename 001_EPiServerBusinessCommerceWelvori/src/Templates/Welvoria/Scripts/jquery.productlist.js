/*
 * The product list of the search results unit (.enoProductList, whose markup writes the services' paths,
 * the compare page, the catalog node, the page size and the page's language as data-* attributes): a
 * node's list asks the product search service for the node's products
 * (SearchProductService.svc/SearchProducts: catalogNodeCode, startingRecord, recordsToRetrieve,
 * languageCode, mappedFilters), the search page for those of the keyword of its "search" query value
 * (SearchProductsByKeyword: startingRecord, recordsToRetrieve, languageCode, keyword). It shows the answer's
 * message (the node's count, or no wines), each product with its link, image, rating, description,
 * promotions and prices, its quantities with an add-to-basket link (jquery.addToCartUtil.js), its compare
 * box (jquery.compare.js) and its wish-list link (jquery.addtowishlist.js), and the pager
 * (jquery.pager.js) for the answer's ProductCount. A refused call (a fault, such as the catalog's licence
 * check) shows the fault's reason in place of the list.
 */
(function ($) {
    var keyword = function () {
        var match = /[?&]search=([^&#]*)/.exec(window.location.search);
        return match ? decodeURIComponent(match[1].replace(/\+/g, " ")) : "";
    };

    $.fn.productList = function (options) {
        var texts = $.extend({ reviews: "reviews", addToCart: "Add to basket", addToWishList: "Add to wish list" }, options);

        return this.each(function () {
            var list = $(this);
            var pageSize = parseInt(list.data("page-size"), 10) > 0 ? parseInt(list.data("page-size"), 10) : 10;
            var node = list.data("node") ? String(list.data("node")) : "";
            var message = $("<p class='enoProductListMessage'/>");
            var products = $("<ul class='enoProducts'/>");
            var pager = $("<div/>");
            list.empty().append(message, products, pager);

            var item = function (product) {
                var li = $("<li class='enoProduct'/>").attr("data-code", product.Code);
                var link = function () { return $("<a/>").attr("href", product.ProductPageLink); };
                li.append(link().append($("<img/>").attr({ src: product.Image, alt: "" })));
                // The service sends the name HTML-encoded, to be shown as markup.
                li.append($("<h3/>").append(link().html(product.Name)));
                li.append($("<span class='enoRating'/>").addClass("enoRating" + product.Rating).text(product.Rating),
                    " ", $("<span class='enoReviewCount'/>").text(product.NumberOfReview + " " + texts.reviews));
                li.append($("<p class='enoDescription'/>").text(product.ShortDescription || ""));
                if (product.Promotions && product.Promotions.length) {
                    li.append($("<ul class='enoPromotions'/>").append($.map(product.Promotions, function (name) { return $("<li/>").text(name)[0]; })));
                }
                li.append($("<p class='enoPrice'/>").append(
                    $("<span class='enoListPrice'/>").text(product.ListPrice || "").toggleClass("enoOldPrice", !!product.DiscountPrice),
                    " ", $("<span class='enoDiscountPrice'/>").text(product.DiscountPrice || ""),
                    " ", $("<span class='enoSave'/>").text(product.DiscountPrice ? product.SaveInformation || "" : "")));
                if (product.Quantities && product.Quantities.length) {
                    var quantities = $("<select/>").append($.map(product.Quantities, function (quantity) { return $("<option/>").val(quantity).text(quantity)[0]; }));
                    li.append($("<div class='enoBuy'/>").append(quantities, " ",
                        $("<a href='#' class='enoAddToCart'/>").attr("data-code", product.Code).text(texts.addToCart), " ",
                        $("<a href='#' class='enoAddToWishList'/>").attr("data-code", product.Code).text(texts.addToWishList)));
                }
                li.append($("<div/>").compare({ service: list.data("compare"), comparePage: list.data("compare-page"), code: product.Code, checked: product.IsInCompareList }));
                return li;
            };

            var show = function (page) {
                var parameters = { startingRecord: (page - 1) * pageSize, recordsToRetrieve: pageSize, languageCode: list.data("language") };
                var operation = "SearchProductsByKeyword";
                if (node) {
                    operation = "SearchProducts";
                    parameters.catalogNodeCode = node;
                    parameters.mappedFilters = "";
                } else {
                    parameters.keyword = keyword();
                }
                $.ajax({ type: "POST", url: list.data("service") + operation, contentType: "application/json; charset=utf-8", dataType: "json", data: JSON.stringify(parameters) })
                    .done(function (result) {
                        message.text(result.IsSuccess ? result.CatalogNodeMessage || "" : result.Message || "");
                        products.empty().append($.map(result.Items || [], function (product) { return item(product)[0]; }));
                        pager.pager({ pageSize: pageSize, total: result.ProductCount, page: page, onPage: show });
                    })
                    .fail(function (xhr) {
                        message.text($.serviceFault(xhr));
                        products.empty();
                        pager.empty();
                    });
            };
            show(1);
        });
    };

    $(function () {
        $(".enoProductList").productList();
    });
})(jQuery);
