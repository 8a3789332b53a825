/*
 * Turns the Price children of one XML element into price values for a single catalog key. Each
 * price type id must be defined in the price type configuration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Pricing;
using static Mediachase.Commerce.Pricing.CustomerPricing;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class PricesReader
    {
        private readonly CatalogImportContext _context;
        private readonly PriceTypeConfiguration _priceTypeConfiguration;

        public PricesReader(CatalogImportContext context, PriceTypeConfiguration priceTypeConfiguration)
        {
            _context = context;
            _priceTypeConfiguration = priceTypeConfiguration;
        }

        public virtual IList<IPriceValue> Read(XElement xPrices, CatalogKey catalogKey)
        {
            var priceValues = new List<IPriceValue>();

            foreach (var xPrice in xPrices.GetChildren("Price"))
            {
                var priceTypeId = xPrice.GetInt("PriceTypeId");
                // One unknown type aborts the whole call, so no partial list is returned.
                if (!_priceTypeConfiguration.PriceTypeDefinitions.Any(t => (int)t.Key == priceTypeId))
                    throw new ImportExportException($"Price type with value {priceTypeId} is not found in configuration.");

                var priceValue = new PriceValue
                {
                    CatalogKey = catalogKey,
                    MarketId = xPrice.Element("MarketId") != null ? new MarketId(xPrice.Get("MarketId")) : MarketId.Default,
                    ValidFrom = xPrice.GetDateTimeUtc("ValidFrom"),
                    ValidUntil = xPrice.GetDateTimeUtcOrNull("ValidUntil"),
                    MinQuantity = xPrice.GetDecimalOrDefault("MinQuantity"),
                    CustomerPricing = new CustomerPricing((PriceType)priceTypeId, xPrice.Get("PriceCode")),
                    UnitPrice = new Money(xPrice.GetDecimal("UnitPrice"), new Currency(xPrice.Get("CurrencyCode")))
                };

                priceValues.Add(priceValue);
            }

            return priceValues;
        }
    }
}
