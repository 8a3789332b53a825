/* The member's reviews on my page (Units/Placeable/MyProfile/MyPage/ReviewsTab.ascx): the reviews service's
   GetMyProfileReviews for the page's language (data-service, data-language), each review with its wine, region,
   date and text and a button that deletes it (DeleteReview, behind the anti-forgery token of the AntiForgery
   cookie, which the answer's TokenKey replaces: $.antiForgeryCall of jquery.services.js); the list is read again after a delete. */
(function ($) {
    $.fn.myprofilereviews = function () {
        return this.each(function () {
            var unit = $(this), service = unit.data("service");
            var list = function () {
                $.antiForgeryCall(service + "GetMyProfileReviews", { viewAllMode: false, languageCode: unit.data("language") }).done(function (result) {
                    var reviews = $("<ul class='enoReviews'></ul>");
                    $.each(result.Items || [], function (i, review) {
                        var row = $("<li class='enoReview'></li>").appendTo(reviews);
                        $("<h4></h4>").text(review.Header).appendTo(row);
                        $("<a class='enoReviewProduct'></a>").attr("href", review.ProductPageLink).text(review.PageName).appendTo(row);
                        $("<a class='enoReviewRegion'></a>").attr("href", review.RegionPageLink).text(review.RegionName).appendTo(row);
                        $("<span class='enoReviewDate'></span>").text(review.PostdateString).appendTo(row);
                        $("<p></p>").html(review.HtmlBody).appendTo(row);
                        $("<input type='button' class='enoReviewDelete' />").val(unit.data("delete")).click(function () {
                            $.antiForgeryCall(service + "DeleteReview", { reviewId: review.Id }).done(list);
                        }).appendTo(row);
                    });
                    unit.empty().append(reviews);
                });
            };
            list();
        });
    };
    $(function () {
        $(".enoReviewsTab").myprofilereviews();
    });
})(jQuery);
