/*
 * A guest's delivery address in the checkout's address step (DeliveryAddress.ascx, the enoDeliveryAddress block):
 * "Show delivery options" sends the address form to the checkout service (GetShippingOptionsForAddress), which keeps
 * it as the basket's delivery address; its shipping methods are listed by jquery.deliveryOptions.js, or the fields
 * it refuses are marked with their messages.
 */
(function ($) {
    $(function () {
        $('.enoDeliveryAddress').each(function () {
            var unit = $(this);
            var step = unit.closest('.enoAddressStep');
            var form = unit.find('fieldset.addressForm');
            unit.find('.enoGetDeliveryOptions').click(function () {
                $.antiForgeryCall(step.data('service') + 'GetShippingOptionsForAddress', { address: form.addressForm() }).done(function (result) {
                    form.addressFormErrors(result.ValidateAddressResults);
                    step.find('.enoDeliveryOptions').deliveryOptions(result.DeliveryOptions || []);
                });
            });
        });
    });
})(jQuery);
