/*
 * The reviews tab of a wine (.enoRecentReviews, whose markup writes the recent-reviews service's path, the
 * wine's code, catalog entry id and page id, and the expert reviews' image): it lists the wine's recent
 * reviews (RecentReviewsService.svc/GetRecentReviews: productCode, viewAllMode), the latest expert review and
 * the two latest of the members, or all of them after "View all"; a signed-in member writes a review
 * (PostComment: entityId, pageId, header, body; pending until approved) and reports another's
 * (ReportReview: reviewId, reportDescription), in the dialog of jquery.reviewdialog.js. Posting and
 * reporting run behind the session's anti-forgery token of the AntiForgery cookie, which each answer's
 * TokenKey renews. A refused call (a fault, such as the catalog's licence check) shows the fault's reason.
 */
(function ($) {
    $.fn.recentReviews = function (options) {
        var texts = $.extend({
            none: "No reviews yet.", viewAll: "View all", write: "Write a review", report: "Report", reported: "Reported.",
            pending: "Awaiting approval", heading: "Heading", review: "Review", reason: "Why do you report this review?"
        }, options);

        return this.each(function () {
            var tab = $(this);
            var service = tab.data("service");
            var message = $("<p class='enoMessage'/>");
            var reviews = $("<div class='enoReviews'/>");
            var viewAll = $("<a href='#' class='enoViewAll'/>").text(texts.viewAll).hide();
            var write = $("<a href='#' class='enoWriteReview'/>").text(texts.write).hide();
            tab.empty().append(message, reviews, viewAll, " ", write);

            var review = function (item) {
                var div = $("<div class='enoReview'/>").toggleClass("enoExpertReview", item.IsExpertReview);
                if (item.IsExpertReview) {
                    div.append($("<img/>").attr({ src: tab.data("expert-image"), alt: "" }));
                }
                // The service sends the heading HTML-encoded, to be shown as markup.
                div.append($("<h4/>").html(item.Header), $("<p class='enoReviewBy'/>").text(item.AuthorName + ", " + item.PostdateString),
                    $("<p/>").text(item.Body));
                if (item.IsPending) {
                    div.append($("<p class='enoPending'/>").text(texts.pending));
                }
                if (item.IsReportFunctionAllowed) {
                    div.append($("<a href='#' class='enoReport'/>").text(texts.report).click(function (e) {
                        e.preventDefault();
                        var link = $(this);
                        $.reviewDialog({
                            title: texts.report, fields: [{ name: "reportDescription", label: texts.reason, multiline: true }],
                            submit: function (values) {
                                return $.antiForgeryCall(service + "ReportReview", { reviewId: item.Id, reportDescription: values.reportDescription })
                                    .done(function (result) {
                                        if (result.IsSuccess) {
                                            link.replaceWith($("<span class='enoMessage'/>").text(texts.reported));
                                        }
                                    });
                            }
                        });
                    }));
                }
                return div;
            };

            var load = function (all) {
                $.ajax({ type: "POST", url: service + "GetRecentReviews", contentType: "application/json; charset=utf-8", dataType: "json",
                    data: JSON.stringify({ productCode: String(tab.data("code")), viewAllMode: all }) })
                    .done(function (result) {
                        var items = result.Items || [];
                        message.text(items.length ? "" : texts.none);
                        reviews.empty().append($.map(items, function (item) { return review(item)[0]; }));
                        viewAll.toggle(!all && items.length > 0);
                        write.toggle(result.IsLoggedIn);
                    })
                    .fail(function (xhr) {
                        message.text($.serviceFault(xhr));
                    });
            };

            viewAll.click(function (e) {
                e.preventDefault();
                load(true);
            });
            write.click(function (e) {
                e.preventDefault();
                $.reviewDialog({
                    title: texts.write, fields: [{ name: "header", label: texts.heading }, { name: "body", label: texts.review, multiline: true }],
                    submit: function (values) {
                        return $.antiForgeryCall(service + "PostComment", { entityId: String(tab.data("entry")), pageId: tab.data("page"), header: values.header, body: values.body })
                            .done(function (result) {
                                if (result.IsSuccess) {
                                    load(false);
                                }
                            });
                    }
                });
            });
            load(false);
        });
    };

    $(function () {
        $(".enoRecentReviews").recentReviews();
    });
})(jQuery);
