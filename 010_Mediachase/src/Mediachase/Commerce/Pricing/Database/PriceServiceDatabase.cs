using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EPiServer.Events.ChangeNotification;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Engine.Events;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Pricing.Database
{
	/// <summary>
	/// Provides a database persistence mechanism for the <see cref="IPriceService"/>
	/// </summary>
	[ServiceConfiguration]
	public class PriceServiceDatabase : IPriceService
	{
		/// <summary>
		/// Entries are keyed by entry code only, for example "EP:CatalogKeyPrices:ABC-1" for code
		/// ABC-1, so keys with the same code share one entry.
		/// </summary>
		private const string _catalogKeyPricesCachePrefix = "EP:CatalogKeyPrices";
		private const string _masterCacheKey = "EP:CatalogKeyPricesMasterCacheKey";

		/// <summary>
		/// Resolved through the service locator on each call, not captured once.
		/// </summary>
		private static readonly Func<string> _defaultConnectionStringFunction = () => ServiceLocator.Current.GetInstance<IConnectionStringHandler>().Commerce.ConnectionString;
		private static Func<string> _connectionStringFunction = null;
		private readonly ISynchronizedObjectInstanceCache _objectInstanceCache;
		private readonly CatalogKeyEventBroadcaster _broadcaster;
		private readonly CatalogItemChangeNotifier _changeNotifier;
		private readonly IApplicationContext _applicationContext;
		private readonly EntryIdentityResolver _identityResolver;

		/// <summary>
		/// A <see cref="IPriceDetailService"/> instance that this price service instance is coupled with.
		/// </summary>
		public Injected<IPriceDetailService> priceDetailService;
		private Injected<CatalogOptions> _catalogOptions;

		/// <summary>
		/// Gets or sets the connection string getter function for database backend
		/// </summary>
		/// <value>The ConnectionStringFunction.</value>
		public static Func<string> ConnectionStringFunction
		{
			get
			{
				// The field is static, so the override applies to every instance. Setting it to
				// null restores the default.
				return _connectionStringFunction ?? _defaultConnectionStringFunction;
			}
			set
			{
				_connectionStringFunction = value;
			}
		}

		/// <inheritdoc />
		public bool IsReadOnly => false;

		/// <summary>
		/// Constructs a new <see cref="PriceServiceDatabase"/> instance.
		/// </summary>
		public PriceServiceDatabase(
			CatalogItemChangeNotifier changeNotifier,
			ISynchronizedObjectInstanceCache objectInstanceCache,
			CatalogKeyEventBroadcaster broadcaster,
			IApplicationContext applicationContext,
			EntryIdentityResolver identityResolver)
		{
			_changeNotifier = changeNotifier;
			_objectInstanceCache = objectInstanceCache;
			_broadcaster = broadcaster;
			_applicationContext = applicationContext;
			_identityResolver = identityResolver;
		}

		/// <inheritdoc />
		public IPriceValue GetDefaultPrice(MarketId market, DateTime validOn, CatalogKey catalogKey, Currency currency)
		{
			var filter = new PriceFilter
			{
				Quantity = 0,
				Currencies = new[] { currency },
				CustomerPricing = new[] { CustomerPricing.AllCustomers }
			};

			// Quantity 0 keeps only prices with MinQuantity 0. With one currency and AllCustomers,
			// filtering leaves one price per market, so SingleOrDefault throws if an empty market
			// matches prices in several markets.
			return GetPrices(market, validOn, catalogKey, filter).SingleOrDefault();
		}

		/// <inheritdoc />
		public IEnumerable<IPriceValue> GetPrices(MarketId market, DateTime validOn, CatalogKey catalogKey, PriceFilter filter)
		{
			// A null quantity returns every quantity tier. The 0 that follows is then never
			// compared, because returnQuantities short-circuits that test.
			var returnQuantities = !filter.Quantity.HasValue;
			decimal quantity = filter.Quantity.GetValueOrDefault();

			var itemsToLoad = new List<CatalogKeyAndQuantity>(1)
			{
				new CatalogKeyAndQuantity(catalogKey, quantity)
			};
			return GetPricesWorker(market, validOn, itemsToLoad, filter, returnQuantities);
		}

		/// <inheritdoc />
		public IEnumerable<IPriceValue> GetPrices(MarketId market, DateTime validOn, IEnumerable<CatalogKey> catalogKeys, PriceFilter filter)
		{
			var returnQuantities = !filter.Quantity.HasValue;
			decimal quantity = filter.Quantity.GetValueOrDefault();
			var catalogKeysAndQuantities = catalogKeys.Select(ck => new CatalogKeyAndQuantity(ck, quantity));
			return GetPricesWorker(market, validOn, catalogKeysAndQuantities, filter, returnQuantities);
		}

		/// <inheritdoc />
		public IEnumerable<IPriceValue> GetPrices(MarketId market, DateTime validOn, IEnumerable<CatalogKeyAndQuantity> catalogKeysAndQuantities, PriceFilter filter)
		{
			// Explicit quantities always reduce to the best tier per currency and customer
			// pricing.
			return GetPricesWorker(market, validOn, catalogKeysAndQuantities, filter, false);
		}

		/// <inheritdoc />
		public IEnumerable<IPriceValue> GetCatalogEntryPrices(CatalogKey catalogKey)
		{
			return GetCatalogEntryPrices(new CatalogKey[] { catalogKey });
		}

		/// <inheritdoc />
		public IEnumerable<IPriceValue> GetCatalogEntryPrices(IEnumerable<CatalogKey> catalogKeys)
		{
			var itemsToLoad = new List<CatalogKey>();

			var loadedPrices = new List<IPriceValue>();
			// Find all our own loaded items in the local cache
			foreach (var ck in catalogKeys)
			{
				if (TryGetCachedPrices(ck, out var priceValues))
				{
					loadedPrices.AddRange(priceValues);
				}
				else
				{
					itemsToLoad.Add(ck);
				}
			}

			// Get missing _catalogItemPrices from db and add to cache
			if (itemsToLoad.Count > 0)
			{
				// Cached prices come first, then loaded ones, so the result order can differ from
				// the key order.
				loadedPrices.AddRange(GetCatalogEntryPricesWorker(itemsToLoad));
			}

			return loadedPrices;
		}

		private IEnumerable<IPriceValue> GetCatalogEntryPricesWorker(List<CatalogKey> itemsToLoad)
		{
			var loadedPrices = new List<IPriceValue>();

			// Get missing _catalogItemPrices from db and add to cache
			using (var dataSet = new PriceDto())
			{
				var command = new DataCommand
				{
					ConnectionString = ConnectionStringFunction(),
					CommandType = CommandType.StoredProcedure,
					CommandText = "calretec_Pricing_GetCatalogEntryPrices",
					TableMapping = DataHelper.MapTables("Price"),
					DataSet = dataSet
				};

				command.Parameters.Add(new DataParameter("CatalogKeys", TableTypeSerializers.CreateCatalogKeysTable(itemsToLoad)));
				DataService.LoadDataSet(command);
				var deserializedPrices = dataSet.Price.Select(pg => DeserializePriceValue(pg));
				loadedPrices.AddRange(deserializedPrices);
				// deserializedPrices is lazy and is enumerated by both calls. Both run inside the
				// using block, before the data set is disposed.
				InsertPriceValuesCache(itemsToLoad, deserializedPrices);
			}

			return loadedPrices;
		}

		private void InsertPriceValuesCache(List<CatalogKey> keys, IEnumerable<IPriceValue> prices)
		{
			// A null price set caches nothing, so those keys are read from the database on the
			// next call.
			if (prices == null)
			{
				return;
			}

			var grouped = prices.GroupBy(c => c.CatalogKey).ToDictionary(x => x.Key, x => x.ToList());
			foreach (var catalogKey in keys)
			{
				string key = GetCatalogKeyPriceCacheKey(catalogKey);
				if (!string.IsNullOrEmpty(key))
				{
					// Keys with no rows get an empty list, so they count as cached and are not
					// queried again until evicted.
					var groupedPrices = grouped.ContainsKey(catalogKey) ? grouped[catalogKey] : new List<IPriceValue>();
					// Depends on the master key and the entry master key, so invalidating either
					// one evicts this entry.
					_objectInstanceCache.Insert(key, groupedPrices, new CacheEvictionPolicy(_catalogOptions.Service.Cache.PriceCacheExpiration, CacheTimeoutType.Undefined, null, new[]
					{
						_masterCacheKey,
						CatalogEntryMasterKey.GetKey(catalogKey.CatalogEntryCode)
					}));
				}
			}
		}

		private string GetCatalogKeyPriceCacheKey(CatalogKey catalogKey)
		{
			// A null key yields a null cache key, which callers treat as "not cacheable".
			if (catalogKey == null)
			{
				return null;
			}
			return $"{_catalogKeyPricesCachePrefix}:{catalogKey.CatalogEntryCode}";
		}

		/// <inheritdoc />
		public void SetCatalogEntryPrices(CatalogKey catalogKey, IEnumerable<IPriceValue> priceValues)
		{
			SetCatalogEntryPrices(new CatalogKey[] { catalogKey }, priceValues);
		}

		/// <inheritdoc />
		public void SetCatalogEntryPrices(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IPriceValue> priceValues)
		{
			SetCatalogEntryPricesWorker(catalogKeys, priceValues, true);
		}

		/// <inheritdoc />
		/// <remarks>
		/// This method is designed for use when replicating input from <see cref="IPriceDetailService"/> into database storage.
		/// </remarks>
		public void ReplicatePriceDetailChanges(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IPriceValue> priceValues)
		{
			// Passes false so changes that came from the detail service are not copied back to it.
			SetCatalogEntryPricesWorker(catalogKeys, priceValues, false);
		}

		private void SetCatalogEntryPricesWorker(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IPriceValue> priceValues, bool copyToPriceDetailService)
		{
			// Duplicate keys collapse here, so each key is written, evicted and notified once.
			var catalogKeySet = new HashSet<CatalogKey>(catalogKeys);
			var priceValuesList = new List<IPriceValue>();
			List<IBulkChangeItem<CatalogEntryChange>> changes;

			using (var scope = new TransactionScope())
			{
				foreach (var priceValue in priceValues)
				{
					// Checked before any write. A price for an unlisted key throws, and because
					// the scope is never completed nothing is written.
					if (!catalogKeySet.Contains(priceValue.CatalogKey))
					{
						throw new InvalidOperationException("All price values must have a corresponding catalog key value.");
					}

					priceValuesList.Add(priceValue);
				}

				// ToList forces the lazy change query now, inside the transaction, so ids are
				// resolved before the write rather than later in the commit callback.
				changes = GetCatalogEntryChanges(catalogKeySet).Select(c => BulkChangeItem.ForChange(c)).ToList();

				var command = new DataCommand
				{
					ConnectionString = ConnectionStringFunction(),
					CommandType = CommandType.StoredProcedure,
					CommandText = "calretec_Pricing_SetCatalogEntryPrices"
				};

				command.Parameters.Add(new DataParameter("CatalogKeys", TableTypeSerializers.CreateCatalogKeysTable(catalogKeySet)));
				command.Parameters.Add(new DataParameter("PriceValues", TableTypeSerializers.CreatePriceValuesTable(priceValuesList, true)));

				DataService.ExecuteNonExec(command);

				// Cache eviction, replication and events run only after the transaction commits,
				// so a rollback leaves the cache, the detail store and listeners untouched.
				TransactionScope.OnCommit(() =>
				{
					RemoveFromCache(catalogKeySet);
					if (copyToPriceDetailService)
					{
						this.priceDetailService.Service.ReplicatePriceServiceChanges(catalogKeySet, priceValuesList);
					}
					RaiseOnPriceUpdated(priceValues, catalogKeySet);
					_changeNotifier.NotifyChanges(changes);
				});

				// Must stay last. Anything that throws above it skips the commit and its
				// callbacks.
				scope.Complete();
			}
		}

		private void RaiseOnPriceUpdated(IEnumerable<IPriceValue> priceValues, HashSet<CatalogKey> catalogKeySet)
		{
			var args = new PriceUpdateEventArgs(catalogKeySet)
			{
				ApplicationHasContentModelTypes = _applicationContext.HasContentModelTypes
			};
			_broadcaster.OnPriceUpdated(priceValues, args);
		}

		private void RemoveFromCache(HashSet<CatalogKey> catalogKeySet)
		{
			foreach (var itemCode in catalogKeySet)
			{
				_objectInstanceCache.Remove(GetCatalogKeyPriceCacheKey(itemCode));
			}
		}

		internal void EnsurePriceTypes(IDictionary<CustomerPricing.PriceType, PriceTypeDefinition> priceTypes)
		{
			// Runs in its own scope, which completes only if the procedure call does not throw.
			using (var scope = new TransactionScope())
			{
				var command = new DataCommand
				{
					ConnectionString = ConnectionStringFunction(),
					CommandType = CommandType.StoredProcedure,
					CommandText = "calretec_Pricing_EnsurePriceTypes"
				};

				command.Parameters.Add(new DataParameter("PriceTypes", TableTypeSerializers.CreatePriceTypesTable(priceTypes)));

				DataService.ExecuteNonExec(command);

				scope.Complete();
			}
		}

		//// When the worker hits an item that is not cached it will group all request this with the same filter part and fetch the prices at once.
		//// This is done to reduce the number of calls to the database.
		private IEnumerable<IPriceValue> GetPricesWorker(MarketId market, DateTime validOn, IEnumerable<CatalogKeyAndQuantity> catalogKeysAndQuantities, PriceFilter filter, bool returnQuantities)
		{
			var loadedPrices = new List<IPriceValue>();
			var itemsToLoad = new List<CatalogKey>();

			// Find all our own loaded items in the local cache
			foreach (var catKey in catalogKeysAndQuantities)
			{
				if (TryGetCachedPrices(catKey.CatalogKey, out var priceValues))
				{
					loadedPrices.AddRange(FilterPrices(priceValues, market, validOn, catKey.Quantity, filter, returnQuantities));
				}
				else
				{
					itemsToLoad.Add(catKey.CatalogKey);
				}
			}

			// Get missing _catalogItemPrices from db and add to cache
			if (itemsToLoad.Count > 0)
			{
				var itemPrices = GetCatalogEntryPricesWorker(itemsToLoad);

				// Do the filter work. Apply filter by catalogKey
				foreach (var group in itemPrices.GroupBy(c => c.CatalogKey))
				{
					// If a key is requested more than once, only its first quantity applies to
					// freshly loaded prices.
					var catKeyAndQty = catalogKeysAndQuantities.FirstOrDefault(c => group.Key.Equals(c.CatalogKey));
					if (catKeyAndQty != null)
					{
						// Filter the prices
						IPriceValue[] priceCollection = group.Select(g => g).ToArray();
						loadedPrices.AddRange(FilterPrices(priceCollection, market, validOn, catKeyAndQty.Quantity, filter, returnQuantities));
					}
				}
			}

			return loadedPrices;
		}

		private bool TryGetCachedPrices(CatalogKey catalogKey, out IEnumerable<IPriceValue> loadedPrices)
		{
			// During export or import, cache is set to false.
			if (!_catalogOptions.Service.Cache.UseCache)
			{
				loadedPrices = null;
				return false;
			}

			var key = GetCatalogKeyPriceCacheKey(catalogKey);
			if (string.IsNullOrEmpty(key))
			{
				loadedPrices = null;
				return false;
			}

			// An empty cached list is non-null and counts as a hit.
			loadedPrices = _objectInstanceCache.Get(key) as IEnumerable<IPriceValue>;
			if (loadedPrices != null)
			{
				return true;
			}

			return false;
		}

		//// Filter prices and filter out and will multiple rows if not all prices for all quantities should be returned
		private IEnumerable<IPriceValue> FilterPrices(IEnumerable<IPriceValue> source, MarketId market, DateTime validOn, decimal quantity, PriceFilter filter, bool returnQuantities)
		{
			var result = FilterPricesAllQuantities(source, market, validOn, quantity, filter, returnQuantities);

			// Keeps, per currency and customer pricing, the price with the highest MinQuantity not
			// above the requested quantity. For example, with tiers 1, 10 and 50 and quantity 20,
			// the tier-10 price is kept. Market is not part of this grouping.
			if (!returnQuantities)
			{
				// This part will iterate through the prices and exclude all but the best price depending on customer pricing.
				// It is done with the assumption that result prices are sorted by pricing and quantity making the code easier and faster.
				var newResult = new List<IPriceValue>();
				foreach (var p in result)
				{
					var incomingPrice = p;
					//// Find old pricing with the same pricing and currency
					int indexFoundAt = newResult.FindIndex(c => c.UnitPrice.Currency == incomingPrice.UnitPrice.Currency && c.CustomerPricing.Equals(incomingPrice.CustomerPricing));

					//// Not found from before. Just add and continue.
					if (indexFoundAt == -1)
					{
						newResult.Add(incomingPrice);
					}
					else
					{
						//// Found. Pricing is allready sorted so replace pricing in collection if the pricing has higher quantity.
						if (newResult[indexFoundAt].MinQuantity < incomingPrice.MinQuantity)
						{
							newResult[indexFoundAt] = p;
						}
					}
				}
				result = newResult;
			}

			return result;
		}

		// Filter out a collection of prices depending on criteria.
		private IEnumerable<IPriceValue> FilterPricesAllQuantities(IEnumerable<IPriceValue> source, MarketId market, DateTime validOn, decimal quantity, PriceFilter filter, bool returnQuantities)
		{
			// ValidFrom is inclusive and ValidUntil exclusive. An empty market, currency list or
			// customer pricing list puts no restriction on that field.
			return source.Where(p =>
				   (market == MarketId.Empty || p.MarketId == market)
				&& (p.ValidFrom <= validOn)
				&& (!p.ValidUntil.HasValue || validOn < p.ValidUntil.Value)
				&& (returnQuantities || p.MinQuantity <= quantity)
				&& (!filter.Currencies.Any() || filter.Currencies.Contains(p.UnitPrice.Currency))
				&& (!filter.CustomerPricing.Any() || filter.CustomerPricing.Any(cp => cp.Equals(p.CustomerPricing))));
		}

		private IPriceValue DeserializePriceValue(PriceDto.PriceRow priceRow)
		{
			var key = new CatalogKey(priceRow.CatalogEntryCode);
			// Interned because many rows repeat the same few market and currency strings, so they
			// share one instance.
			var marketId = new MarketId(string.Intern(priceRow.MarketId));
			// A null price code gives a null CustomerPricing.
			var priceCode = priceRow.IsPriceCodeNull() ? null : new CustomerPricing((CustomerPricing.PriceType)priceRow.PriceTypeId, priceRow.PriceCode);
			var validFrom = priceRow.ValidFrom;
			var validUntil = priceRow.IsValidUntilNull() ? default(DateTime?) : priceRow.ValidUntil;
			var minQuantity = priceRow.MinQuantity;
			var unitPrice = new Money(priceRow.UnitPrice, (Currency)string.Intern(priceRow.CurrencyCode));

			return new ReadOnlyPriceValue(key, marketId, priceCode, validFrom, validUntil, minQuantity, unitPrice);
		}

		/// <summary>
		/// Keys carrying an id are used directly. The rest are resolved by code in one batch call,
		/// and codes the resolver does not return are left out of the notifications. This is a lazy
		/// iterator, so the resolver runs only when the result is enumerated.
		/// </summary>
		private IEnumerable<CatalogEntryChange> GetCatalogEntryChanges(IEnumerable<CatalogKey> catalogKeys)
		{
			//// Complicated dance to create a list of CatalogEntryChange that preserves the original id in those situations where that information is available.

			var changes = new Dictionary<CatalogKey, CatalogEntryChange>();

			foreach (var key in catalogKeys)
			{
				// don't replace entry if it's not null: for the code key, there may be an entry with a known id
				if (!changes.TryGetValue(key, out var existingChange) || existingChange == null || existingChange.CatalogEntryId == 0)
				{
					var catalogEntryId = key.GetCatalogEntryId();

					if (catalogEntryId != null)
					{
						changes[key] = new CatalogEntryChange(catalogEntryId.Value, key.CatalogEntryCode);
					}
					else
					{
						// Force an entry to be added with unknown id for a code key: usage of a Dictionary is making the previous if statement a bit more complex
						changes[key] = null;
					}
				}
			}

			var keysWithoutCodes = changes.Where(p => p.Value == null).Select(p => p.Key.CatalogEntryCode);

			var idByCode = _identityResolver.GetIdsByCodes(keysWithoutCodes);

			foreach (var p in changes)
			{
				if (p.Value != null)
				{
					yield return p.Value;
				}
				else if (idByCode.TryGetValue(p.Key.CatalogEntryCode, out var entryid))
				{
					yield return new CatalogEntryChange(entryid, p.Key.CatalogEntryCode);
				}
			}
		}
	}
}
