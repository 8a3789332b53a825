/*
 * Parses XML of the shape CatalogExporter writes and turns it into markets, prices, warehouses and
 * inventory records. Each public Read method expects the reader on a wrapper element. It walks the
 * children up to the first end element and hands each item element, bounded by a subtree reader,
 * to a private parser. Item parsers match child elements by local name in any order. Markets are
 * saved to the market service at once: new ones are created, and existing ones are merged and
 * updated. Prices, warehouses and inventory records are only returned, so the caller must save
 * them. The warehouse repository is read only to choose defaults for location flags.
 */
using EPiServer.Core;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Xml;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog.ImportExport
{
    /// <summary>
    /// Imports catalog schema.
    /// </summary>
    internal class CatalogImporter
    {
        /// <summary>
        /// Set only by the constructors; the market service is both read and written during
        /// ReadMarkets.
        /// </summary>
        private readonly IMarketService _marketService;
        private readonly IWarehouseRepository _warehouseRepository;
        /// <summary>
        /// Only used to check that an imported price type id is defined.
        /// </summary>
        private readonly PriceTypeConfiguration _priceTypeConfiguration;

        public CatalogImporter(IMarketService marketService, IWarehouseRepository warehouseRepository, PriceTypeConfiguration priceTypeConfiguration)
        {
            _marketService = marketService;
            _warehouseRepository = warehouseRepository;
            _priceTypeConfiguration = priceTypeConfiguration;
        }

        /// <summary>
        /// Resolves the three dependencies from ServiceLocator.Current, which must be configured
        /// first.
        /// </summary>
        public CatalogImporter()
            : this(ServiceLocator.Current.GetInstance<IMarketService>(), ServiceLocator.Current.GetInstance<IWarehouseRepository>(), ServiceLocator.Current.GetInstance<PriceTypeConfiguration>())
        {
        }

        /// <summary>
        /// Reads the markets.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadMarkets(XmlReader reader)
        {
            // The first Read moves from the wrapper start onto its first child; the loop ends at
            // the wrapper's end element or the end of input.
            while (reader.Read() && !reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                    break;

                if (reader.IsStartElement("Market"))
                {
                    // The subtree reader cannot read past this Market element; disposing it leaves
                    // the outer reader on the Market end tag, so the next Read goes on to the
                    // following sibling.
                    using (var subTreeReader = reader.ReadSubtree())
                    {
                        // A new subtree reader starts before any node, so this Read puts it on the
                        // Market start element.
                        subTreeReader.Read();
                        ReadMarketEntry(subTreeReader);
                    }
                }
                else
                {
                    reader.Skip();
                }
            }
        }

		/// <summary>
		/// Reads the market entry.
		/// </summary>
		/// <param name="reader">The reader.</param>
		private void ReadMarketEntry(XmlReader reader)
        {
            // The first node after the Market start must be the MarketId element; if it is any
            // other node, the whole market is skipped without error.
            if (reader.Read() && !reader.EOF)
            {
                if (reader.LocalName == "MarketId")
                {
					// ReadString returns the element's text and leaves the reader on its end tag;
					// the loop's next Read moves past it.
					MarketImpl market = new MarketImpl((MarketId)reader.ReadString());

					while (reader.Read() && !reader.EOF)
					{
                        if (reader.LocalName == "IsEnabled")
                        {
                            // bool.Parse accepts only "True" or "False", in any letter case, and
                            // throws FormatException for anything else.
                            market.IsEnabled = bool.Parse(reader.ReadString());
                        }
                        else if (reader.LocalName == "MarketName")
                        {
							market.MarketName = reader.ReadString();
						}
						else if (reader.LocalName == "MarketDescription")
						{
							market.MarketDescription = reader.ReadString();
						}
						else if (reader.LocalName == "DefaultCurrency")
						{
							market.DefaultCurrency = new Currency(reader.ReadString());
						}
						else if (reader.LocalName == "DefaultLanguage")
						{
							market.DefaultLanguage = new CultureInfo(reader.ReadString());
						}
                        else if (reader.IsStartElement("Currencies"))
						{
							// ReadList consumes the whole Currencies element; repeated codes are
							// added only once.
							foreach (var curr in ReadList(reader, "Currency").Distinct())
							{
								market.CurrenciesCollection.Add(new Currency(curr));
							}
						}
                        else if (reader.IsStartElement("Languages"))
						{
							foreach (var lang in ReadList(reader, "Language").Distinct())
							{
								market.LanguagesCollection.Add(new CultureInfo(lang));
							}
						}
                        else if (reader.IsStartElement("Countries"))
						{
							foreach (var country in ReadList(reader, "Country").Distinct())
							{
								market.CountriesCollection.Add(country);
							}
						}
						else
                        {
                            reader.Skip();
                        }
					}

					// A market imported without a description takes its name as the description.
					if (market.MarketDescription == null)
						market.MarketDescription = market.MarketName;

					// The market id decides between creating and merging: scalar values from the
					// file replace the stored ones, while the lists are merged.
					var oldMarket = _marketService.GetMarket(market.MarketId);
					if (oldMarket == null)
					{
						_marketService.CreateMarket(market);
					}
					else
					{
						// The enabled flag is ORed, so a file with False and a stored market with
						// True leaves the market enabled; import can turn a market on but never
						// off.
						market.IsEnabled |= oldMarket.IsEnabled;
						
						// Stored currencies missing from the file are appended after the file's
						// currencies, using Currency equality.
						foreach (Currency curr in oldMarket.Currencies.Where(c => !market.CurrenciesCollection.Contains(c)))
						{
							market.CurrenciesCollection.Add(curr);
						}

						// Languages are matched by culture name ignoring case, so a stored "EN-us"
						// is not added again when the file has "en-US".
						foreach (CultureInfo lang in oldMarket.Languages.Where(c => !market.Languages.Any(el => string.Equals(el.Name, c.Name, StringComparison.OrdinalIgnoreCase))))
						{
							market.LanguagesCollection.Add(lang);
						}

						// Countries are matched ignoring case; for example, with stored {"SWE",
						// "usa"} and file {"USA"} the result is {"USA", "SWE"}.
						foreach (string country in oldMarket.Countries.Where( c => !market.Countries.Any(el => string.Equals(el,c, StringComparison.OrdinalIgnoreCase))))
						{
							market.CountriesCollection.Add(country);
						}

						_marketService.UpdateMarket(market);
					}
				}
            }
        }

        /// <summary>
        /// Reads the prices.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="entry">The catalog entry.</param>
        /// <returns></returns>
        public List<IPriceValue> ReadPrices(XmlReader reader, CatalogKey entry)
        {
            // Each Price element becomes one PriceValue bound to the given entry; nothing is saved
            // here.
            var prices = new List<IPriceValue>();

            while (reader.Read() && !reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                    break;

                if (reader.IsStartElement("Price"))
                {
                    using (var subTreeReader = reader.ReadSubtree())
                    {
                        subTreeReader.Read();
                        
                        var price = ReadPrice(subTreeReader, entry);
                        prices.Add(price);
                    }
                }
                else
                {
                    reader.Skip();
                }
            }

            return prices;
        }

        /// <summary>
        /// Reads the warehouses.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="applicationId">The application id.</param>
        /// <returns></returns>
        public List<Warehouse> ReadWarehouses(XmlReader reader, Guid applicationId)
        {
            var warehouses = new List<Warehouse>();
            // The current thread's identity name becomes creator and modifier of every warehouse
            // read in this call, or an empty string when there is no identity.
            string userName = Thread.CurrentPrincipal.Identity != null ? Thread.CurrentPrincipal.Identity.Name : string.Empty;

            while (reader.Read() && !reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                    break;

                if (reader.IsStartElement("Warehouse"))
                {
                    using (var subTreeReader = reader.ReadSubtree())
                    {
                        subTreeReader.Read();

                        var warehouse = ReadWarehouse(subTreeReader, applicationId, userName);
                        warehouses.Add(warehouse);
                    }
                }
                else
                {
                    reader.Skip();
                }
            }

            return warehouses;
        }

		/// <summary>
		/// Reads the warehouse inventories.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="entry">The catalog entry.</param>
		/// <returns></returns>
		public List<InventoryRecord> ReadWarehouseInventories(XmlReader reader, CatalogKey entry)
		{
			// Each WarehouseInventory element becomes one record for the given entry; the list is
			// returned for the caller to save.
			var records = new List<InventoryRecord>();

			while (reader.Read() && !reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.EndElement)
					break;

				if (reader.IsStartElement("WarehouseInventory"))
				{
					using (var subTreeReader = reader.ReadSubtree())
					{
						subTreeReader.Read();

						var record = ReadWarehouseInventory(subTreeReader, entry);
						records.Add(record);
					}
				}
				else
				{
					reader.Skip();
				}
			}

			return records;
		}

		/// <summary>
		/// Reads the price.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="entry">The catalog entry.</param>
		/// <returns></returns>
		private IPriceValue ReadPrice(XmlReader reader, CatalogKey entry)
		{
            // Nullable locals record which elements appeared. PriceTypeId, ValidFrom, MinQuantity
            // and UnitPrice are required, because reading .Value of a missing one throws
            // InvalidOperationException when the price is built.
            MarketId? marketId = null;
            string currencyCode = null;
            int? priceTypeId = null;
            string priceCode = null;
            DateTime? validFrom = null;
            DateTime? validUntil = null;
            decimal? minQuantity = null;
            decimal? amount = null;

            while (reader.Read() && !reader.EOF)
			{
                if (reader.LocalName == "MarketId")
                {
                    marketId = new MarketId(reader.ReadString());
                }
                else if (reader.LocalName == "CurrencyCode")
                {
                    currencyCode = reader.ReadString();
                }
                else if (reader.LocalName == "PriceTypeId")
                {
                    priceTypeId = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    // An id absent from the configured price type definitions stops the import
                    // with ImportExportException naming that id.
                    if (!(_priceTypeConfiguration.PriceTypeDefinitions.Any(t => (int)t.Key == priceTypeId.Value)))
                    {
                        throw new ImportExportException(string.Format("Price type with value {0} is not found in configuration.", priceTypeId));
                    }
                }
                else if (reader.LocalName == "PriceCode")
                {
                    priceCode = reader.ReadString();
                }
                else if (reader.LocalName == "ValidFrom")
                {
                    // The text must match the "u" pattern exactly, or ParseExact throws
                    // FormatException.
                    validFrom = DateTime.ParseExact(reader.ReadString(), "u", CultureInfo.InvariantCulture);
                }
                else if (reader.LocalName == "ValidUntil")
                {
                    // A self-closing element and an element with empty text both give a null
                    // ValidUntil, meaning the price has no end date.
                    var str = reader.IsEmptyElement ? null : reader.ReadString();
                    validUntil = !string.IsNullOrEmpty(str) ? DateTime.ParseExact(str, "u", CultureInfo.InvariantCulture) : (DateTime?) null;
                }
                else if (reader.LocalName == "MinQuantity")
                {
                    minQuantity = decimal.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                }
                else if (reader.LocalName == "UnitPrice")
                {
                    amount = decimal.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                }
            }

            var price = new PriceValue
                       {
                           CatalogKey = entry,
                           CustomerPricing = new CustomerPricing((CustomerPricing.PriceType)priceTypeId.Value, priceCode),
                           ValidFrom = validFrom.Value,
                           ValidUntil = validUntil,
                           MinQuantity = minQuantity.Value,
                           UnitPrice = new Money(amount.Value, new Currency(currencyCode))
                       };

            // When the file gives no MarketId, the price goes to MarketId.Default.
            if (marketId.HasValue)
            {
                price.MarketId = marketId.Value;
            }
            else
            {
                price.MarketId = MarketId.Default;
            }

            return price;
        }

        /// <summary>
        /// Reads the list.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <returns></returns>
        private IEnumerable<string> ReadList(XmlReader reader, string elementName)
        {    
            // Returns the text of every direct child named elementName, in file order, or an empty
            // list when there are none. Disposing the subtree reader leaves the caller's reader on
            // the list's end tag, or on the list element itself when it is empty.
            var value = new List<string>();
            using (var subTreeReader = reader.ReadSubtree())
            {   
                subTreeReader.Read();
                // The subtree reader is advanced within the list, so the first list item is
                // read here and the rest with ReadToNextSibling; items with any other name are
                // passed over.
                if(subTreeReader.Read() && !subTreeReader.EOF)
                {
                    if(subTreeReader.IsStartElement(elementName))
                    {
                        value.Add(subTreeReader.ReadString());
                    }

                    while(subTreeReader.ReadToNextSibling(elementName))
                    {
                        value.Add(subTreeReader.ReadString());
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Reads the warehouse.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="applicationId">The application id.</param>
        /// <param name="userName">Name of the user.</param>
        /// <returns></returns>
        private Warehouse ReadWarehouse(XmlReader reader, Guid applicationId, string userName)
        {
            // Defaults before parsing: empty name, creation and modification times set to now in
            // UTC, creator and modifier set to userName, and not primary.
            var contactInfo = new WarehouseContactInformation();
            var warehouse = new Warehouse { ApplicationId = applicationId, Name = string.Empty, Created = DateTime.UtcNow, Modified = DateTime.UtcNow, CreatorId = userName, ModifierId = userName, ContactInformation = contactInfo, IsPrimary = false };
            // Becomes true as soon as any of the three location flags appears in the file; it
            // decides whether those flags are kept or filled in after parsing.
            bool settingsSpecified = false;


            while (reader.Read() && !reader.EOF)
            {
                if (reader.LocalName.Equals("Name"))
                {
                    string whValue = reader.ReadString();

                    // An empty or missing Name keeps the empty-string default.
                    if (!string.IsNullOrEmpty(whValue))
                    {
                        warehouse.Name = whValue;
                    }
                }
                else if (reader.LocalName.Equals("IsActive"))
                {
                    bool active;
                    // TryParse failures are silent, so unreadable text ends up as false, and
                    // unreadable SortOrder text as 0.
                    bool.TryParse(reader.ReadString(), out active);
                    warehouse.IsActive = active;
                }
                else if (reader.LocalName.Equals("IsPrimary"))
                {
                    bool primary;
                    bool.TryParse(reader.ReadString(), out primary);
                    warehouse.IsPrimary = primary;
                }
                else if (reader.LocalName.Equals("SortOrder"))
                {
                    int sortOrder;
                    int.TryParse(reader.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out sortOrder);
                    warehouse.SortOrder = sortOrder;
                }
                else if (reader.LocalName.Equals("Code"))
                {
                    warehouse.Code = reader.ReadString();
                }
                else if (reader.LocalName.Equals("IsFulfillmentCenter"))
                {
                    bool isFulfillmentCenter;
                    bool.TryParse(reader.ReadString(), out isFulfillmentCenter);
                    warehouse.IsFulfillmentCenter = isFulfillmentCenter;
                    settingsSpecified = true;
                }
                else if (reader.LocalName.Equals("IsPickupLocation"))
                {
                    bool isPickupLocation;
                    bool.TryParse(reader.ReadString(), out isPickupLocation);
                    warehouse.IsPickupLocation = isPickupLocation;
                    settingsSpecified = true;
                }
                else if (reader.LocalName.Equals("IsDeliveryLocation"))
                {
                    bool isDeliveryLocation;
                    bool.TryParse(reader.ReadString(), out isDeliveryLocation);
                    warehouse.IsDeliveryLocation = isDeliveryLocation;
                    settingsSpecified = true;
                }
                else if (reader.LocalName.Equals("FirstName"))
                {
                    contactInfo.FirstName = reader.ReadString();
                }
                else if (reader.LocalName.Equals("LastName"))
                {
                    contactInfo.LastName = reader.ReadString();
                }
                else if (reader.LocalName.Equals("Organization"))
                {
                    contactInfo.Organization = reader.ReadString();
                }
                else if (reader.LocalName.Equals("Line1"))
                {
                    contactInfo.Line1 = reader.ReadString();
                }
                else if (reader.LocalName.Equals("Line2"))
                {
                    contactInfo.Line2 = reader.ReadString();
                }
                else if (reader.LocalName.Equals("City"))
                {
                    contactInfo.City = reader.ReadString();
                }
                else if (reader.LocalName.Equals("State"))
                {
                    contactInfo.State = reader.ReadString();
                }
                else if (reader.LocalName.Equals("CountryCode"))
                {
                    contactInfo.CountryCode = reader.ReadString();
                } 
                else if (reader.LocalName.Equals("CountryName"))
                {
                    contactInfo.CountryName = reader.ReadString();
                }
                else if (reader.LocalName.Equals("PostalCode"))
                {
                    contactInfo.PostalCode = reader.ReadString();
                }
                else if (reader.LocalName.Equals("RegionCode"))
                {
                    contactInfo.RegionCode = reader.ReadString();
                }
                else if (reader.LocalName.Equals("RegionName"))
                {
                    contactInfo.RegionName = reader.ReadString();
                }
                else if (reader.LocalName.Equals("DaytimePhoneNumber"))
                {
                    contactInfo.DaytimePhoneNumber = reader.ReadString();
                }
                else if (reader.LocalName.Equals("EveningPhoneNumber"))
                {
                    contactInfo.EveningPhoneNumber = reader.ReadString();
                }
                else if (reader.LocalName.Equals("FaxNumber"))
                {
                    contactInfo.FaxNumber = reader.ReadString();
                }
                else if (reader.LocalName.Equals("Email"))
                {
                    contactInfo.Email = reader.ReadString();
                }
            }

            // The warehouse is looked up by the imported code only to choose location flags. When
            // the file gives any flag, the values read are kept and any unlisted flag stays false;
            // for example, a file with only IsPickupLocation=true yields pickup true, fulfillment
            // false and delivery false.
            IWarehouse oldWarehouse = _warehouseRepository.Get(warehouse.Code);
            if (oldWarehouse == null)
            {
                // For a new warehouse with no flags in the file, the flags become fulfillment
                // center only.
                if (!settingsSpecified) // a new warehouse without specified settings becomes a fulfillment warehouse
                {
                    warehouse.IsFulfillmentCenter = true;
                    warehouse.IsPickupLocation = false;
                    warehouse.IsDeliveryLocation = false;
                }
            }
            else
            {
                // For an existing warehouse with no flags in the file, the stored flags are
                // copied; all other fields still come from the file and the defaults.
                if (!settingsSpecified)
                {
                    warehouse.IsFulfillmentCenter = oldWarehouse.IsFulfillmentCenter;
                    warehouse.IsPickupLocation = oldWarehouse.IsPickupLocation;
                    warehouse.IsDeliveryLocation = oldWarehouse.IsDeliveryLocation;
                }
            }
            

            return warehouse;
        }


		/// <summary>
		/// Reads the warehouse inventory.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="entry">The catalog entry.</param>
		/// <returns></returns>
		private InventoryRecord ReadWarehouseInventory(XmlReader reader, CatalogKey entry)
		{
			// Every value except the two dates and the warehouse code is required: a missing one,
			// or an InventoryStatus that does not parse, makes .Value throw
			// InvalidOperationException when the record is built.
			string warehouseCode = null;
			bool? allowBackorders = null;
			bool? allowPreorder = null;
			// A missing or unparsable backorder date stays DateTime.MaxValue, and a missing or
			// unparsable preorder date stays 1900-01-01 UTC.
			DateTime backorderAvailabilityDate = DateTime.MaxValue;
			decimal? backorderQuantity = null;
			decimal? inStockQuantity = null;
			InventoryTrackingStatus? inventoryStatus = null;
			DateTime preorderAvailabilityDate = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			decimal? preorderQuantity = null;
            decimal? reorderMinQuantity = null;
			decimal? reservedQuantity = null;

			while (reader.Read() && !reader.EOF)
			{
				if (reader.LocalName == "WarehouseCode")
				{
					warehouseCode = reader.ReadString();
				}
				else if (reader.LocalName == "AllowBackorder")
				{
					allowBackorders = bool.Parse(reader.ReadString());
				}
				else if (reader.LocalName == "AllowPreorder")
				{
					allowPreorder = bool.Parse(reader.ReadString());
				}
				else if (reader.LocalName == "BackorderAvailabilityDate")
				{
					DateTime date;
					if (DateTime.TryParseExact(reader.ReadString(), "u", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						backorderAvailabilityDate = date;
				}
				else if (reader.LocalName == "BackorderQuantity")
				{
					backorderQuantity = decimal.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
				}
				else if (reader.LocalName == "InStockQuantity")
				{
					inStockQuantity = decimal.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
				}
				else if (reader.LocalName == "InventoryStatus")
				{
					InventoryTrackingStatus status;

					// The status name is matched ignoring case, so "enabled" and "Enabled" both
					// parse.
					if (Enum.TryParse<InventoryTrackingStatus>(reader.ReadString(), true, out status))
						inventoryStatus = status;
				}
				else if (reader.LocalName == "PreorderAvailabilityDate")
				{
					DateTime date;
					if (DateTime.TryParseExact(reader.ReadString(), "u", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						preorderAvailabilityDate = date;
				}
				else if (reader.LocalName == "PreorderQuantity")
				{
					preorderQuantity = decimal.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
				}
                else if (reader.LocalName == "ReorderMinQuantity")
                {
                    reorderMinQuantity = decimal.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                }
				else if (reader.LocalName == "ReservedQuantity")
				{
					reservedQuantity = decimal.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
				}
			}
            
			// Backorder and preorder dates are used only when the matching Allow flag is true;
			// otherwise they get the MaxValue and 1900 defaults. Purchase-available is in-stock
			// minus reserved; for example, in-stock 10 and reserved 2 give 8, which reverses the
			// sum the exporter writes.
			return new InventoryRecord
			{
				WarehouseCode = warehouseCode,
				CatalogEntryCode = entry.CatalogEntryCode,
				BackorderAvailableUtc = allowBackorders.Value ? backorderAvailabilityDate : DateTime.MaxValue,
				BackorderAvailableQuantity = backorderQuantity.Value,
                PurchaseAvailableQuantity = inStockQuantity.Value - reservedQuantity.Value,
				IsTracked = inventoryStatus.Value == InventoryTrackingStatus.Enabled,
				PreorderAvailableUtc = allowPreorder.Value ? preorderAvailabilityDate : new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc),
				PreorderAvailableQuantity = preorderQuantity.Value,
                ReorderMinQuantity = reorderMinQuantity.Value,
				AdditionalQuantity = reservedQuantity.Value
			};
		}
    }
}
