/*
 * Writes markets, and the prices and per-warehouse inventory of one catalog entry, as XML through
 * a caller-supplied XmlWriter, reading the data from the market, price and inventory services held
 * since construction. Each public method writes one wrapper element with one child element per
 * item. The caller owns the writer and must have it positioned where the wrapper element belongs.
 * Numbers use the invariant culture and dates the "u" pattern, the same formats CatalogImporter
 * parses. Markets are sorted by id and inventories by warehouse code, so repeated exports of
 * unchanged data give the same output.
 */
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog.ImportExport
{
    /// <summary>
    /// Exports catalog object
    /// </summary>
    internal class CatalogExporter
    {
        /// <summary>
        /// Assigned only by the constructors and only read afterwards; each Write method queries
        /// one of these services.
        /// </summary>
        private IMarketService _marketService;
        private IPriceService _priceService;
        private IInventoryService _inventoryService;

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogExporter"/> class.
        /// </summary>
        /// <param name="marketService">The market service.</param>
        /// <param name="priceService">The price service.</param>
        /// <param name="inventoryService">The inventory service.</param>
        public CatalogExporter(IMarketService marketService, IPriceService priceService, IInventoryService inventoryService)
        {
            _marketService = marketService;
            _priceService = priceService;
            _inventoryService = inventoryService;
        }

        /// <summary>
        /// Resolves all three services from ServiceLocator.Current, so the service locator must be
        /// set up before this constructor runs.
        /// </summary>
        public CatalogExporter()
            : this(ServiceLocator.Current.GetInstance<IMarketService>(), ServiceLocator.Current.GetInstance<IPriceService>(), ServiceLocator.Current.GetInstance<IInventoryService>())
        {
        }

        /// <summary>
        /// Writes the markets.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteMarkets(XmlWriter writer)
        {
            writer.WriteStartElement("Markets");

            // Sorting by MarketId keeps the order of Market elements the same from one export to
            // the next.
            foreach (IMarket market in _marketService.GetAllMarkets().OrderBy(m => m.MarketId))
			{
				writer.WriteStartElement("Market");
				// The null argument is the namespace, so each child element is written without
				// one.
				writer.WriteElementString("MarketId", null, market.MarketId.Value);
                writer.WriteElementString("IsEnabled", null, market.IsEnabled.ToString());
                writer.WriteElementString("MarketName", null, market.MarketName);
                writer.WriteElementString("MarketDescription", null, market.MarketDescription);
                writer.WriteElementString("DefaultLanguage", null, market.DefaultLanguage.Name);
                writer.WriteElementString("DefaultCurrency", null, market.DefaultCurrency.CurrencyCode);

				writer.WriteStartElement("Currencies");
                // Currencies are written once per code and in ascending code order, even if the
                // market lists the same code twice.
                foreach (var curr in market.Currencies.Select(c => c.CurrencyCode).Distinct().OrderBy(s => s))
				{
					writer.WriteElementString("Currency", null, curr);
				}
				writer.WriteEndElement();

				writer.WriteStartElement("Languages");
                // Languages are reduced to culture names such as "en-US", deduplicated and sorted.
                foreach (var lang in market.Languages.Select(ci => ci.Name).Distinct().OrderBy(s => s))
				{
					writer.WriteElementString("Language", null, lang);
				}
				writer.WriteEndElement();

				writer.WriteStartElement("Countries");
                // Countries are plain strings here, written once each and in default string order.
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
		/// Writes the prices.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="entry">The catalog entry.</param>
		public void WritePrices(XmlWriter writer, CatalogKey entry)
		{
			writer.WriteStartElement("Prices");

            foreach (var price in _priceService.GetCatalogEntryPrices(entry))
			{
				writer.WriteStartElement("Price");
                writer.WriteElementString("MarketId", null, price.MarketId.Value);
                writer.WriteElementString("CurrencyCode", null, price.UnitPrice.Currency.CurrencyCode);
                // The price type is written as the integer value of the enum; CatalogImporter
                // rejects values that are not defined in its PriceTypeConfiguration.
                writer.WriteElementString("PriceTypeId", null, ((int)price.CustomerPricing.PriceTypeId).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("PriceCode", null, price.CustomerPricing.PriceCode);
                // The "u" pattern gives a fixed, culture-independent timestamp that
                // CatalogImporter reads back with DateTime.ParseExact and the same pattern.
                writer.WriteElementString("ValidFrom", null, price.ValidFrom.ToString("u", CultureInfo.InvariantCulture));                
                // An open-ended price is written as an empty ValidUntil element, which the
                // importer turns back into null.
                writer.WriteElementString("ValidUntil", null, price.ValidUntil.HasValue ? price.ValidUntil.Value.ToString("u", CultureInfo.InvariantCulture) : string.Empty);
                writer.WriteElementString("MinQuantity", null, price.MinQuantity.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("UnitPrice", null, price.UnitPrice.Amount.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the warehouse inventories.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="catalogKey">The catalog key.</param>
		public void WriteWarehouseInventories(XmlWriter writer, CatalogKey catalogKey)
		{
			writer.WriteStartElement("WarehouseInventories");

			// Queries inventory for this single entry code and orders rows by warehouse code with
			// ordinal comparison.
			foreach (var whInventory in _inventoryService.QueryByEntry(new[] { catalogKey.CatalogEntryCode }).OrderBy(i => i.WarehouseCode, StringComparer.Ordinal) )
			{
				writer.WriteStartElement("WarehouseInventory", "");
				writer.WriteElementString("WarehouseCode", whInventory.WarehouseCode);
                // Backorder counts as allowed only when the backorder quantity is above zero; for
                // example a quantity of 0 writes False.
                writer.WriteElementString("AllowBackorder", (whInventory.BackorderAvailableQuantity > Decimal.Zero).ToString(CultureInfo.InvariantCulture));
                // 1900-01-01 UTC is the date the importer stores when preorder is not allowed, so
                // preorder counts as allowed only for a later date.
                writer.WriteElementString("AllowPreorder", (whInventory.PreorderAvailableUtc > new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("BackorderAvailabilityDate", whInventory.BackorderAvailableUtc.ToString("u"));
                writer.WriteElementString("BackorderQuantity", whInventory.BackorderAvailableQuantity.ToString(CultureInfo.InvariantCulture));
                // The reserved (additional) quantity is added back in; with purchase-available 8
                // and additional 2 this writes 10, and ReservedQuantity below writes 2, so the
                // importer can rebuild 10 - 2 = 8.
                writer.WriteElementString("InStockQuantity", (whInventory.PurchaseAvailableQuantity + whInventory.AdditionalQuantity).ToString(CultureInfo.InvariantCulture));
                // The boolean tracking flag is written as the name of the matching
                // InventoryTrackingStatus value.
                writer.WriteElementString("InventoryStatus", (whInventory.IsTracked ? InventoryTrackingStatus.Enabled : InventoryTrackingStatus.Disabled).ToString());
                writer.WriteElementString("PreorderAvailabilityDate", whInventory.PreorderAvailableUtc.ToString("u"));
                writer.WriteElementString("PreorderQuantity", whInventory.PreorderAvailableQuantity.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("ReorderMinQuantity", whInventory.ReorderMinQuantity.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("ReservedQuantity", whInventory.AdditionalQuantity.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}
    }
}
