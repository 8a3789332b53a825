/*
 * Wraps the AuthorizeNet SDK for the payment plugin. Customer-profile work, voids, authorizations
 * and captures go through a CustomerGateway. Raw profile-transaction requests go through an
 * HttpXmlUtility. Transaction and merchant lookups use the SDK's API controllers. The constructor
 * builds both clients once from the same TransactionRequest credentials and test flag, so every
 * call targets the same account and mode. Each public member is virtual so a subclass can replace
 * individual calls. CreateCustomer maps non-recoverable gateway errors to PaymentException; the
 * other calls let SDK exceptions pass through.
 */
using System;
using System.Linq;
using AuthorizeNet;
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers;
using AuthorizeNet.Api.Controllers.Bases;
using AuthorizeNet.APICore;
using EPiServer;
using Mediachase.Commerce.Orders.Exceptions;
using Address = AuthorizeNet.Address;


namespace Mediachase.Commerce.Plugins.Payment.Authorize
{
    internal class AuthorizeNetService
    {
        private readonly TransactionRequest _transactionRequest;
        private readonly HttpXmlUtility _httpXmlUtility;
        private readonly CustomerGateway _gateway;

        public AuthorizeNetService()
        {
        }

        public AuthorizeNetService(TransactionRequest transactionRequest)
        {
            _transactionRequest = transactionRequest;
            // The TestMode flag selects the Test or Live service for both clients, and the same
            // user and password feed each of them.
            _httpXmlUtility = new HttpXmlUtility(transactionRequest.TestMode ? ServiceMode.Test : ServiceMode.Live, transactionRequest.User, transactionRequest.Password);
            _gateway = new CustomerGateway(transactionRequest.User, transactionRequest.Password, transactionRequest.TestMode ? ServiceMode.Test : ServiceMode.Live);
        }

        public virtual Customer GetCustomer(string profileId)
        {
            return _gateway.GetCustomer(profileId);
        }

        public virtual Customer CreateCustomer(TransactionData transData)
        {
            try
            {
                return _gateway.CreateCustomer(transData.card.customerEMail,
                    transData.card.customerFirstName + " " + transData.card.customerLastName, transData.invoiceNum);
            }
            catch (Exception ex)
            {
                // When the error message carries this code, the digits after "ID " are taken as an
                // existing profile id and that profile is fetched instead. For example, a message
                // containing "ID 12345" leads to GetCustomer("12345").
                if (ex.Message.Contains("E00039"))
                {
                    var id = System.Text.RegularExpressions.Regex.Match(ex.Message, @"ID (\d+)").Groups[1].Value;
                    return GetCustomer(id);
                }
                else
                {
                    // Any other failure is wrapped as a provider error, keeping the SDK message as
                    // detail and the original exception as the inner exception.
                    throw new PaymentException(PaymentException.ErrorType.ProviderError, string.Empty, ex.Message, ex);
                }
            }
        }

        public virtual void UpdateCustomer(Customer customer)
        {
            _gateway.UpdateCustomer(customer);
        }

        public virtual string AddShippingAddress(string customerProfileId, Address address)
        {
            return _gateway.AddShippingAddress(customerProfileId, address);
        }

        public virtual string AddCreditCard(string customerProfileId, string cardNumber, int expMonth, int expYear, string cscNumber, Address address)
        {
            return _gateway.AddCreditCard(customerProfileId, cardNumber, expMonth, expYear, cscNumber, address);
        }

        public virtual IGatewayResponse SendRequest(createCustomerProfileTransactionRequest request)
        {
            // The direct response is a comma-delimited string, and its split fields become the
            // GatewayResponse returned to the caller.
            var gatewayFields = ((createCustomerProfileTransactionResponse)_httpXmlUtility.Send(request)).directResponse.Split(',');
            return new GatewayResponse(gatewayFields);
        }

        public virtual IGatewayResponse ProcessVoidRequest(string profileId, string paymentProfileId, string transactionId)
        {
            return _gateway.Void(profileId, paymentProfileId, transactionId);
        }

        public virtual IGatewayResponse AuthorizeAndCapture(Order order)
        {
            return _gateway.AuthorizeAndCapture(order);
        }

        public virtual IGatewayResponse ProcessPriorCaptureRequest(string transactionId, decimal amount)
        {
            return _gateway.PriorAuthCapture(transactionId, amount);
        }

        public virtual IGatewayResponse ProcessAuthorizeRequest(Order order)
        {
            return _gateway.Authorize(order);
        }

        public virtual AuthorizeNet.Api.Contracts.V1.transactionDetailsType GetTransactionDetails(AuthorizeNet.Api.Contracts.V1.getTransactionDetailsRequest request)
        {
            var controller = new getTransactionDetailsController(request);
            controller.Execute();

            // Only the transaction part of the API response is returned, and the rest of the
            // response is discarded.
            return controller.GetApiResponse().transaction;
        }

        public virtual Currency GetMerchantCurrency()
        {
            var merchantDetails = GetMerchantDetails();
            // The first currency code listed for the merchant account is used; First throws
            // InvalidOperationException if the list is empty.
            return new Currency(merchantDetails.currencies.First());
        }

        private AuthorizeNet.Api.Contracts.V1.getMerchantDetailsResponse GetMerchantDetails()
        {
            // RunEnvironment is static on the SDK base class, so setting it here changes the
            // endpoint for every API controller in the process, including the one used in
            // GetTransactionDetails.
            ApiOperationBase<AuthorizeNet.Api.Contracts.V1.ANetApiRequest, AuthorizeNet.Api.Contracts.V1.ANetApiResponse>.RunEnvironment =
                _transactionRequest.TestMode ? AuthorizeNet.Environment.SANDBOX : AuthorizeNet.Environment.PRODUCTION;

            // The API authenticates with the login name as name and the stored Password as the
            // transaction key.
            var merchantAuthentication = new AuthorizeNet.Api.Contracts.V1.merchantAuthenticationType
            {
                name = _transactionRequest.User,
                ItemElementName = AuthorizeNet.Api.Contracts.V1.ItemChoiceType.transactionKey,
                Item = _transactionRequest.Password
            };

            var request = new AuthorizeNet.Api.Contracts.V1.getMerchantDetailsRequest
            {
                merchantAuthentication = merchantAuthentication
            };

            var controller = new getMerchantDetailsController(request);
            return controller.ExecuteWithApiResponse();
        }
    }
}
