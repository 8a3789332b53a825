/*
 * Turns each imported CSV row into a change to the stored prices of one catalog entry.
 * CreateSystemRow builds a PriceDescriptor from the row values, loads the entry's current prices
 * and computes a new full price list according to the row action. It then writes that list back
 * through the price service. The static ColumnDescriptors table drives both halves:
 * FillSystemColumnInfo publishes it as the import's system columns, and PriceDescriptor reads each
 * row value at the descriptor's Index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.MetaDataPlus.Import;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Catalog.CSVImport
{
	/// <summary>
	///  This class maps specific .csv import fields, parses data and saves them as catalog entry prices.
	/// </summary>
	public class PricingMappingMetaClass : MappingMetaClass
	{
		readonly IPriceService _priceService;
		private readonly IMarketService _marketService;

		/// <summary>
		/// Shared empty array, so the pricing import exposes no user-defined columns.
		/// </summary>
		private static readonly ColumnInfo[] NoColumnInfo = new ColumnInfo[0];

		/// <summary>
		/// Resolved lazily through the service locator; PriceDescriptor uses it to look up sale
		/// price type names.
		/// </summary>
		private static Injected<IOptions<CatalogOptions>> _catalogOptions = default(Injected<IOptions<CatalogOptions>>);

		public override ColumnInfo[] UserColumnInfos
		{
			get
			{
				return NoColumnInfo;
			}
		}

		/// <summary>
		/// The shorter constructors chain here and fetch any missing services from
		/// ServiceLocator.Current.
		/// </summary>
		public PricingMappingMetaClass(IPriceService priceService, MetaDataContext context, IMarketService marketService)
			: base(context)
		{
			_marketService = marketService;
			_priceService = priceService;
			InnerMetaClassName = "CatalogEntry";
		}

		public PricingMappingMetaClass(IPriceService priceService, MetaDataContext context)
			: this(priceService, context, ServiceLocator.Current.GetInstance<IMarketService>())
		{
		}

		public PricingMappingMetaClass(MetaDataContext context)
			: this(ServiceLocator.Current.GetInstance<IPriceService>(), context)
		{
		}

		/// <summary>
		/// Adds one ColumnInfo per entry in ColumnDescriptors, in table order, so column positions
		/// line up with the Index values PriceDescriptor reads.
		/// </summary>
		protected override void FillSystemColumnInfo(ArrayList array)
		{
			FillType fillType = (FillType)7;
			for (int i = 0; i < ColumnDescriptors.Length; i++)
			{
				ColumnDescriptor desc = ColumnDescriptors[i];
				array.Add(desc.GetColumnInfo(Context, fillType));
			}
		}

		/// <summary>
		/// The whole price list of the entry is rebuilt and saved on each row; the method returns 0
		/// for every row it completes.
		/// </summary>
		protected override int CreateSystemRow(FillDataMode Mode, int RowIndex, ArrayList warningList, params object[] Item)
		{
			PriceDescriptor newValue = new PriceDescriptor(Item, GetRowActionEnum, _marketService, RowIndex, warningList);

			List<IPriceValue> oldValue = _priceService.GetCatalogEntryPrices(new CatalogKey(newValue.CatalogEntryCode)).ToList();

			List<IPriceValue> updatedPrices;

			// Delete keeps every price that differs from the row in at least one supplied field.
			// Fields left empty act as wildcards, so a row with only code and market removes all
			// of that entry's prices in that market.
			if (newValue.Action == RowAction.Delete)
			{
				updatedPrices = oldValue
					.Where(p => newValue.GetNotMatchingFieldCount(p) != 0)
					.ToList();
			}
			else
			{
				if (newValue.MarketId == null)
				{
					throw new AbsentValue("MarketId");
				}
				if (newValue.Currency == null)
				{
					throw new AbsentValue("Currency");
				}
				if (newValue.UnitPrice == null)
				{
					throw new AbsentValue("UnitPrice");
				}
				// Absent optional values get defaults: AllCustomers when no price type, ValidFrom
				// of 1900-01-01 UTC, MinQuantity 0.
				PriceValue updatingValue = new PriceValue
				{
					CatalogKey = new CatalogKey(newValue.CatalogEntryCode),
					MarketId = newValue.MarketId.Value,
					CustomerPricing = newValue.PriceTypeId == null ? CustomerPricing.AllCustomers : new CustomerPricing(newValue.PriceTypeId.Value, newValue.PriceCode ?? string.Empty),
					ValidFrom = newValue.ValidFrom ?? new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc),
					ValidUntil = newValue.ValidUntil,
					MinQuantity = newValue.MinQuantity.GetValueOrDefault(),
					UnitPrice = new Money(newValue.UnitPrice.Value, newValue.Currency.Value)
				};

				// Insert appends without checking for an existing equal price.
				if (newValue.Action == RowAction.Insert)
				{
					updatedPrices = new List<IPriceValue>(oldValue);
					updatedPrices.Add(updatingValue);
				}
				else if (newValue.Action == RowAction.Update)
				{
					// let's find the row with the lowest distance
					IPriceValue oldPriceValue = null;
					// Groups the old prices by GetDistance and takes the group with the smallest
					// distance.
					IGrouping<int, IPriceValue> minDistanceGroup = oldValue
						.GroupBy(p => newValue.GetDistance(p))
						.OrderBy(g => g.Key)
						.FirstOrDefault();

					string id = string.Format("(CatalogEntryCode=\"{0}\", MarketId=\"{1}\", PriceTypeId={2}, PriceCode=\"{3}\", ValidFrom=\"{4}\", ValidUntil=\"{5}\", MinQuantity=\"{6}\", Currency=\"{7}\")", updatingValue.CatalogKey.CatalogEntryCode, updatingValue.MarketId, updatingValue.CustomerPricing.PriceTypeId, updatingValue.CustomerPricing.PriceCode, updatingValue.ValidFrom.ToString("u"), updatingValue.ValidUntil == null ? "<null>" : updatingValue.ValidUntil.Value.ToString("u"), updatingValue.MinQuantity.ToString(CultureInfo.InvariantCulture), updatingValue.UnitPrice.Currency);
					// A tie at the smallest distance means several prices fit equally well, so the
					// row is rejected instead of picking one.
					if (minDistanceGroup != null && minDistanceGroup.Count() > 1)
					{
						throw new MDPImportException("Cannot uniquely identify the row that needs to be updated" + id);
					}
					else if (minDistanceGroup == null || minDistanceGroup.Key == 16) // there is no column on which all these rows match
					{
						throw new MDPImportException("A matching price value does not exist " + id);
					}

					oldPriceValue = minDistanceGroup.First();

					updatedPrices = new List<IPriceValue>(oldValue);
					// Replaces the chosen price in place, so the order of the other prices is
					// kept.
					updatedPrices[updatedPrices.IndexOf(oldPriceValue)] = updatingValue;
				}
				else if (newValue.Action == RowAction.Default)
				{
					// Default acts as an upsert: prices matching every supplied field are dropped
					// and the new price is added in their place.
					updatedPrices = oldValue
						.Where(p => newValue.GetNotMatchingFieldCount(p) != 0)
						.ToList();

					updatedPrices.Add(updatingValue);
				}
				else
				{
					throw new Exception(string.Format("Unknown RowAction \"{0}\"", newValue.Action));
				}
			}

			_priceService.SetCatalogEntryPricesIfNotReadOnly(new CatalogKey(newValue.CatalogEntryCode), updatedPrices);

			// When the service is read-only, nothing is stored and each processed row adds this
			// warning.
			if (_priceService.IsReadOnly)
			{
				warningList.Add(String.Format(CultureInfo.InvariantCulture, "Price service '{0}' doesn't support saving prices, it can only read prices.", _priceService.GetType()));
			}
			return 0;
		}

		/// <summary>
		/// Describes one import column; GetColumnInfo turns it into a virtual meta field for the
		/// import mapping.
		/// </summary>
		private class ColumnDescriptor
		{
			public int Index
			{
				get;
			}
			public string Name
			{
				get;
			}
			public string Description
			{
				get;
			}
			public MetaDataType DataType
			{
				get;
			}
			public int Length
			{
				get;
			}
			public bool IsNullable
			{
				get;
			}
			public bool IsDictionary
			{
				get;
			}

			public ColumnDescriptor(int index, string name, string description, MetaDataType dataType, int length, bool isNullable, bool isDictionary)
			{
				this.Index = index;
				this.Name = name;
				this.Description = description;
				this.DataType = dataType;

				// Money and DateTime columns get length 8 and UniqueIdentifier columns length 16
				// whatever length was passed; other types keep the given length.
				if (dataType == MetaDataType.Money || dataType == MetaDataType.DateTime)
				{
					this.Length = 8;
				}
				else if (this.DataType == MetaDataType.UniqueIdentifier)
				{
					this.Length = 16;
				}
				else
				{
					this.Length = length;
				}

				this.IsNullable = isNullable;
				this.IsDictionary = isDictionary;
			}

			public ColumnInfo GetColumnInfo(MetaDataContext context, FillType fillType)
			{
				return new ColumnInfo(MetaField.CreateVirtual(context, "calreTec.50.Import", Name, Description, string.Empty, DataType, Length, IsNullable, false, false, false, false), fillType, IsDictionary);
			}
		}

		/// <summary>
		/// Index is the position of the value in the row array passed to CreateSystemRow.
		/// </summary>
		private static readonly ColumnDescriptor[] ColumnDescriptors =
		{
			new ColumnDescriptor(0, "sys_RowAction", "Action (Insert/Update/Delete or I/U/D)", MetaDataType.NVarChar, 6, true, true),
			new ColumnDescriptor(1, "CatalogEntryCode", "Entry Code<sup>1,2</sup>", MetaDataType.NVarChar, 100, false, false),
			new ColumnDescriptor(2, "MarketId", "Market", MetaDataType.NVarChar, 8, false, true),
			new ColumnDescriptor(3, "PriceTypeId", "Price Type (Name/Id)", MetaDataType.ShortString, 255, true, true),
			new ColumnDescriptor(4, "PriceCode", "Price Code", MetaDataType.NVarChar, 100, true, false),
			new ColumnDescriptor(5, "UnitPrice", "Unit Price", MetaDataType.Decimal, 0, true, false),
			new ColumnDescriptor(6, "Currency", "Currency (Name/Code)", MetaDataType.ShortString, 128, true, true),
			new ColumnDescriptor(7, "MinQuantity", "Min. Quantity", MetaDataType.Money, 0, true, false),
			new ColumnDescriptor(8, "ValidFrom", "Valid From", MetaDataType.DateTime, 0, true, false),
			new ColumnDescriptor(9, "ValidUntil", "Valid Until", MetaDataType.DateTime, 0, true, false)
		};

		private class PriceDescriptor
		{
			public RowAction Action { get; }
			public MarketId? MarketId { get; }
			public string CatalogEntryCode { get; }
			public CustomerPricing.PriceType? PriceTypeId { get; }
			public string PriceCode { get; }
			public decimal? UnitPrice { get; }
			public Currency? Currency { get; }
			public decimal? MinQuantity { get; }
			public DateTime? ValidFrom { get; }
			public DateTime? ValidUntil { get; }

			/// <summary>
			/// Counts the fields set in this row that differ from the given price; CatalogEntryCode
			/// is always compared, other fields only when they have a value. Zero means the price
			/// matches every supplied field.
			/// </summary>
			public int GetNotMatchingFieldCount(IPriceValue priceValue)
			{
				return Convert.ToInt32(CatalogEntryCode != priceValue.CatalogKey.CatalogEntryCode)
					+ Convert.ToInt32(MarketId.HasValue && MarketId != priceValue.MarketId)
					+ Convert.ToInt32(PriceTypeId.HasValue && PriceTypeId != priceValue.CustomerPricing.PriceTypeId)
					+ Convert.ToInt32(PriceCode != null && PriceCode != priceValue.CustomerPricing.PriceCode)
					+ Convert.ToInt32(UnitPrice.HasValue && UnitPrice != priceValue.UnitPrice.Amount)
					+ Convert.ToInt32(Currency.HasValue && Currency != priceValue.UnitPrice.Currency)
					+ Convert.ToInt32(MinQuantity.HasValue && MinQuantity != priceValue.MinQuantity)
					+ Convert.ToInt32(ValidFrom.HasValue && ValidFrom != priceValue.ValidFrom)
					+ Convert.ToInt32(ValidUntil.HasValue && ValidUntil != priceValue.ValidUntil);
			}

			/// <summary>
			/// Like GetNotMatchingFieldCount, but every field except UnitPrice counts 2 and
			/// UnitPrice counts 1, so a differing amount only breaks ties. Example: a price
			/// differing only in amount scores 1, one differing only in MinQuantity scores 2.
			/// </summary>
			public int GetDistance(IPriceValue priceValue)
			{
				return Convert.ToInt32(CatalogEntryCode != priceValue.CatalogKey.CatalogEntryCode) * 2
					+ Convert.ToInt32(MarketId.HasValue && MarketId != priceValue.MarketId) * 2
					+ Convert.ToInt32(PriceTypeId.HasValue && PriceTypeId != priceValue.CustomerPricing.PriceTypeId) * 2
					+ Convert.ToInt32(PriceCode != null && PriceCode != priceValue.CustomerPricing.PriceCode) * 2
					+ Convert.ToInt32(Currency.HasValue && Currency != priceValue.UnitPrice.Currency) * 2
					+ Convert.ToInt32(MinQuantity.HasValue && MinQuantity != priceValue.MinQuantity) * 2
					+ Convert.ToInt32(ValidFrom.HasValue && ValidFrom != priceValue.ValidFrom) * 2
					+ Convert.ToInt32(ValidUntil.HasValue && ValidUntil != priceValue.ValidUntil) * 2
					+ Convert.ToInt32(UnitPrice.HasValue && UnitPrice != priceValue.UnitPrice.Amount);
			}

			/// <summary>
			/// Reads each value by its descriptor's Index and checks it by column name; a
			/// descriptor name not handled here throws.
			/// </summary>
			public PriceDescriptor(object[] values, Func<string, RowAction> getRowAction, IMarketService marketService, int rowIndex, ArrayList warningList)
			{
				foreach (ColumnDescriptor descriptor in ColumnDescriptors)
				{
					object va = values[descriptor.Index];
					if (descriptor.Name == "sys_RowAction")
					{
						// An empty action cell becomes RowAction.Default; otherwise the text is
						// converted by the supplied delegate.
						Action = va == null ? RowAction.Default : getRowAction((string)va);
					}
					else if (descriptor.Name == "CatalogEntryCode")
					{
						CatalogEntryCode = (string)va;
					}
					else if (descriptor.Name == "MarketId")
					{
						// An empty market cell falls back to "DEFAULT", and the market has to
						// exist in the market service or the row fails.
						MarketId = (va == null ? new MarketId("DEFAULT") : new MarketId((string)va));
						if (marketService.GetMarket(MarketId.Value) == null)
						{
							throw new MDPImportException(String.Format("Could not find the market \"{0}\" for the price row.", MarketId.Value));
						}
					}
					else if (descriptor.Name == "PriceTypeId")
					{
						string stringValue = (string)va;
						bool handled = false;
						int parsedInt = 0;
						// An empty cell leaves PriceTypeId null, which later means all customers.
						if (stringValue == null)
						{
							handled = true;
						}
						else if (int.TryParse(stringValue, out parsedInt))
						{
							// A number is accepted only when it is a key in the price type
							// configuration; an unknown number throws and is not tried as a name.
							if (PriceTypeConfiguration.Instance.PriceTypeDefinitions.Keys.Any(p => (int)p == parsedInt))
							{
								PriceTypeId = (CustomerPricing.PriceType)parsedInt;
								handled = true;
							}
						}
						else
						{
							// Text is tried as a PriceType enum name first, then as a configured
							// sale price type key, both ignoring case.
							if (Enum.TryParse(stringValue, true, out CustomerPricing.PriceType value))
							{
								PriceTypeId = value;
								handled = true;
							}
							else
							{
								SalePriceTypeDefinition definition = _catalogOptions.Service.Value.SalePriceTypes.Cast<SalePriceTypeDefinition>().FirstOrDefault(p => string.Equals(p.Key, stringValue, StringComparison.OrdinalIgnoreCase));
								if (definition != null)
								{
									PriceTypeId = (CustomerPricing.PriceType)definition.Value;
									handled = true;
								}
							}
						}
						if (!handled)
						{
							throw new MDPImportException(String.Format("Price type with value {0} is not found in configuration.", stringValue));
						}
					}
					else if (descriptor.Name == "PriceCode")
					{
						PriceCode = (string)va;
					}
					else if (descriptor.Name == "UnitPrice")
					{
						UnitPrice = (va == null ? null : (decimal?)va);
					}
					else if (descriptor.Name == "Currency")
					{
						Currency = (va == null ? (Currency)(string)null : new Currency((string)va));
					}
					else if (descriptor.Name == "MinQuantity")
					{
						MinQuantity = (va == null ? null : (decimal?)va);
					}
					else if (descriptor.Name == "ValidFrom")
					{
						// Dates are converted with ToUniversalTime, so values of Local or
						// Unspecified kind are shifted from local time to UTC before matching or
						// storing.
						ValidFrom = (va == null ? null : ((DateTime)va).ToUniversalTime());
					}
					else if (descriptor.Name == "ValidUntil")
					{
						ValidUntil = (va == null ? null : ((DateTime)va).ToUniversalTime());
					}
					else
					{
						throw new Exception(String.Format("Unknown column name \"{0}\"", descriptor.Name));
					}
				}
			}
		}
	}
}
