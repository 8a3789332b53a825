/*
 * The checkout's address step (CheckoutAddressStep.ascx, CompanyCheckoutAddressStep.ascx, the enoAddressStep block):
 * a click on a delivery address (the units' .address blocks, data-address-id) has the checkout service reset the
 * basket's shipping addresses and merge its shipments, then asks for the address's shipping methods, which
 * jquery.deliveryOptions.js lists; a click on a billing address chooses it; "Continue to payment" submits the
 * delivery method and the billing address (SubmitAddressForm, or SubmitCompanyAddressForm for the company checkout,
 * with the rows of jquery.multipleDeliveryOptions.js when the lines go to several addresses) and then shows the
 * payment step (.enoPaymentStep) with the basket's totals (GetPaymentCost), scrolled to.
 */
(function ($) {
    var emptyId = '00000000-0000-0000-0000-000000000000';

    // The payment step, with the basket's payment cost in its totals; its own script fills the company's.
    function showPaymentStep(step, service) {
        var payment = $('.enoPaymentStep');
        step.hide();
        payment.show().trigger('welvoria.show');
        if (payment.find('.enoSubtotal').length) {
            $.antiForgeryCall(service + 'GetPaymentCost', null, 'GET').done(function (result) {
                if (result.IsSuccess) {
                    var cost = result.PaymentCost;
                    payment.find('.enoSubtotal').text(cost.SubtotalCostString);
                    payment.find('.enoShipping').text(cost.ShippingCostString);
                    payment.find('.enoDiscount').text(cost.DiscountAmountString);
                    payment.find('.enoTotal').text(cost.TotalCostString);
                    payment.find('input[type=hidden][id$=TotalCost]').val(cost.TotalCost.Amount);
                }
            });
        }
        if ($.scrollTo) {
            $.scrollTo(payment, 400);
        }
    }

    $(function () {
        $('.enoAddressStep').each(function () {
            var step = $(this);
            var service = step.data('service');
            var message = step.find('.enoAddressStepMessage');
            var billingId = emptyId;

            // A place-order postback shows the payment step again.
            if ($('.enoPaymentStep').is(':visible')) {
                showPaymentStep(step, service);
                return;
            }

            step.find('.enoDeliveryArea .address[data-address-id]').click(function () {
                var address = $(this);
                step.find('.enoDeliveryArea .address').removeClass('enoSelected');
                address.addClass('enoSelected');
                // One delivery address: the basket's shipments, split by an earlier delivery to several addresses, are
                // merged into one that ships every line before the address's shipping methods are asked.
                $.antiForgeryCall(service + 'ResetShippingAddress').then(function () {
                    return $.antiForgeryCall(service + 'GetShippingOptionsByAddressId', { addressId: address.data('address-id') });
                }).done(function (result) {
                    step.find('.enoDeliveryOptions').deliveryOptions(result.DeliveryOptions || []);
                    message.text(result.IsSuccess ? '' : (result.Message || ''));
                });
            }).css('cursor', 'pointer');

            step.find('.enoBillingArea .address[data-address-id]').click(function () {
                step.find('.enoBillingArea .address').removeClass('enoSelected');
                billingId = $(this).addClass('enoSelected').data('address-id');
                step.find('.enoUseAsDeliveryAddress').prop('checked', false);
            }).css('cursor', 'pointer');

            step.find('.enoSubmitAddressStep').click(function () {
                var useAsDeliveryAddress = step.find('.enoUseAsDeliveryAddress').prop('checked');
                // A guest's billing address form (a member's "add address" form saves an address of its own).
                var billingForm = step.find('.enoBillingArea fieldset.addressForm').filter(function () {
                    return !$(this).closest('.enoAddAddress').length;
                });
                var parameters = {
                    useAsDeliveryAddress: useAsDeliveryAddress,
                    selectedShippingMethodId: step.find('.enoDeliveryOptions').selectedDeliveryOption() || emptyId,
                    billingAddress: !useAsDeliveryAddress && billingForm.length ? billingForm.addressForm() : null,
                    billingAddressId: billingId
                };
                var operation = 'SubmitAddressForm';
                if (step.find('.enoMultipleShipment').length) {
                    var multiple = step.find('.enoMultipleShipment').prop('checked');
                    operation = 'SubmitCompanyAddressForm';
                    parameters.isMultipleShipment = multiple;
                    parameters.multipleDeliveryInfo = multiple ? step.find('.enoMultipleDelivery').multipleDeliveryInfo() : [];
                }
                $.antiForgeryCall(service + operation, parameters).done(function (result) {
                    if (billingForm.length) {
                        billingForm.addressFormErrors(result.ErrorInBillingAddress ? result.ValidateAddressResults : []);
                    }
                    message.text(result.Message || '');
                    if (result.IsSuccess) {
                        showPaymentStep(step, service);
                    }
                });
            });

            // The delivery address chosen at first: the member's preferred one, else the first listed.
            step.find('.enoDeliveryArea .address[data-address-id]').filter(function () {
                return $(this).data('address-id');
            }).first().click();
        });
    });
})(jQuery);
