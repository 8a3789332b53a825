/*
 * Declares the JSON WCF contract for checkout steps. It covers payment step information, shipping
 * options for an address given in full or by id, payment cost, submitting the address form for
 * single or company checkout, and resetting the shipping address. Every operation except
 * GetPaymentCost is a POST with its parameters wrapped in one JSON object, and all but the first
 * answer with CheckoutResult.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [ServiceContract]
    public interface ICheckoutService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        CompanyCheckoutPaymentResult GetPaymentStepInformation(string languageCode);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        CheckoutResult GetShippingOptionsForAddress(Address address);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        CheckoutResult GetShippingOptionsByAddressId(Guid addressId);

        /// <summary>
        /// GetPaymentCost is the only GET here, and it takes no parameters, so the wrapped request
        /// style has nothing to wrap.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        CheckoutResult GetPaymentCost();

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        CheckoutResult SubmitAddressForm(bool useAsDeliveryAddress, Guid selectedShippingMethodId, Address billingAddress, Guid billingAddressId);

        /// <summary>
        /// This is the company form of SubmitAddressForm: it adds isMultipleShipment and a
        /// DeliveryInfo array before the same delivery flag, shipping method and billing
        /// parameters.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        CheckoutResult SubmitCompanyAddressForm(bool isMultipleShipment, Guid selectedShippingMethodId, DeliveryInfo[] multipleDeliveryInfo, bool useAsDeliveryAddress, Address billingAddress, Guid billingAddressId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        CheckoutResult ResetShippingAddress();
    }
}
