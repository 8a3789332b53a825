// Stand-in for the AuthorizeNet SDK's API contracts (AuthorizeNet.Api.Contracts.V1) and controllers
// (AuthorizeNet.Api.Controllers): only the requests, responses and controllers that the payment plug-in calls.
using System;
using AuthorizeNet.APICore;

namespace AuthorizeNet.Api.Contracts.V1
{
    public enum ItemChoiceType
    {
        password,
        sessionToken,
        transactionKey
    }

    public enum messageTypeEnum
    {
        Ok,
        Error
    }

    public class merchantAuthenticationType
    {
        public string name { get; set; }
        public ItemChoiceType ItemElementName { get; set; }
        public string Item { get; set; }
    }

    public class messagesTypeMessage
    {
        public string code { get; set; }
        public string text { get; set; }
    }

    public class messagesType
    {
        public messageTypeEnum resultCode { get; set; }
        public messagesTypeMessage[] message { get; set; }
    }

    public class ANetApiRequest
    {
        public merchantAuthenticationType merchantAuthentication { get; set; }
    }

    public class ANetApiResponse
    {
        public messagesType messages { get; set; }
    }

    /// <summary>A profile transaction amount: what to charge, capture or authorize.</summary>
    public class profileTransAmountType
    {
        public decimal amount { get; set; }
    }

    /// <summary>Authorizes the amount on a card of a customer profile.</summary>
    public class profileTransAuthOnlyType : profileTransAmountType
    {
        public string customerProfileId { get; set; }
        public string customerPaymentProfileId { get; set; }
    }

    /// <summary>Authorizes and captures the amount on a card of a customer profile.</summary>
    public class profileTransAuthCaptureType : profileTransAuthOnlyType
    {
    }

    public class profileTransactionType
    {
        public object Item { get; set; }
    }

    public class createCustomerProfileTransactionRequest : ANetApiRequest
    {
        public profileTransactionType transaction { get; set; }
    }

    public class createCustomerProfileTransactionResponse : ANetApiResponse
    {
        public string directResponse { get; set; }
    }

    public class transactionDetailsType
    {
        public string transId { get; set; }
        public string transactionType { get; set; }
        public string transactionStatus { get; set; }
        public decimal authAmount { get; set; }
        public decimal settleAmount { get; set; }
    }

    public class getTransactionDetailsRequest : ANetApiRequest
    {
        public string transId { get; set; }
    }

    public class getTransactionDetailsResponse : ANetApiResponse
    {
        public transactionDetailsType transaction { get; set; }
    }

    public class getMerchantDetailsRequest : ANetApiRequest
    {
    }

    public class getMerchantDetailsResponse : ANetApiResponse
    {
        public string[] currencies { get; set; }
    }
}

namespace AuthorizeNet.Api.Controllers.Bases
{
    using AuthorizeNet.Api.Contracts.V1;

    /// <summary>
    /// Runs one API request against the service. The environment and the fallback merchant authentication are
    /// process-wide, as in the SDK; a request made before an environment is set fails.
    /// </summary>
    public abstract class ApiOperationBase<TQ, TS>
        where TQ : ANetApiRequest
        where TS : ANetApiResponse
    {
        public static Environment RunEnvironment { get; set; }
        public static merchantAuthenticationType MerchantAuthentication { get; set; }

        private readonly TQ _request;
        private TS _response;

        protected ApiOperationBase(TQ request)
        {
            _request = request ?? throw new ArgumentNullException("request");
        }

        public void Execute()
        {
            if (ApiOperationBase<ANetApiRequest, ANetApiResponse>.RunEnvironment == null)
            {
                throw new ArgumentException("RunEnvironment is not set.");
            }
            var authentication = _request.merchantAuthentication ?? ApiOperationBase<ANetApiRequest, ANetApiResponse>.MerchantAuthentication;
            if (authentication == null)
            {
                throw new ArgumentException("MerchantAuthentication is not set.");
            }
            var service = PaymentService.For(authentication.name, authentication.Item,
                ApiOperationBase<ANetApiRequest, ANetApiResponse>.RunEnvironment != Environment.PRODUCTION);
            _response = (TS)service.Send(_request);
        }

        public TS GetApiResponse()
        {
            return _response;
        }

        public TS ExecuteWithApiResponse()
        {
            Execute();
            return GetApiResponse();
        }
    }
}

namespace AuthorizeNet.Api.Controllers
{
    using AuthorizeNet.Api.Contracts.V1;
    using AuthorizeNet.Api.Controllers.Bases;

    public class getTransactionDetailsController : ApiOperationBase<getTransactionDetailsRequest, getTransactionDetailsResponse>
    {
        public getTransactionDetailsController(getTransactionDetailsRequest request) : base(request)
        {
        }
    }

    public class getMerchantDetailsController : ApiOperationBase<getMerchantDetailsRequest, getMerchantDetailsResponse>
    {
        public getMerchantDetailsController(getMerchantDetailsRequest request) : base(request)
        {
        }
    }
}
