/*
 * The delivery options of the checkout's address step (DeliveryOptions.ascx, the enoDeliveryOptions block): lists the
 * shipping methods that the checkout service offers for the delivery address (DeliveryOption: Id, Name, Cost,
 * IsSelected) as a choice, the offered default chosen, and gives the chosen method's id.
 */
(function ($) {
    $.fn.deliveryOptions = function (options) {
        return this.each(function () {
            var list = $('<ul class="enoDeliveryOptionList"></ul>');
            $.each(options, function (i, option) {
                var input = $('<input type="radio" name="enoDeliveryOption" />').val(option.Id).prop('checked', option.IsSelected);
                list.append($('<li></li>').append($('<label></label>').append(input, ' ', $('<span></span>').text(option.Name + ' ' + option.Cost))));
            });
            $(this).empty().append(options.length ? list : $('<p class="enoNoDeliveryOption">No delivery to this address.</p>'));
        });
    };

    $.fn.selectedDeliveryOption = function () {
        return this.find('input[name=enoDeliveryOption]:checked').val();
    };
})(jQuery);
