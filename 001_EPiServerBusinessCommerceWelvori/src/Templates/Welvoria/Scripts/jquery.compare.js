/*
 * The compare check box of a product (the product list's items, the buy module): checked, the product
 * goes into the compare list (CompareProductService.svc/AddToCompareList with productCode), unchecked it
 * leaves it (RemoveFromCompareList); the service's message is shown beside it (the language file's text,
 * such as the limit of four wines of a kind), with a link to the compare page once the product is in.
 *   $(element).compare({ service: ..., comparePage: ..., code: ..., checked: true|false|undefined })
 * With checked left undefined the box asks the service (IsInCompareList) whether the product is in.
 * The buy module's element (.enoBuyModule, whose data-code, data-compare and data-compare-page its markup
 * writes) gets its box when the page is ready. A refused call (a fault, such as the catalog's licence
 * check) shows the fault's reason.
 */
(function ($) {
    var call = function (service, operation, code) {
        return $.ajax({ type: "POST", url: service + operation, contentType: "application/json; charset=utf-8", dataType: "json", data: JSON.stringify({ productCode: code }) });
    };

    $.fn.compare = function (options) {
        var settings = $.extend({ compareText: "Compare", comparePageText: "Compare wines" }, options);

        return this.each(function () {
            var box = $("<input type='checkbox'/>");
            var message = $("<span class='enoMessage'/>");
            var link = $("<a/>").attr("href", settings.comparePage).text(settings.comparePageText).hide();
            $(this).append($("<label class='enoCompare'/>").append(box, " ", settings.compareText), " ", message, " ", link);
            var show = function (inList) {
                box.prop("checked", inList);
                link.toggle(inList && !!settings.comparePage);
            };
            var fail = function (xhr) {
                message.text($.serviceFault(xhr));
            };

            if (settings.checked === undefined) {
                call(settings.service, "IsInCompareList", settings.code).done(function (result) { show(result.IsSuccess); }).fail(fail);
            } else {
                show(settings.checked);
            }
            box.change(function () {
                var adding = box.prop("checked");
                call(settings.service, adding ? "AddToCompareList" : "RemoveFromCompareList", settings.code)
                    .done(function (result) {
                        message.text(result.Message || "");
                        show(adding === result.IsSuccess);
                    })
                    .fail(function (xhr) {
                        show(!adding);
                        fail(xhr);
                    });
            });
        });
    };

    $(function () {
        $(".enoBuyModule").each(function () {
            var module = $(this);
            module.compare({ service: module.data("compare"), comparePage: module.data("compare-page"), code: String(module.data("code")) });
        });
    });
})(jQuery);
