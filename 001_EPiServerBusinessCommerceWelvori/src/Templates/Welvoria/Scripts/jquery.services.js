/*
 * What the storefront's scripts share, loaded by the master page after jQuery, before the units' scripts:
 * $.antiForgeryCall(url, parameters[, method]) posts a service operation's parameters as JSON (or, for "GET",
 * asks it with none) behind the session's anti-forgery token (the AntiForgery cookie, which the browser sends)
 * and writes the answer's TokenKey, the session's next token, back into that cookie; $.serviceFault(xhr) is a
 * refused call's reason (a fault, such as the catalog's licence check); $.showAnswer(link, text) shows an answer
 * after the link that asked.
 */
(function ($) {
    $.antiForgeryCall = function (url, parameters, method) {
        return $.ajax({ type: method || "POST", url: url, contentType: "application/json; charset=utf-8", dataType: "json",
                        data: method === "GET" ? undefined : JSON.stringify(parameters || {}) })
            .done(function (result) {
                if (result && result.TokenKey) {
                    document.cookie = "AntiForgery=" + result.TokenKey + "; path=/";
                }
            });
    };

    $.serviceFault = function (xhr) {
        var reason = /<Text[^>]*>([^<]*)<\/Text>/.exec(xhr.responseText || "");
        return reason ? $("<div/>").html(reason[1]).text() : xhr.statusText;
    };

    $.showAnswer = function (link, text) {
        var message = link.next(".enoMessage");
        if (!message.length) {
            message = $("<span class='enoMessage'/>").insertAfter(link).before(" ");
        }
        message.text(text);
    };
})(jQuery);
