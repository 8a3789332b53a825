using System;
using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// The checkout steps of the current user's basket, over the checkout controller.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CheckoutService : ServiceBase, ICheckoutService
    {
        private readonly CheckoutController _checkoutController;

        public CheckoutService() : this(new CheckoutController())
        {
        }

        public CheckoutService(CheckoutController checkoutController)
        {
            _checkoutController = checkoutController;
        }

        public CompanyCheckoutPaymentResult GetPaymentStepInformation(string languageCode)
        {
            return _checkoutController.GetPaymentStepInformation(languageCode);
        }

        public CheckoutResult GetShippingOptionsForAddress(Address address)
        {
            return _checkoutController.GetShippingOptionsForNewAddress(address);
        }

        public CheckoutResult GetShippingOptionsByAddressId(Guid addressId)
        {
            return _checkoutController.GetShippingOptions(addressId);
        }

        public CheckoutResult GetPaymentCost()
        {
            return _checkoutController.GetPaymentCost();
        }

        public CheckoutResult SubmitAddressForm(bool useAsDeliveryAddress, Guid selectedShippingMethodId, Address billingAddress, Guid billingAddressId)
        {
            return _checkoutController.SubmitAddressForm(useAsDeliveryAddress, selectedShippingMethodId, billingAddress, billingAddressId);
        }

        public CheckoutResult SubmitCompanyAddressForm(bool isMultipleShipment, Guid selectedShippingMethodId, DeliveryInfo[] multipleDeliveryInfo, bool useAsDeliveryAddress, Address billingAddress, Guid billingAddressId)
        {
            return _checkoutController.SubmitCompanyAddressForm(isMultipleShipment, selectedShippingMethodId, multipleDeliveryInfo, useAsDeliveryAddress, billingAddress, billingAddressId);
        }

        public CheckoutResult ResetShippingAddress()
        {
            return _checkoutController.ResetShippingAddress();
        }
    }
}
