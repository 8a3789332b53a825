/*
 * The company checkout's payment step (CompanyPaymentStep.ascx, the enoCompanyPaymentStep block), once the address
 * step shows it: lists each shipment of the checkout service's payment step information in the site's language
 * (GetPaymentStepInformation: address, method, lines, subtotal, shipping and tax) with the order's discount and the
 * total to pay.
 */
(function ($) {
    $(function () {
        $('.enoCompanyPaymentStep').on('welvoria.show', function () {
            var step = $(this);
            $.antiForgeryCall(step.data('service') + 'GetPaymentStepInformation', { languageCode: step.data('language') }).done(function (result) {
                if (!result.IsSuccess) {
                    return;
                }
                var list = step.find('.enoShipments').empty();
                $.each(result.Result.Items, function (i, shipment) {
                    var lines = $('<ul></ul>');
                    $.each(shipment.LineItems || [], function (j, line) {
                        lines.append($('<li></li>').text(line.DisplayName + ' ' + line.Quantity));
                    });
                    list.append($('<li></li>').append(
                        $('<p></p>').text(shipment.Index + '. ' + (shipment.ShippingAddressTitle || '') + ', ' + (shipment.ShippingAddressContent || '') + ' ' +
                            (shipment.Zip || '') + ' ' + (shipment.CountryName || '') + ': ' + (shipment.ShippingMethodName || '')),
                        lines,
                        $('<p></p>').text('Subtotal ' + shipment.SubtotalCost + ' Shipping ' + shipment.ShippingCost + ' Tax ' + shipment.ShipmentTax)));
                });
                step.find('.enoDiscount').text(result.Result.OrderDiscount);
                step.find('.enoTotal').text(result.Result.TotalToPay);
            });
        });
    });
})(jQuery);
