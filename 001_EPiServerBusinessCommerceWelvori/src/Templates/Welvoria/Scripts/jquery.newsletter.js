/* The newsletter sign-up (Units/Placeable/Newsletter.ascx): the e-mail address and the text of the captcha image
   (data-captcha, which keeps its text in the session) posted to the newsletter service's RegisterEmail
   (data-service); the unit's text for the service's answer is shown, and a new image is drawn for the next try. */
(function ($) {
    $.fn.newsletter = function () {
        return this.each(function () {
            var unit = $(this), image = unit.find(".enoNewsletterCaptcha");
            var draw = function () {
                image.attr("src", unit.data("captcha") + "?" + $.now());
            };
            var show = function (key) {
                unit.find(".enoNewsletterMessage").hide().filter("[data-key='" + key + "']").show();
            };
            var signUp = function () {
                $.ajax({
                    url: unit.data("service") + "RegisterEmail",
                    type: "POST",
                    contentType: "application/json; charset=utf-8",
                    dataType: "json",
                    data: JSON.stringify({ email: unit.find(".enoNewsletterEmail").val(), secureText: unit.find(".enoNewsletterSecureText").val() })
                }).done(function (result) {
                    show(result.IsSuccess ? "Registered" : result.Message);
                }).fail(function () {
                    show("NewsletterOtherCase");
                }).always(function () {
                    unit.find(".enoNewsletterSecureText").val("");
                    draw();
                });
            };
            unit.find(".enoNewsletterSignUp").click(function (e) {
                e.preventDefault();
                signUp();
            });
            // Enter in a field signs up rather than posting the page's form.
            unit.find("input:text").keydown(function (e) {
                if (e.which === 13) {
                    e.preventDefault();
                    signUp();
                }
            });
            draw();
        });
    };
    $(function () {
        $(".enoNewsletter").newsletter();
    });
})(jQuery);
