/*
 * Converts the SalePrice children of one element into price values for a single catalog key. Every
 * price is in the default market, and absent dates, quantity and price fall back to default
 * values.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Pricing;
using static Mediachase.Commerce.Pricing.CustomerPricing;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class SalePricesReader
    {
        public virtual IList<IPriceValue> Read(XElement xSalePrices, CatalogKey catalogKey)
        {
            var priceValues = new List<IPriceValue>();

            // A missing sale prices element yields an empty list rather than an error.
            if (xSalePrices == null)
                return priceValues;

            foreach (var xSalePrice in xSalePrices.Elements("SalePrice"))
            {
                var priceValue = new PriceValue();
                // SaleType and SaleCode are both applied when both are present; with
                // neither, CustomerPricing is left unset.
                if (xSalePrice.Element("SaleType") != null)
                {
                    var typeName = priceValue.CustomerPricing == null ? string.Empty : priceValue.CustomerPricing.PriceCode;
                    priceValue.CustomerPricing = new CustomerPricing((PriceType)xSalePrice.GetIntOrDefault("SaleType"), typeName);
                }
                // Example: SaleType 2 with SaleCode "VIP" yields type 2 with code "VIP". A
                // SaleCode alone yields AllCustomers with that code.
                if (xSalePrice.Element("SaleCode") != null)
                {
                    var priceType = priceValue.CustomerPricing == null ? PriceType.AllCustomers : priceValue.CustomerPricing.PriceTypeId;
                    priceValue.CustomerPricing = new CustomerPricing(priceType, xSalePrice.GetStringOrEmpty("SaleCode"));
                }

                priceValue.ValidFrom = xSalePrice.GetDateTimeUtcOrDefault("StartDate");
                priceValue.ValidUntil = xSalePrice.GetDateTimeUtcOrDefault("EndDate");

                priceValue.UnitPrice = new Money(xSalePrice.GetDecimalOrDefault("UnitPrice"), xSalePrice.GetStringOrEmpty("Currency"));
                priceValue.MinQuantity = xSalePrice.GetDecimalOrDefault("MinQuantity");

                priceValue.CatalogKey = catalogKey;

                priceValue.MarketId = MarketId.Default;

                priceValues.Add(priceValue);
            }

            return priceValues;
        }
    }
}
