using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.MetaDataPlus.Configurator;
using Newtonsoft.Json;
using Xunit;

namespace Commerce.Tests.Part010
{
    [Collection("ServiceLocator")]
    public class PaymentTests
    {
        /// <summary>A payment and a form of no meta class, so that no meta-data database is needed.</summary>
        private class TestPayment : Payment
        {
            public TestPayment() : base(null) { }
        }

        private class TestForm : OrderForm
        {
            public TestForm() : base(null) { }
        }

        private static TestPayment AddPayment(OrderForm form, TransactionType type, string transactionId, PaymentStatus status)
        {
            var payment = new TestPayment { TransactionType = type.ToString(), TransactionID = transactionId, Status = status.ToString(), Amount = 10m };
            form.Payments.Add(payment);
            return payment;
        }

        [Fact]
        public void ProcessingAPaymentMarksItProcessedAndNoLongerProcessable()
        {
            var payment = new TestPayment();

            Assert.True(PaymentStatusManager.IsPaymentProcessable(payment));
            PaymentStatusManager.ProcessPayment(payment);

            Assert.Equal("Processed", payment.Status);
            Assert.False(PaymentStatusManager.IsPaymentProcessable(payment));
            Assert.Equal(PaymentStatus.Failed, PaymentStatusManager.GetPaymentStatus(PaymentStatusManager.FailPayment(payment)));
        }

        [Fact]
        public void UnknownStatusReadsAsPendingAndNullPaymentsAreRejected()
        {
            Assert.Equal(PaymentStatus.Pending, PaymentStatusManager.GetPaymentStatus(new TestPayment { Status = "Whatever" }));
            Assert.Throws<ArgumentNullException>(() => PaymentStatusManager.ProcessPayment(null));
        }

        [Fact]
        public void AuthorizationStaysOpenUntilAProcessedCaptureSharesItsTransaction()
        {
            var form = new TestForm();
            var open = AddPayment(form, TransactionType.Authorization, "A", PaymentStatus.Processed);
            var captured = AddPayment(form, TransactionType.Authorization, "B", PaymentStatus.Processed);
            AddPayment(form, TransactionType.Capture, "B", PaymentStatus.Processed);
            AddPayment(form, TransactionType.Capture, "A", PaymentStatus.Pending);

            var available = PaymentTransactionTypeManager.GetAvailablePaymentsByTransactionType(form.Payments, TransactionType.Capture).ToList();

            Assert.Equal(new Payment[] { open }, available);
            Assert.DoesNotContain(captured, available);
        }

        [Fact]
        public void ProcessedVoidCancelsACaptureButACreditDoesNot()
        {
            var form = new TestForm();
            var voided = AddPayment(form, TransactionType.Capture, "A", PaymentStatus.Processed);
            AddPayment(form, TransactionType.Void, "A", PaymentStatus.Processed);
            var credited = AddPayment(form, TransactionType.Capture, "B", PaymentStatus.Processed);
            AddPayment(form, TransactionType.Credit, "B", PaymentStatus.Processed);

            var captures = PaymentTransactionTypeManager.GetResultingPaymentsByTransactionType(form.Payments, TransactionType.Capture).ToList();

            Assert.Equal(new Payment[] { credited }, captures);
            Assert.Throws<NullReferenceException>(() => PaymentTransactionTypeManager.GetAllRelatedPayments(new TestPayment()).ToList());
        }

        [Fact]
        public void ConverterFillsThePaymentFromTheFactoryAndKeepsUnknownValuesAsProperties()
        {
            var previous = ServiceLocator.Current;
            ServiceLocator.SetLocator(new OneServiceLocator(typeof(PaymentFactory), new PaymentFactory(type => new TestPayment())));
            try
            {
                var settings = new JsonSerializerSettings { Converters = { new PaymentConverter() } };
                var payment = (Payment)JsonConvert.DeserializeObject<EPiServer.Commerce.Order.IPayment>(
                    "{\"Amount\": 12.5, \"Status\": \"Processed\", \"GiftNote\": \"for Ann\", \"Count\": 3}", settings);

                Assert.IsType<TestPayment>(payment);
                Assert.Equal(12.5m, payment.Amount);
                Assert.Equal("Processed", payment.Status);
                Assert.Equal("for Ann", payment.Properties["GiftNote"]);
                Assert.Equal(3, payment.Properties["Count"]);
                Assert.Null(JsonConvert.DeserializeObject<EPiServer.Commerce.Order.IPayment>("null", settings));
            }
            finally
            {
                ServiceLocator.SetLocator(previous);
            }
        }

        /// <summary>Stands in for the host's container, holding one service.</summary>
        private class OneServiceLocator : IServiceLocator
        {
            private readonly Type _type;
            private readonly object _instance;

            public OneServiceLocator(Type type, object instance)
            {
                _type = type;
                _instance = instance;
            }

            public object GetService(Type serviceType) => serviceType == _type ? _instance : null;

            public object GetInstance(Type serviceType) => GetService(serviceType) ?? throw new InvalidOperationException(serviceType.FullName);

            public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService));

            public IEnumerable<object> GetAllInstances(Type serviceType) => new[] { GetService(serviceType) }.Where(x => x != null);

            public IEnumerable<TService> GetAllInstances<TService>() => GetAllInstances(typeof(TService)).Cast<TService>();

            public bool TryGetExistingInstance(Type serviceType, out object instance) => (instance = GetService(serviceType)) != null;

            public bool TryGetExistingInstance<TService>(out TService instance)
            {
                object value;
                var found = TryGetExistingInstance(typeof(TService), out value);
                instance = found ? (TService)value : default(TService);
                return found;
            }
        }
    }
}
