/*
 * The company checkout's deliveries to several addresses (MultipleDeliveryOptions.ascx, in the enoMultipleDelivery
 * block): the box "deliver the lines to several addresses" (.enoMultipleShipment) shows the rows in place of the one
 * delivery address, and each row is read as a delivery (DeliveryInfo: ProductId, Quantity, AddressId,
 * ShippingMethodId) for the checkout service's SubmitCompanyAddressForm.
 */
(function ($) {
    $.fn.multipleDeliveryInfo = function () {
        return this.find('.shipment').map(function () {
            var row = $(this);
            var field = function (name) {
                return row.find('[data-field=' + name + ']').val();
            };
            return {
                ProductId: field('ProductId'),
                Quantity: parseFloat(field('Quantity')) || 0,
                AddressId: field('AddressId') || '00000000-0000-0000-0000-000000000000',
                ShippingMethodId: field('ShippingMethodId') || '00000000-0000-0000-0000-000000000000'
            };
        }).get();
    };

    $(function () {
        $('.enoMultipleShipment').change(function () {
            var step = $(this).closest('.enoAddressStep');
            step.find('.enoMultipleDelivery').toggle(this.checked);
            step.find('.enoDeliveryArea').toggle(!this.checked);
        });
    });
})(jQuery);
