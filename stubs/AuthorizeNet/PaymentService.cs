// Stand-in for the payment service behind the AuthorizeNet SDK, kept in this process: customer profiles, cards and
// transactions per merchant login and environment. Each answer is computed from the request: a card that fails its
// check digit, an expired card or an amount that is not positive is refused with the service's reason codes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AuthorizeNet.Api.Contracts.V1;

namespace AuthorizeNet.APICore
{
    /// <summary>
    /// One merchant account of the service. Profile calls that fail throw <see cref="InvalidOperationException"/>
    /// whose message starts with the service's error code (E00007 authentication, E00013 field format, E00039
    /// duplicate profile, E00040 record not found); transactions answer with a direct response string.
    /// </summary>
    public class PaymentService
    {
        private static readonly Dictionary<string, PaymentService> Accounts = new Dictionary<string, PaymentService>();
        private static long _lastId = 1000;

        private readonly Dictionary<string, Customer> _customers = new Dictionary<string, Customer>();
        private readonly Dictionary<string, StoredCard> _cards = new Dictionary<string, StoredCard>();
        private readonly Dictionary<string, transactionDetailsType> _transactions = new Dictionary<string, transactionDetailsType>();

        private class StoredCard
        {
            public string Number;
            public int Month;
            public int Year;
        }

        /// <summary>Gives the account of the login in the test or live environment.</summary>
        public static PaymentService For(string apiLogin, string transactionKey, bool test)
        {
            if (string.IsNullOrEmpty(apiLogin) || string.IsNullOrEmpty(transactionKey))
            {
                throw new InvalidOperationException("E00007 User authentication failed due to invalid authentication values.");
            }
            lock (Accounts)
            {
                var key = (test ? "test:" : "live:") + apiLogin;
                PaymentService service;
                if (!Accounts.TryGetValue(key, out service))
                {
                    Accounts[key] = service = new PaymentService();
                }
                return service;
            }
        }

        private static string NextId()
        {
            lock (Accounts)
            {
                return (++_lastId).ToString(CultureInfo.InvariantCulture);
            }
        }

        private Customer Find(string profileId)
        {
            Customer customer;
            if (profileId == null || !_customers.TryGetValue(profileId, out customer))
            {
                throw new InvalidOperationException("E00040 The record cannot be found.");
            }
            return customer;
        }

        public Customer GetCustomer(string profileId)
        {
            lock (this)
            {
                return Find(profileId);
            }
        }

        public Customer CreateCustomer(string email, string description, string merchantCustomerId)
        {
            lock (this)
            {
                var duplicate = _customers.Values.FirstOrDefault(c => c.Email == email && c.Description == description && c.ID == merchantCustomerId);
                if (duplicate != null)
                {
                    throw new InvalidOperationException("E00039 A duplicate record with ID " + duplicate.ProfileID + " already exists.");
                }
                var customer = new Customer { ProfileID = NextId(), Email = email, Description = description, ID = merchantCustomerId };
                _customers[customer.ProfileID] = customer;
                return customer;
            }
        }

        public bool UpdateCustomer(Customer customer)
        {
            lock (this)
            {
                var stored = Find(customer?.ProfileID);
                stored.Email = customer.Email;
                stored.Description = customer.Description;
                stored.ID = customer.ID;
                return true;
            }
        }

        public string AddShippingAddress(string profileId, Address address)
        {
            lock (this)
            {
                var customer = Find(profileId);
                address.ID = NextId();
                customer.ShippingAddresses.Add(address);
                return address.ID;
            }
        }

        public string AddCreditCard(string profileId, string cardNumber, int expirationMonth, int expirationYear, string cardCode, Address billToAddress)
        {
            lock (this)
            {
                var customer = Find(profileId);
                if (string.IsNullOrEmpty(cardNumber) || !cardNumber.All(char.IsDigit) || cardNumber.Length < 13 || cardNumber.Length > 16)
                {
                    throw new InvalidOperationException("E00013 Credit card number is invalid.");
                }
                if (expirationMonth < 1 || expirationMonth > 12)
                {
                    throw new InvalidOperationException("E00013 Expiration date is invalid.");
                }
                var profile = new PaymentProfile
                {
                    ProfileID = NextId(),
                    CardNumber = "XXXX" + cardNumber.Substring(cardNumber.Length - 4),
                    CardExpiration = "XXXX",
                    BillingAddress = billToAddress
                };
                customer.PaymentProfiles.Add(profile);
                _cards[profile.ProfileID] = new StoredCard { Number = cardNumber, Month = expirationMonth, Year = expirationYear };
                return profile.ProfileID;
            }
        }

