/*
 * The dialog in which a member writes a review of a wine or reports another's review (jquery.RecentReviews.js):
 *   $.reviewDialog({ title: ..., fields: [{ name: "header", label: "Heading" }, { name: "body", label: "Review", multiline: true }],
 *                    submit: function (values) { return the service call's promise; } })
 * opens it over the page; its send button hands the fields' values by name to submit, and the dialog closes
 * on the answer's IsSuccess, else shows the answer's message (the language file's text, such as a blank
 * heading or review refused; a refusal without one is "Not sent.") or the fault's reason of a refused call,
 * and stays open. Cancel closes it.
 */
(function ($) {
    $.reviewDialog = function (options) {
        var settings = $.extend({ title: "", fields: [], sendText: "Send", cancelText: "Cancel", failedText: "Not sent.", submit: null }, options);
        var dialog = $("<div class='enoReviewDialog' role='dialog'/>").append($("<h3/>").text(settings.title));
        var inputs = {};
        $.each(settings.fields, function (i, field) {
            inputs[field.name] = field.multiline ? $("<textarea rows='5'/>") : $("<input type='text'/>");
            dialog.append($("<label/>").text(field.label).append($("<br/>"), inputs[field.name]));
        });
        var message = $("<p class='enoMessage'/>");
        var send = $("<button type='button' class='enoSend'/>").text(settings.sendText);
        var cancel = $("<button type='button' class='enoCancel'/>").text(settings.cancelText);
        dialog.append(message, send, " ", cancel).appendTo("body");
        inputs[settings.fields[0].name].focus();

        cancel.click(function () { dialog.remove(); });
        send.click(function () {
            var values = {};
            $.each(inputs, function (name, input) { values[name] = input.val(); });
            send.prop("disabled", true);
            settings.submit(values)
                .done(function (result) {
                    if (result.IsSuccess) {
                        dialog.remove();
                    } else {
                        message.text(result.Message || settings.failedText);
                    }
                })
                .fail(function (xhr) { message.text($.serviceFault(xhr)); })
                .always(function () { send.prop("disabled", false); });
        });
        return dialog;
    };
})(jQuery);
