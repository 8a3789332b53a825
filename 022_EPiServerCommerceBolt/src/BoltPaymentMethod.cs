/*
 * Represents the commerce payment method stored under the system keyword Bolt. The constructor
 * loads that method for the current content language and copies the id, name and description of
 * the first row enabled for the current market. CreatePayment then stamps that id on each new
 * BoltPayment. The lookup runs only once, so the market and language in effect at construction
 * decide which row the instance carries.
 */
using System;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Core;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace EPiServer.Commerce.Bolt
{
    public class BoltPaymentMethod : IPaymentMethod
    {
        public Guid PaymentMethodId { get; }
        public string Name { get; }
        public string Description { get; }
        private const string Keyword = "Bolt";

        private readonly IContentLanguageAccessor _contentLanguageAccessor;
        private readonly ICurrentMarket _currentMarket;

        public BoltPaymentMethod(IContentLanguageAccessor contentLanguageAccessor,
            ICurrentMarket currentMarket)
        {
            Name = "";
            Description = "";

            _contentLanguageAccessor = contentLanguageAccessor;
            _currentMarket = currentMarket;

            // A null content language falls back to the "en" language name for the lookup.
            var languageName = _contentLanguageAccessor.Language?.Name ?? "en";
            var paymentMethodDto = PaymentManager
                .GetPaymentMethodBySystemName(Keyword, languageName);
            // The null-conditional chain gives null when no method or table comes back. Otherwise
            // the first row whose market rows list the current market id, compared as a string,
            // wins.
            var paymentMethodRow = paymentMethodDto?.PaymentMethod?
                .FirstOrDefault(x => x.GetMarketPaymentMethodsRows()
                    .Any(@as => @as.MarketId.Equals(_currentMarket.GetCurrentMarket().MarketId
                        .ToString())));

            if (paymentMethodRow != null)
            {
                PaymentMethodId = paymentMethodRow.PaymentMethodId;
                Name = paymentMethodRow.Name;
                Description = paymentMethodRow.Description;
            }
        }

        public string SystemKeyword => Keyword;

        public IPayment CreatePayment(decimal amount, IOrderGroup orderGroup)
        {
            // CustomerName ends up null when no contact exists for the order's customer id.
            var contact = CustomerContext.Current.GetContactById(orderGroup.CustomerId);
            return new BoltPayment
            {
                PaymentMethodId = PaymentMethodId,
                PaymentMethodName = Keyword,
                Amount = amount,
                CustomerName = contact?.FullName,
                Status = PaymentStatus.Pending.ToString(),
                TransactionType = TransactionType.Authorization.ToString()
            };
        }

        public bool ValidateData() => true;
    }
}
