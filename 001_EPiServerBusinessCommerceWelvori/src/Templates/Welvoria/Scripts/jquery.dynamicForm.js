/*
 * A form of repeated rows (the enoDynamicForm block, such as the company checkout's deliveries in
 * MultipleDeliveryOptions.ascx): "add" (.enoAddRow) copies the last row (.enoDynamicRow) with its choices, "remove"
 * (.enoRemoveRow) takes a row away while more than one is left.
 */
(function ($) {
    $.fn.dynamicForm = function () {
        return this.each(function () {
            var form = $(this);
            form.on('click', '.enoAddRow', function (e) {
                e.preventDefault();
                var last = form.find('.enoDynamicRow').last();
                var copy = last.clone();
                copy.find('select').each(function (i) {
                    $(this).val(last.find('select').eq(i).val());
                });
                last.after(copy);
            });
            form.on('click', '.enoRemoveRow', function (e) {
                e.preventDefault();
                if (form.find('.enoDynamicRow').length > 1) {
                    $(this).closest('.enoDynamicRow').remove();
                }
            });
        });
    };

    $(function () {
        $('.enoDynamicForm').dynamicForm();
    });
})(jQuery);