        /// <summary>Authorizes, and with <paramref name="capture"/> also captures, the order's amount on its card.</summary>
        public string Charge(Order order, bool capture)
        {
            lock (this)
            {
                Customer customer;
                StoredCard card;
                if (order == null || order.CustomerProfileID == null || !_customers.TryGetValue(order.CustomerProfileID, out customer)
                    || order.PaymentProfileID == null || !_cards.TryGetValue(order.PaymentProfileID, out card)
                    || customer.PaymentProfiles.All(p => p.ProfileID != order.PaymentProfileID))
                {
                    return Answer("3", "16", "The transaction cannot be found.", null, order?.InvoiceNumber, order?.Amount ?? 0m);
                }
                if (!PassesCheckDigit(card.Number))
                {
                    return Answer("3", "6", "The credit card number is invalid.", null, order.InvoiceNumber, order.Amount);
                }
                var now = DateTime.UtcNow;
                if (card.Year < now.Year || (card.Year == now.Year && card.Month < now.Month))
                {
                    return Answer("3", "8", "The credit card has expired.", null, order.InvoiceNumber, order.Amount);
                }
                if (order.Amount <= 0m)
                {
                    return Answer("3", "5", "A valid amount is required.", null, order.InvoiceNumber, order.Amount);
                }
                var transaction = new transactionDetailsType
                {
                    transId = NextId(),
                    transactionType = capture ? "authCaptureTransaction" : "authOnlyTransaction",
                    transactionStatus = capture ? "capturedPendingSettlement" : "authorizedPendingCapture",
                    authAmount = order.Amount,
                    settleAmount = capture ? order.Amount : 0m
                };
                _transactions[transaction.transId] = transaction;
                return Answer("1", "1", "This transaction has been approved.", transaction.transId, order.InvoiceNumber, order.Amount);
            }
        }

        /// <summary>Captures an authorized transaction for at most its authorized amount.</summary>
        public string Capture(string transactionId, decimal amount)
        {
            lock (this)
            {
                transactionDetailsType transaction;
                if (transactionId == null || !_transactions.TryGetValue(transactionId, out transaction))
                {
                    return Answer("3", "16", "The transaction cannot be found.", transactionId, null, amount);
                }
                if (transaction.transactionStatus != "authorizedPendingCapture")
                {
                    return Answer("3", "311", "This transaction has already been captured.", transactionId, null, amount);
                }
                if (amount <= 0m || amount > transaction.authAmount)
                {
                    return Answer("3", "47", "The amount requested for settlement cannot be greater than the original amount authorized.", transactionId, null, amount);
                }
                transaction.transactionStatus = "capturedPendingSettlement";
                transaction.settleAmount = amount;
                return Answer("1", "1", "This transaction has been approved.", transactionId, null, amount);
            }
        }

        /// <summary>Voids a transaction that is not settled yet.</summary>
        public string Void(string transactionId)
        {
            lock (this)
            {
                transactionDetailsType transaction;
                if (transactionId == null || !_transactions.TryGetValue(transactionId, out transaction))
                {
                    return Answer("3", "16", "The transaction cannot be found.", transactionId, null, 0m);
                }
                transaction.transactionStatus = "voided";
                transaction.settleAmount = 0m;
                return Answer("1", "1", "This transaction has been approved.", transactionId, null, transaction.authAmount);
            }
        }

        /// <summary>Answers an API request.</summary>
        public ANetApiResponse Send(ANetApiRequest request)
        {
            var profileTransaction = request as createCustomerProfileTransactionRequest;
            if (profileTransaction != null)
            {
                var charge = profileTransaction.transaction?.Item as profileTransAuthOnlyType;
                var direct = charge == null
                    ? Answer("3", "3", "A valid transaction is required.", null, null, 0m)
                    : Charge(new Order(charge.customerProfileId, charge.customerPaymentProfileId, null) { Amount = charge.amount }, charge is profileTransAuthCaptureType);
                return new createCustomerProfileTransactionResponse { directResponse = direct, messages = Ok() };
            }
            var details = request as getTransactionDetailsRequest;
            if (details != null)
            {
                lock (this)
                {
                    transactionDetailsType transaction;
                    if (details.transId == null || !_transactions.TryGetValue(details.transId, out transaction))
                    {
                        return new getTransactionDetailsResponse
                        {
                            messages = new messagesType { resultCode = messageTypeEnum.Error, message = new[] { new messagesTypeMessage { code = "E00040", text = "The record cannot be found." } } }
                        };
                    }
                    return new getTransactionDetailsResponse { transaction = transaction, messages = Ok() };
                }
            }
            if (request is getMerchantDetailsRequest)
            {
                return new getMerchantDetailsResponse { currencies = new[] { "USD" }, messages = Ok() };
            }
            throw new NotSupportedException(request?.GetType().Name);
        }

        private static messagesType Ok()
        {
            return new messagesType { resultCode = messageTypeEnum.Ok, message = new[] { new messagesTypeMessage { code = "I00001", text = "Successful." } } };
        }

        private static string Answer(string code, string reasonCode, string reason, string transactionId, string invoiceNumber, decimal amount)
        {
            var authorization = code == "1" && transactionId != null ? (transactionId.GetHashCode() & 0xFFFFFF).ToString("X6", CultureInfo.InvariantCulture) : string.Empty;
            return string.Join(",", code, "1", reasonCode, reason.Replace(",", " "), authorization, "P", transactionId ?? "0",
                invoiceNumber ?? string.Empty, string.Empty, amount.ToString("0.00", CultureInfo.InvariantCulture));
        }

        private static bool PassesCheckDigit(string number)
        {
            int sum = 0;
            for (int i = 0; i < number.Length; i++)
            {
                int digit = number[number.Length - 1 - i] - '0';
                if (i % 2 == 1)
                {
                    digit *= 2;
                    if (digit > 9)
                    {
                        digit -= 9;
                    }
                }
                sum += digit;
            }
            return sum % 10 == 0;
        }
    }
}
