/*
 * The address form of the address units (Units/Placeable/CheckoutAddress/AddressForm.ascx, whose fields name the
 * address property they hold in data-field): fills it from an address, reads it back, marks the fields that the
 * services refuse with their messages, and saves a member's address through the address service (the units of class
 * enoAddAddress: the checkout's "add address" and the address book's form).
 */
(function ($) {
    var emptyId = '00000000-0000-0000-0000-000000000000';

    $.welvoriaEmptyId = emptyId;

    // With an address, fills the form's fields from it; without, reads the form into an address.
    $.fn.addressForm = function (address) {
        var fields = this.find('[data-field]');
        if (address === undefined) {
            var read = { AddressId: emptyId };
            fields.each(function () {
                read[$(this).data('field')] = $.trim($(this).val());
            });
            return read;
        }
        fields.each(function () {
            var value = address[$(this).data('field')];
            if (value !== undefined && value !== null) {
                $(this).val(value);
            }
        });
        return this;
    };

    // Shows the message of each field that the validation results refuse beside it, and clears the earlier ones.
    $.fn.addressFormErrors = function (results) {
        var form = this;
        form.find('.enoFieldError').remove();
        $.each(results || [], function (i, result) {
            if (!result.IsValid) {
                form.find('[data-field="' + result.FieldName + '"]').first().after($('<span class="enoFieldError"></span>').text(result.Message));
            }
        });
        return this;
    };

    $(function () {
        $('.enoAddAddress').each(function () {
            var unit = $(this);
            var form = unit.find('fieldset.addressForm');
            var service = unit.data('service');
            var addressId = unit.data('address-id');
            form.addressForm(unit.data('default-address') || {});
            if (addressId) {
                // The address that the edit link names, with its default flags.
                $.antiForgeryCall(service + 'GetAddress', { addressId: addressId }).done(function (result) {
                    if (result.IsSuccess) {
                        form.addressForm(result.Address);
                        unit.find('.enoDefaultBilling').prop('checked', result.Address.IsDefaultBillingAddress);
                        unit.find('.enoDefaultShipping').prop('checked', result.Address.IsDefaultShippingAddress);
                    }
                });
            }
            unit.find('.enoSaveAddress').click(function () {
                var address = form.addressForm();
                // A member's first address is the default one; the address book's boxes choose.
                var first = unit.hasClass('enoDefaultAddressState');
                var billing = unit.find('.enoDefaultBilling');
                var shipping = unit.find('.enoDefaultShipping');
                var parameters = {
                    address: address,
                    isDefaultBillingAddress: billing.length ? billing.prop('checked') : first,
                    isDefaultShippingAddress: shipping.length ? shipping.prop('checked') : first
                };
                if (addressId) {
                    address.AddressId = addressId;
                }
                $.antiForgeryCall(service + (addressId ? 'EditAddress' : 'AddAddress'), parameters).done(function (result) {
                    form.addressFormErrors(result.ValidateAddressResults);
                    if (result.IsSuccess) {
                        // The page lists the saved address again.
                        window.location.href = window.location.pathname;
                    } else {
                        unit.find('.enoAddressMessage').text(result.Message || '');
                    }
                });
            });
        });
    });
})(jQuery);
