/* The orders of the member's company (Units/Placeable/CompanyProfile/CompanyPage/CompanyOrders.ascx): a page of
   data-pagesize orders from the company order service's GetCompanyOrders (data-service), each with its date, total,
   tracking number and a link to its detail page (data-detail, to which the order's id is added), and page links
   under them (jquery.pager.js) for the TotalCount of the answer. */
(function ($) {
    $.fn.companyorderlist = function () {
        return this.each(function () {
            var unit = $(this), pageSize = unit.data("pagesize");
            var show = function (page) {
                $.ajax({
                    url: unit.data("service") + "GetCompanyOrders",
                    type: "POST",
                    contentType: "application/json; charset=utf-8",
                    dataType: "json",
                    data: JSON.stringify({ startingRecord: (page - 1) * pageSize, recordsToRetrieve: pageSize })
                }).done(function (result) {
                    var orders = $("<table class='enoOrders'></table>");
                    $.each(result.Items || [], function (i, order) {
                        $("<tr></tr>").append(
                            $("<td></td>").append($("<a></a>").attr("href", unit.data("detail") + order.OrderGroupId).text(order.OrderGroupId)),
                            $("<td></td>").text(order.OrderDate),
                            $("<td></td>").text(order.Total),
                            $("<td></td>").text(order.TrackingNumber || "")).appendTo(orders);
                    });
                    unit.empty().append(orders);
                    $("<div></div>").appendTo(unit).pager({ pageSize: pageSize, total: result.TotalCount, page: page, onPage: show });
                });
            };
            show(1);
        });
    };
    $(function () {
        $(".enoCompanyOrders").companyorderlist();
    });
})(jQuery);
