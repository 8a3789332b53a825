/*
 * Page links under a list whose pages a service answers (the product list, the company's orders):
 * $(element).pager({ pageSize: 10, total: 42, page: 1, onPage: function (page) { ... } })
 * draws "Previous 1 2 3 Next" for the total number of records (pages counted from 1); a click on a
 * page calls onPage with its number, and the caller asks the service for that page's records
 * (startingRecord = (page - 1) * pageSize) and draws the pager again. One page or none draws nothing.
 */
(function ($) {
    $.fn.pager = function (options) {
        var settings = $.extend({ pageSize: 10, total: 0, page: 1, previousText: "Previous", nextText: "Next", onPage: $.noop }, options);
        var pages = settings.pageSize > 0 ? Math.ceil(settings.total / settings.pageSize) : 0;

        return this.each(function () {
            var pager = $(this).empty().addClass("enoPager");
            if (pages < 2) {
                return;
            }
            var link = function (text, page) {
                if (page < 1 || page > pages || page === settings.page) {
                    return $("<span/>").text(text).addClass(page === settings.page ? "enoPagerCurrent" : "enoPagerDisabled");
                }
                return $("<a href='#'/>").text(text).data("page", page);
            };
            pager.append(link(settings.previousText, settings.page - 1));
            for (var page = 1; page <= pages; page++) {
                pager.append(" ", link(String(page), page));
            }
            pager.append(" ", link(settings.nextText, settings.page + 1));
            pager.find("a").click(function (e) {
                e.preventDefault();
                settings.onPage($(this).data("page"));
            });
        });
    };
})(jQuery);
