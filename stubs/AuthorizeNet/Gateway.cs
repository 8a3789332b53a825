// Stand-in for the AuthorizeNet SDK's customer-profile gateway (CustomerGateway, HttpXmlUtility and the objects they
// take and give). It reaches no network: each call is answered by the in-process PaymentService, from the request.
using System;
using System.Collections.Generic;
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.APICore;

namespace AuthorizeNet
{
    /// <summary>Which of the service's environments a gateway talks to.</summary>
    public enum ServiceMode
    {
        Test,
        Live
    }

    /// <summary>The environment the API controllers run against.</summary>
    public class Environment
    {
        public static readonly Environment SANDBOX = new Environment("SANDBOX");
        public static readonly Environment PRODUCTION = new Environment("PRODUCTION");

        private Environment(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>A billing or shipping address kept in a customer profile.</summary>
    public class Address
    {
        public string ID { get; set; }
        public string First { get; set; }
        public string Last { get; set; }
        public string Company { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
    }

    /// <summary>A card kept in a customer profile; the number is kept masked but for its last four digits.</summary>
    public class PaymentProfile
    {
        public string ProfileID { get; set; }
        public string CardNumber { get; set; }
        public string CardExpiration { get; set; }
        public Address BillingAddress { get; set; }
    }

    /// <summary>A customer profile with its addresses and cards.</summary>
    public class Customer
    {
        public string ProfileID { get; set; }
        public string ID { get; set; }
        public string Email { get; set; }
        public string Description { get; set; }
        public IList<Address> ShippingAddresses { get; set; } = new List<Address>();
        public IList<PaymentProfile> PaymentProfiles { get; set; } = new List<PaymentProfile>();
    }

    /// <summary>An order charged to a card of a customer profile.</summary>
    public class Order
    {
        public Order(string customerProfileId, string paymentProfileId, string shippingAddressProfileId)
        {
            CustomerProfileID = customerProfileId;
            PaymentProfileID = paymentProfileId;
            ShippingAddressProfileID = shippingAddressProfileId;
        }

        public string CustomerProfileID { get; set; }
        public string PaymentProfileID { get; set; }
        public string ShippingAddressProfileID { get; set; }
        public decimal Amount { get; set; }
        public string InvoiceNumber { get; set; }
        public string Description { get; set; }
    }

    /// <summary>The service's answer to a transaction.</summary>
    public interface IGatewayResponse
    {
        bool Approved { get; }
        string ResponseCode { get; }
        string ResponseReasonCode { get; }
        string Message { get; }
        string AuthorizationCode { get; }
        string TransactionID { get; }
        string InvoiceNumber { get; }
        decimal Amount { get; }
    }

    /// <summary>
    /// A transaction answer read from the service's comma-separated direct response: response code, subcode, reason
    /// code, reason text, authorization code, AVS result, transaction id, invoice number, description, amount.
    /// </summary>
    public class GatewayResponse : IGatewayResponse
    {
        private readonly string[] _fields;

        public GatewayResponse(string[] fields)
        {
            _fields = fields ?? new string[0];
        }

        private string Field(int index)
        {
            return index < _fields.Length ? _fields[index] : string.Empty;
        }

        public bool Approved => ResponseCode == "1";
        public string ResponseCode => Field(0);
        public string ResponseReasonCode => Field(2);
        public string Message => Field(3);
        public string AuthorizationCode => Field(4);
        public string TransactionID => Field(6);
        public string InvoiceNumber => Field(7);

        public decimal Amount
        {
            get
            {
                decimal amount;
                return decimal.TryParse(Field(9), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out amount) ? amount : 0m;
            }
        }
    }

    /// <summary>
    /// Manages customer profiles and charges their cards. A failed profile call throws
    /// <see cref="InvalidOperationException"/> with the service's error code in the message.
    /// </summary>
    public class CustomerGateway
    {
        private readonly PaymentService _service;

        public CustomerGateway(string apiLogin, string transactionKey, ServiceMode mode)
        {
            _service = PaymentService.For(apiLogin, transactionKey, mode == ServiceMode.Test);
        }

        public Customer GetCustomer(string profileId)
        {
            return _service.GetCustomer(profileId);
        }

        public Customer CreateCustomer(string email, string description, string merchantCustomerId)
        {
            return _service.CreateCustomer(email, description, merchantCustomerId);
        }

        public bool UpdateCustomer(Customer customer)
        {
            return _service.UpdateCustomer(customer);
        }

        public string AddShippingAddress(string profileId, Address address)
        {
            return _service.AddShippingAddress(profileId, address);
        }

        public string AddCreditCard(string profileId, string cardNumber, int expirationMonth, int expirationYear, string cardCode, Address billToAddress)
        {
            return _service.AddCreditCard(profileId, cardNumber, expirationMonth, expirationYear, cardCode, billToAddress);
        }

        public IGatewayResponse Authorize(Order order)
        {
            return new GatewayResponse(_service.Charge(order, false).Split(','));
        }

        public IGatewayResponse AuthorizeAndCapture(Order order)
        {
            return new GatewayResponse(_service.Charge(order, true).Split(','));
        }

        public IGatewayResponse PriorAuthCapture(string transactionId, decimal amount)
        {
            return new GatewayResponse(_service.Capture(transactionId, amount).Split(','));
        }

        public IGatewayResponse Void(string profileId, string paymentProfileId, string transactionId)
        {
            return new GatewayResponse(_service.Void(transactionId).Split(','));
        }
    }

    /// <summary>Sends API requests to the service and gives its responses.</summary>
    public class HttpXmlUtility
    {
        private readonly PaymentService _service;

        public HttpXmlUtility(ServiceMode mode, string apiLogin, string transactionKey)
        {
            _service = PaymentService.For(apiLogin, transactionKey, mode == ServiceMode.Test);
        }

        public ANetApiResponse Send(ANetApiRequest request)
        {
            return _service.Send(request);
        }
    }
}
