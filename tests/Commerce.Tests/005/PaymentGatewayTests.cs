using System;
using AuthorizeNet;
using AuthorizeNet.Api.Contracts.V1;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Plugins.Payment.Authorize;
using Mediachase.MetaDataPlus.Configurator;
using Xunit;

namespace Commerce.Tests.Part005
{
    [Collection("ServiceLocator")]
    public class PaymentGatewayTests
    {
        /// <summary>An order, form and payment of no meta class, so that no meta-data database is needed.</summary>
        private class TestOrder : OrderGroup
        {
            public TestOrder() : base(Guid.NewGuid(), null) { }
        }

        private class TestForm : OrderForm
        {
            public TestForm() : base(null) { }
        }

        private class TestPayment : Payment
        {
            public TestPayment() : base(null) { }
        }

        [Fact]
        public void GenericGatewayLoadedByItsClassNameMakesAnUntypedPaymentASaleAndKeepsAGivenType()
        {
            // The payment method row names the gateway class; the order system creates it from that name.
            var gateway = (IPaymentGateway)new ClassInfo("Mediachase.Commerce.Plugins.Payment.GenericPaymentGateway, Mediachase.Commerce.Plugins.Payment").CreateInstance();
            var order = new TestOrder();
            var form = new TestForm();
            order.OrderForms.Add(form);
            var sale = new TestPayment { Amount = 20m };
            var authorization = new TestPayment { Amount = 5m, TransactionType = Mediachase.Commerce.Orders.TransactionType.Authorization.ToString() };
            form.Payments.Add(sale);
            form.Payments.Add(authorization);

            string message = null;
            Assert.True(gateway.ProcessPayment(sale, ref message));
            Assert.True(gateway.ProcessPayment(authorization, ref message));

            Assert.Equal(string.Empty, message);
            Assert.Equal("Sale", sale.TransactionType);
            Assert.Equal("Authorization", authorization.TransactionType);
            // A payment that belongs to no order cannot be processed through the legacy call.
            Assert.Throws<NullReferenceException>(() => gateway.ProcessPayment(new TestPayment(), ref message));
        }

        private readonly merchantAuthenticationType _login = new merchantAuthenticationType
        {
            name = "merchant-" + Guid.NewGuid().ToString("N"),
            ItemElementName = ItemChoiceType.transactionKey,
            Item = "key"
        };

        private AuthorizeNetService Service(out string profileId)
        {
            var service = new AuthorizeNetService(new TransactionRequest(_login.name, _login.Item, true));
            var data = new TransactionData { invoiceNum = "PO-1" };
            data.card.customerEMail = "ann@example.com";
            data.card.customerFirstName = "Ann";
            data.card.customerLastName = "Lee";
            profileId = service.CreateCustomer(data).ProfileID;
            // The same customer again is a duplicate profile, which the service reuses.
            Assert.Equal(profileId, service.CreateCustomer(data).ProfileID);
            return service;
        }

        [Fact]
        public void CardPaymentIsAuthorizedCapturedAndVoidedOnAWellFormedCard()
        {
            string profileId;
            var service = Service(out profileId);
            var cardId = service.AddCreditCard(profileId, "4111111111111111", 12, DateTime.UtcNow.Year + 1, "123", new Address { First = "Ann" });

            var authorization = service.ProcessAuthorizeRequest(new Order(profileId, cardId, null) { Amount = 30m, InvoiceNumber = "PO-1" });
            Assert.True(authorization.Approved, authorization.Message);
            Assert.False(string.IsNullOrEmpty(authorization.TransactionID));
            Assert.Equal(30m, authorization.Amount);

            Assert.False(service.ProcessPriorCaptureRequest(authorization.TransactionID, 31m).Approved);
            Assert.True(service.ProcessPriorCaptureRequest(authorization.TransactionID, 30m).Approved);
            Assert.True(service.ProcessVoidRequest(profileId, cardId, authorization.TransactionID).Approved);
            Assert.Equal("USD", service.GetMerchantCurrency().CurrencyCode);

            // A profile transaction sent as a request answers with the same direct response, and its details can
            // be read back once the merchant details have set the environment.
            var sale = service.SendRequest(new createCustomerProfileTransactionRequest
            {
                transaction = new profileTransactionType { Item = new profileTransAuthCaptureType { customerProfileId = profileId, customerPaymentProfileId = cardId, amount = 12.5m } }
            });
            Assert.True(sale.Approved, sale.Message);
            var details = service.GetTransactionDetails(new getTransactionDetailsRequest { merchantAuthentication = _login, transId = sale.TransactionID });
            Assert.Equal("capturedPendingSettlement", details.transactionStatus);
            Assert.Equal(12.5m, details.settleAmount);
        }

        [Fact]
        public void CardPaymentIsDeclinedForABadCheckDigitAnExpiredCardAndAnEmptyNumber()
        {
            string profileId;
            var service = Service(out profileId);
            var badDigit = service.AddCreditCard(profileId, "4111111111111112", 12, DateTime.UtcNow.Year + 1, "123", new Address());
            var expired = service.AddCreditCard(profileId, "4111111111111111", 1, DateTime.UtcNow.Year - 1, "123", new Address());

            var declined = service.AuthorizeAndCapture(new Order(profileId, badDigit, null) { Amount = 30m });
            Assert.False(declined.Approved);
            Assert.Equal("The credit card number is invalid.", declined.Message);
            Assert.Equal("The credit card has expired.", service.AuthorizeAndCapture(new Order(profileId, expired, null) { Amount = 30m }).Message);

            var empty = Assert.Throws<InvalidOperationException>(() => service.AddCreditCard(profileId, "", 12, DateTime.UtcNow.Year + 1, "123", new Address()));
            Assert.Contains("E00013", empty.Message);
        }
    }
}
