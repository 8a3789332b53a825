/*
 * Serializes catalog data to XML through a caller-supplied XmlWriter: all markets, the prices of
 * one catalog entry, and the per-warehouse inventory of one entry. Each Write method opens one
 * wrapper element, writes one child element per record and closes the wrapper. The caller must
 * have the writer positioned where that block belongs and owns the surrounding document. Data
 * comes from the market, price and inventory services held in fields, and no other state is shared
 * between calls. Markets, their nested lists and inventory rows are sorted before writing, so
 * repeated exports of unchanged data give the same element order.
 */
using EPiServer.ServiceLocation;
using Mediachase.Commerce.InventoryService;
using System;
using System.Linq;
using System.Globalization;
using System.Xml;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Markets;

#nullable enable

namespace Mediachase.Commerce.Catalog.ImportExport.Export
{
    internal class CatalogExporter
    {
        private readonly IMarketService _marketService;
        private readonly IPriceService _priceService;
        private readonly IInventoryService _inventoryService;

        public CatalogExporter(IMarketService marketService, IPriceService priceService, IInventoryService inventoryService)
        {
            _marketService = marketService;
            _priceService = priceService;
            _inventoryService = inventoryService;
        }

        /// <summary>
        /// The parameterless constructor resolves all three services from the global
        /// ServiceLocator, so it works only once the service container is configured; the other
        /// constructor takes them directly.
        /// </summary>
        public CatalogExporter() :
            this(ServiceLocator.Current.GetInstance<IMarketService>(), ServiceLocator.Current.GetInstance<IPriceService>(), ServiceLocator.Current.GetInstance<IInventoryService>())
        { }

        /// <summary>
        /// Writes a Markets element with one Market child per market, ordered by MarketId. Each
        /// child holds the scalar settings followed by Currencies, Languages and Countries lists.
        /// </summary>
        public void WriteMarkets(XmlWriter writer)
        {
            writer.WriteStartElement("Markets");

            foreach (var market in _marketService.GetAllMarkets().OrderBy(m => m.MarketId))
            {
                writer.WriteStartElement("Market");
                writer.WriteElementString("MarketId", null, market.MarketId.Value);
                writer.WriteElementString("IsEnabled", null, market.IsEnabled.ToString());
                writer.WriteElementString("MarketName", null, market.MarketName);
                writer.WriteElementString("MarketDescription", null, market.MarketDescription!);
                writer.WriteElementString("DefaultLanguage", null, market.DefaultLanguage.Name);
                writer.WriteElementString("DefaultCurrency", null, market.DefaultCurrency.CurrencyCode);
                writer.WriteElementString("PricesIncludeTax", null, market.PricesIncludeTax.ToString());

                writer.WriteStartElement("Currencies");
                // Currency codes are deduplicated and sorted, so a market that lists the same
                // currency twice still yields one Currency element, in a stable order; languages
                // and countries below follow the same rule.
                foreach (var currencyCode in market.Currencies.Select(c => c.CurrencyCode).Distinct().OrderBy(s => s))
                {
                    writer.WriteElementString("Currency", null, currencyCode);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("Languages");
                foreach (var language in market.Languages.Select(ci => ci.Name).Distinct().OrderBy(s => s))
                {
                    writer.WriteElementString("Language", null, language);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("Countries");
                foreach (var country in market.Countries.Distinct().OrderBy(s => s))
                {
                    writer.WriteElementString("Country", null, country);
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes every price the price service returns for the entry, in the order returned;
        /// unlike markets and inventory, prices are not sorted here.
        /// </summary>
        public void WritePrices(XmlWriter writer, CatalogKey entry)
        {
            writer.WriteStartElement("Prices");

            foreach (var price in _priceService.GetCatalogEntryPrices(entry))
            {
                writer.WriteStartElement("Price");
                writer.WriteElementString("MarketId", null, price.MarketId.Value);
                writer.WriteElementString("CurrencyCode", null, price.UnitPrice.Currency.CurrencyCode);
                // The price type is written as its underlying integer, formatted with the
                // invariant culture so the digits never depend on the server locale.
                writer.WriteElementString("PriceTypeId", null, ((int)price.CustomerPricing.PriceTypeId).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("PriceCode", null, price.CustomerPricing.PriceCode);
                // The "u" format gives the universal sortable pattern: year-month-day, a space,
                // hours:minutes:seconds and a trailing Z. The invariant culture keeps the
                // separators fixed.
                writer.WriteElementString("ValidFrom", null, price.ValidFrom.ToString("u", CultureInfo.InvariantCulture));
                // A price with no ValidUntil is written as an empty ValidUntil element rather than
                // being omitted.
                writer.WriteElementString("ValidUntil", null, price.ValidUntil.HasValue ? price.ValidUntil.Value.ToString("u", CultureInfo.InvariantCulture) : string.Empty);
                writer.WriteElementString("MinQuantity", null, price.MinQuantity.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("UnitPrice", null, price.UnitPrice.Amount.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one WarehouseInventory element per inventory record for the entry's code, ordered
        /// by warehouse code using ordinal comparison.
        /// </summary>
        public void WriteWarehouseInventories(XmlWriter writer, CatalogKey catalogKey)
        {
            writer.WriteStartElement("WarehouseInventories");

            foreach (var record in _inventoryService.QueryByEntry(new[] { catalogKey.CatalogEntryCode }).OrderBy(i => i.WarehouseCode, StringComparer.Ordinal))
            {
                writer.WriteStartElement("WarehouseInventory", "");
                writer.WriteElementString("WarehouseCode", record.WarehouseCode);
                // AllowBackorder is not stored on the record; it is derived here as true whenever
                // the backorder quantity is positive.
                writer.WriteElementString("AllowBackorder", (record.BackorderAvailableQuantity > 0).ToString(CultureInfo.InvariantCulture));
                // AllowPreorder is true only when the preorder date is later than the fixed UTC
                // sentinel built here. The warehouse inventories reader assigns that same sentinel
                // when preorder is not allowed.
                writer.WriteElementString("AllowPreorder", (record.PreorderAvailableUtc > new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).ToString(CultureInfo.InvariantCulture));

                writer.WriteElementString("BackorderAvailabilityDate", record.BackorderAvailableUtc.ToString("u"));
                writer.WriteElementString("BackorderQuantity", record.BackorderAvailableQuantity.ToString(CultureInfo.InvariantCulture));

                // InStockQuantity is purchasable plus reserved (AdditionalQuantity). For example,
                // 8 purchasable and 2 reserved export as 10, and ReservedQuantity below exports
                // the 2 so the reader can subtract it back to 8.
                writer.WriteElementString("InStockQuantity", (record.PurchaseAvailableQuantity + record.AdditionalQuantity).ToString(CultureInfo.InvariantCulture));
                // The boolean IsTracked is mapped to the InventoryTrackingStatus name, Enabled or
                // Disabled, which the reader parses back case-insensitively.
                writer.WriteElementString("InventoryStatus", (record.IsTracked ? Inventory.InventoryTrackingStatus.Enabled : Inventory.InventoryTrackingStatus.Disabled).ToString());

                writer.WriteElementString("PreorderAvailabilityDate", record.PreorderAvailableUtc.ToString("u"));
                writer.WriteElementString("PreorderQuantity", record.PreorderAvailableQuantity.ToString(CultureInfo.InvariantCulture));

                writer.WriteElementString("ReorderMinQuantity", record.ReorderMinQuantity.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("ReservedQuantity", record.AdditionalQuantity.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
    }
}
