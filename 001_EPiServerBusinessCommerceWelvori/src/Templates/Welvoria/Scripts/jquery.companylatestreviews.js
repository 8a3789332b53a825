/* The latest reviews of the company's members (Units/Placeable/CompanyProfile/LatestReviews.ascx): the reviews
   service's GetCompanyLatestReviews for the page's language (data-service, data-language), each review with its
   author, wine, region, date and text. */
(function ($) {
    $.fn.companylatestreviews = function () {
        return this.each(function () {
            var unit = $(this);
            $.ajax({
                url: unit.data("service") + "GetCompanyLatestReviews",
                type: "POST",
                contentType: "application/json; charset=utf-8",
                dataType: "json",
                data: JSON.stringify({ isViewAllMode: false, languageCode: unit.data("language") })
            }).done(function (result) {
                var reviews = $("<ul class='enoReviews'></ul>");
                $.each(result.Items || [], function (i, review) {
                    var row = $("<li class='enoReview'></li>").appendTo(reviews);
                    $("<h4></h4>").text(review.Header).appendTo(row);
                    $("<span class='enoReviewAuthor'></span>").text(review.AuthorName).appendTo(row);
                    $("<a class='enoReviewProduct'></a>").attr("href", review.ProductPageLink).text(review.PageName).appendTo(row);
                    $("<a class='enoReviewRegion'></a>").attr("href", review.RegionPageLink).text(review.RegionName).appendTo(row);
                    $("<span class='enoReviewDate'></span>").text(review.PostdateString).appendTo(row);
                    $("<p></p>").html(review.HtmlBody).appendTo(row);
                });
                unit.empty().append(reviews);
            });
        });
    };
    $(function () {
        $(".enoCompanyLatestReviews").companylatestreviews();
    });
})(jQuery);
