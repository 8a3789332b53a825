using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Works out taxes from the tax rates kept for the tax category of a line item and the shipping address:
    /// the sales tax rates apply to the price of the items, the shipping tax rates to the shipping cost. With no
    /// shipping address no tax applies.
    /// </summary>
    [ServiceConfiguration(typeof(ITaxCalculator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultTaxCalculator : ITaxCalculator
    {
        /// <inheritdoc />
        public Money GetSalesTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice)
        {
            return new Money(basePrice.Amount * GetPercentage(lineItem, market, shippingAddress, TaxType.SalesTax) / 100m, basePrice.Currency);
        }

        /// <inheritdoc />
        public Money GetSalesTax(IEnumerable<ILineItem> lineItems, IMarket market, IOrderAddress shippingAddress, Currency currency)
        {
            var total = new Money(decimal.Zero, currency);
            foreach (var lineItem in lineItems)
            {
                // The price the tax is on: the placed price of the quantity, less the entry and order discounts.
                var price = lineItem.PlacedPrice * lineItem.Quantity - lineItem.GetEntryDiscountValue() - lineItem.GetOrderDiscountValue();
                total += GetSalesTax(lineItem, market, shippingAddress, new Money(price, currency));
            }
            return new Money(currency.Round(total.Amount), currency);
        }

        /// <inheritdoc />
        public Money GetShippingTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice)
        {
            return new Money(basePrice.Amount * GetPercentage(lineItem, market, shippingAddress, TaxType.ShippingTax) / 100m, basePrice.Currency);
        }

        private static decimal GetPercentage(ILineItem lineItem, IMarket market, IOrderAddress address, TaxType taxType)
        {
            if (lineItem == null || address == null)
            {
                return decimal.Zero;
            }

            var taxCategory = lineItem.TaxCategoryId.HasValue ? CatalogTaxManager.GetTaxCategoryNameById(lineItem.TaxCategoryId.Value) : null;
            var language = market?.DefaultLanguage?.Name ?? CultureInfo.CurrentCulture.Name;
            var taxes = OrderContext.Current.GetTaxes(Guid.Empty, taxCategory, language, address.CountryCode, address.RegionCode,
                address.PostalCode, address.RegionCode, string.Empty, address.City);

            return taxes.Where(tax => tax.TaxType == taxType).Sum(tax => (decimal)tax.Percentage);
        }
    }
}
