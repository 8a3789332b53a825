using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.DateTimeConverters;
using Mediachase.Commerce.Extensions;
using Mediachase.Data.Provider;
using EPiServer.Core;
using EPiServer.Framework.Cache;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Mediachase.Commerce.Pricing.Database
{
	[ServiceConfiguration(typeof(IPriceDetailService))]
	public class PriceDetailDatabase : IPriceDetailService
	{
		// IPriceDetailValues are cached to avoid repeated database reads
		// Cache is an EPiServer system cache that is wrapped
		// in name of IObjectInstanceCache interface. 
		// Notice, that it is an in-memory cache.
		private const string _priceDetailsCachePrefix = "EP:PriceDetails"; 
 
		private const string _masterCacheKey = "EP:PriceDetailsMasterKey";

		private readonly ISynchronizedObjectInstanceCache _objectInstanceCache;
		private Injected<CatalogOptions> _catalogOptions;		

		private static readonly Func<string> _defaultConnectionStringFunction =
			() => ServiceLocator.Current.GetInstance<IConnectionStringHandler>().Commerce.ConnectionString;

		private static Func<string> _connectionStringFunction = null;

		public static Func<string> ConnectionStringFunction
		{
			// Falls back to the Commerce connection string resolved from the service locator on
			// every call when no override is set; setting null restores the default.
			get { return _connectionStringFunction ?? _defaultConnectionStringFunction; }
			set { _connectionStringFunction = value; }
		}


        // PriceDetailService is always writable
		public bool IsReadOnly
		{
			get { return false; }
		}
		
		private const string _spGet = "calretec_PriceDetail_Get";
		private const string _spList = "calretec_PriceDetail_List";
		private const string _spSave = "calretec_PriceDetail_Save";
		private const string _spReplacePrices = "calretec_PriceDetail_ReplacePrices";

		/// <summary>
		/// For the sake of avoiding cyclic dependency, ReferenceConverter is passed as parameter to the constructor
		/// Dependency injection would need to create ReferenceConverter before injecting it to
		/// PriceDetailDatabase which in turn would need ReferenceConverter for its own contructor
		/// </summary>
		/// <param name="referenceConverter"></param>
		public PriceDetailDatabase(ReferenceConverter referenceConverter, ISynchronizedObjectInstanceCache objectInstanceCache)
		{ 
			_referenceConverter = referenceConverter;
			_objectInstanceCache = objectInstanceCache;
		}

		private readonly ReferenceConverter _referenceConverter;
		public Injected<IPriceService> priceService;

		/// <summary>
		/// Retreives a price detail value by Id.
		/// </summary>
		/// <param name="priceValueId">The priceValueId, use <see cref="PriceValueId.ParseString"/> to parse a string id.</param>
		/// <returns>The price detail value with the specified priceValueId, else null</returns>
		public IPriceDetailValue Get(long priceValueId)
		{
			using (SqlConnection connection = new SqlConnection(ConnectionStringFunction()))
			{
				connection.Open();
				using (var command = new SqlCommand()
				{
					CommandType = CommandType.StoredProcedure,
					CommandText = _spGet,
					Connection = connection
				})
				{
					command.Parameters.Add(new SqlParameter("priceValueId", priceValueId));
					using (var reader = command.ExecuteReader())
					{
						if (!reader.Read())
						{
							return null;
						}
						var priceDetailValue = ReadPriceDetailValue(reader);
						// A second row means the id matched more than one price, which Get treats
						// as an error rather than picking one.
						if (reader.Read())
						{
							throw new Exception("Multiple results returned from Get.");
						}
						return priceDetailValue;
					}
				}
			}
		}

		public IList<IPriceDetailValue> List(ContentReference catalogContentReference)
		{
			int totalCount = 0;
			return ListWorker(catalogContentReference, MarketId.Empty, new PriceFilter(), null, null, out totalCount);            
		}

		public IList<IPriceDetailValue> List(ContentReference catalogContentReference, MarketId marketId, PriceFilter priceFilter, int offset, int count, out int totalCount)
		{
			return ListWorker(catalogContentReference, marketId, priceFilter, offset, count, out totalCount);
		}

		/// <summary>
		/// list method for backward compatibility
		/// </summary>
		/// <param name="catalogContentReference"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <param name="totalCount"></param>
		/// <returns></returns>
		public IList<IPriceDetailValue> List(ContentReference catalogContentReference, int offset, int count, out int totalCount)
		{
			return ListWorker(catalogContentReference, MarketId.Empty, new PriceFilter(), offset, count, out totalCount);
		}
	
		public IList<IPriceDetailValue> Save(IEnumerable<IPriceDetailValue> priceValues)
		{
			// Runs before anything is written, so one bad price rejects the whole batch; a price
			// with no ValidUntil is always accepted.
			Validate(priceValues);
			DataTable priceTable = TableTypeSerializers.CreatePriceDetailTable(priceValues, null);
			// Returns every row the procedure hands back in its first result set, not only the
			// values passed in.
			return SaveWorker(priceTable);
		}

		public void Delete(IEnumerable<long> priceValueIds)
		{
			// Delete goes through the save procedure with only ids in the table, so it also
			// replicates changes and clears the cache for the affected entries.
			DataTable priceTable = TableTypeSerializers.CreatePriceDetailTable(null, priceValueIds);
			SaveWorker(priceTable);
		}

		/// <summary>
		/// Called when the Price Service sends replication data.
		/// Not really needed in case of Price Service being implemented by PriceDetailDatabase, but remains for the sake of testability of Commerce.
		/// </summary>
		/// <param name="catalogKeys"></param>
		/// <param name="priceValues"></param>
		public void ReplicatePriceServiceChanges(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IPriceValue> priceValues)
		{
			var catalogKeysTable = TableTypeSerializers.CreateCatalogKeysTable(catalogKeys);
			var priceValuesTable = TableTypeSerializers.CreatePriceValuesTable(priceValues, false);

			using (var scope = new Mediachase.Data.Provider.TransactionScope())
			{
				var cmd = new DataCommand
				{
					ConnectionString = ConnectionStringFunction(),
					CommandType = CommandType.StoredProcedure,
					CommandText = _spReplacePrices
				};
				cmd.Parameters.Add(new DataParameter("CatalogKeys", catalogKeysTable));
				cmd.Parameters.Add(new DataParameter("PriceValues", priceValuesTable));

				DataService.ExecuteNonExec(cmd);

				scope.Complete();
			}

			// cache may contain invalid data, remove catalog entries
			foreach (var catalogKey in catalogKeys)
			{
				// Removal is needed even though the database was updated in the transaction,
				// because cached lists are not tied to the tables.
				RemoveFromCache(catalogKey);
			}
		}


		/// <summary>
		/// Logic for finding IPriceDetailValues for the given catalog or for related catalog entry
		/// </summary>
		/// <param name="catalogContentReference"></param>
		/// <param name="marketId"></param>
		/// <param name="filter"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <param name="totalCount"></param>
		/// <returns></returns>
		List<IPriceDetailValue> ListWorker(ContentReference catalogContentReference, MarketId marketId, PriceFilter filter, int? offset, int? count, out int totalCount)
		{
			var pricedetails = new List<IPriceDetailValue>();
			int id = _referenceConverter.GetObjectId(catalogContentReference);
			var contentType = _referenceConverter.GetContentType(catalogContentReference);
			if (contentType == CatalogContentType.CatalogNode)
			{
				pricedetails = GetCatalogEntryPriceDetailsWorker(contentType, id, marketId, filter, offset, count, out totalCount);
			}
			else
			{
				// if this is call catalog entry, we need to get entries related to this entry
				// first get related catalog node entries that this catalog entry is mapped to 
				var allRelatedCatalogNodePrices = new List<IPriceDetailValue>();

				var catalogKey = new CatalogKey(_referenceConverter.GetCode(catalogContentReference));
				List<IPriceDetailValue> loadedPrices;
				// Cached lists are keyed by entry code only, so they hold every price of the entry
				// regardless of market, currency or customer group.
				if (TryGetCachedPriceDetails(catalogKey, out loadedPrices))
				{
					allRelatedCatalogNodePrices = loadedPrices;
				}
				else
				{
					int totalCatalogNodeCount;// we dont need count in this case but procedure has it as an output param
					// The entry's prices are loaded unfiltered for all markets so one cache entry
					// can serve every market and filter; filtering and paging happen afterwards in
					// FilterPriceDetails.
					allRelatedCatalogNodePrices = GetCatalogEntryPriceDetailsWorker(contentType, id, MarketId.Empty, new PriceFilter(), offset, count, out totalCatalogNodeCount);
					InsertPriceDetailValuesCache(catalogKey, allRelatedCatalogNodePrices);
				}

				var filteredPriceDetails = FilterPriceDetails(allRelatedCatalogNodePrices, marketId, filter);
				// For entries totalCount is the number of prices left after filtering, before
				// paging, e.g. 12 matching prices with offset 10 and count 5 gives totalCount 12
				// and 2 returned values.
				totalCount = filteredPriceDetails.Count();
				
				if(offset != null && count != null)
				{
					pricedetails.AddRange(filteredPriceDetails.Skip(offset.Value).Take(count.Value));
				}
				else
				{
					pricedetails.AddRange(filteredPriceDetails);
				}
			}
			
			return pricedetails;
		}
	
		IEnumerable<IPriceDetailValue> FilterPriceDetails(IEnumerable<IPriceDetailValue> priceDetails, MarketId market, PriceFilter filter)
		{
			// An empty market, currency list or customer pricing list means no restriction on that
			// field; all given conditions must hold together.
			return priceDetails.Where(p => (market == MarketId.Empty || p.MarketId == market) && 
										(!filter.Currencies.Any() || filter.Currencies.Contains(p.UnitPrice.Currency)) &&
										(!filter.CustomerPricing.Any() || filter.CustomerPricing.Any(cp => cp.Equals(p.CustomerPricing))));
		}

		/// <summary>
		/// gets price details associated with a code from cache
		/// </summary>
		/// <param name="catalogKey"></param>
		/// <param name="loadedPrices"></param>
		/// <returns></returns>
		private bool TryGetCachedPriceDetails(CatalogKey catalogKey, out List<IPriceDetailValue> loadedPrices)
		{
			// When caching is turned off every call reads from the database and nothing is
			// inserted either, since a miss is followed by a database read.
			if (!_catalogOptions.Service.Cache.UseCache)
			{
				loadedPrices = null;
				return false;
			}

			var cacheKey = GetCatalogKeyPriceDetailCacheKey(catalogKey);

			// A null key means no catalog key was given, which is reported as a cache miss.
			if (string.IsNullOrEmpty(cacheKey))
			{
				loadedPrices = null;
				return false;
			}

			loadedPrices = (_objectInstanceCache.Get(cacheKey) as List<IPriceDetailValue>);

			return (loadedPrices != null);
		}
        
		/// <summary>
		/// Gets price details for a catalog
		/// </summary>
		/// <param name="contentType"></param>
		/// <param name="contentId"></param>
		/// <param name="marketId"></param>
		/// <param name="filter"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <param name="totalCount"></param>
		/// <returns></returns>
		private List<IPriceDetailValue> GetCatalogEntryPriceDetailsWorker(
			CatalogContentType contentType, int contentId, MarketId marketId, PriceFilter filter, int? offset, int? count,out int totalCount)
		{
			var pricedetails = new List<IPriceDetailValue>();

            using(SqlConnection connection = new SqlConnection(ConnectionStringFunction()))
            {
                connection.Open();
                using (var command = new SqlCommand
                {
	                CommandType = CommandType.StoredProcedure,
	                CommandText = _spList,
	                Connection = connection
                })
                {
	                command.Parameters.Add(new SqlParameter("catalogEntryId", (contentType == CatalogContentType.CatalogEntry) ? contentId : (int?)null));
	                command.Parameters.Add(new SqlParameter("catalogNodeId", (contentType == CatalogContentType.CatalogNode) ? contentId : (int?)null));
	                // MarketId.Empty is passed through as its value; the procedure is expected to
	                // treat it as no market restriction.
	                command.Parameters.Add(new SqlParameter("MarketId", marketId.Value));
	                command.Parameters.Add(new SqlParameter("CurrencyCodes", TableTypeSerializers.CreateCurrencyCodesTable(filter.Currencies)));
                    command.Parameters.Add(new SqlParameter("CustomerPricing",
                        TableTypeSerializers.CreateCustomerPricingTable(filter.CustomerPricing)));
	                command.Parameters.Add(new SqlParameter
	                {
		                ParameterName = "totalCount",
		                Direction = ParameterDirection.Output,
		                SqlDbType = SqlDbType.Int
	                });
	                // Paging is passed to the procedure only for nodes; entry results are paged in
	                // memory after filtering, so the database always returns the full set for an
	                // entry.
	                command.Parameters.Add(new SqlParameter("pagingOffset", (contentType != CatalogContentType.CatalogEntry) ? offset : null));
	                command.Parameters.Add(new SqlParameter("pagingCount", (contentType != CatalogContentType.CatalogEntry) ? count : null));

	                using (var reader = command.ExecuteReader())
	                {
		                pricedetails = new List<IPriceDetailValue>();
		                while (reader.Read())
		                {
			                IPriceDetailValue value = ReadPriceDetailValue(reader);
			                pricedetails.Add(value);
		                }
	                }

	                // The output parameter is read only after the reader is disposed, because SQL
	                // Server does not fill output parameters until the result set has been
	                // consumed.
	                totalCount = (int)command.Parameters["totalCount"].Value;
                }
            }
			return pricedetails;
		}

		private string GetCatalogKeyPriceDetailCacheKey(CatalogKey catalogKey)
		{
			return (catalogKey != null)
					? string.Format("{0}:{1}", _priceDetailsCachePrefix, catalogKey.CatalogEntryCode)
					: null;
		}

		private void InsertPriceDetailValuesCache(CatalogKey catalogKey, IEnumerable<IPriceDetailValue> prices)
		{
			if (prices == null || catalogKey == null)
			{
				return;
			}

			var cacheKey = GetCatalogKeyPriceDetailCacheKey(catalogKey);

			if (!string.IsNullOrEmpty(cacheKey))
			{
				// The entry is evicted when either the shared master key or the entry's own master
				// key is touched, so invalidating one entry does not clear the others.
				_objectInstanceCache.Insert(cacheKey, prices, new CacheEvictionPolicy(_catalogOptions.Service.Cache.PriceDetailsCacheExpiration,
					CacheTimeoutType.Undefined, null, new[]
				{
					_masterCacheKey,
					// invalidate catalog entry cache when any of the dependent pricevalues change
					CatalogEntryMasterKey.GetKey(catalogKey.CatalogEntryCode),
				}));
			}
		}

		private void RemoveFromCache(CatalogKey catalogKey)
		{
			var cacheKey = GetCatalogKeyPriceDetailCacheKey(catalogKey);

			if (!string.IsNullOrEmpty(cacheKey))
			{
				_objectInstanceCache.Remove(cacheKey);
			}
		}

		/// <summary>
		/// Saving Worker with marshalling
		/// </summary>
		/// <param name="priceTable"></param>
		/// <returns></returns>
		List<IPriceDetailValue> SaveWorker(DataTable priceTable)
		{
			SqlConnection openConnection = null;
            List<IPriceDetailValue> priceDetailValues = null;
            try
			{
				using (var scope = new Mediachase.Data.Provider.TransactionScope())
				{
					using (var command = new SqlCommand
					{
						CommandType = CommandType.StoredProcedure,
						CommandText = _spSave
					})
					{
						command.Parameters.Add(new SqlParameter("priceValues", priceTable));
						// The connection is kept for disposal only when OpenConnection reports
						// that it opened one; otherwise the scope owns it and it must not be
						// disposed here.
						if (TransactionScope.OpenConnection(command, ConnectionStringFunction(), () => new SqlConnection()))
						{
							openConnection = command.Connection;
						}

						var catalogKeys = new HashSet<CatalogKey>();
						var priceValues = new List<IPriceDetailValue>();
                        // return entire saved table
                        priceDetailValues = new List<IPriceDetailValue>();
						using (var reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								IPriceDetailValue value = ReadPriceDetailValue(reader);
                                priceDetailValues.Add(value);
							}

							// notify changes
							if (reader.NextResult())
							{
								while (reader.Read())
								{
									// New PriceDetail return null priceValueId, need to mark the catalog key that valid prices cannot be created
									if (reader["PriceValueId"] == DBNull.Value)
									{
										var catalogEntryCode = (string) reader["CatalogEntryCode"];
										catalogKeys.Add(new CatalogKey(catalogEntryCode));
									}
									else
									{
										// Simplified Prices based on SNP PriceDetail logic , will be replicated to SNP PriceService logic 
										IPriceDetailValue value = ReadPriceDetailValue(reader);
										catalogKeys.Add(value.CatalogKey);
										priceValues.Add(value);
									}
								}
							}
						}

						// Replication runs inside the transaction scope, so an exception here
						// stops Complete from being called; the cache is cleared only after
						// replication succeeds.
						priceService.Service.ReplicatePriceDetailChangesIfNotReadOnly(catalogKeys, priceValues);

                        foreach(var catalogKey in catalogKeys)
                        {
	                        RemoveFromCache(catalogKey);
                        }	                    
                    }

					scope.Complete();
				}
			}
			finally
			{
				// Disposed after the scope has ended, so a connection opened for this call
				// outlives the commit or rollback.
				if (openConnection != null)
				{
					openConnection.Dispose();
				}
			}
            return priceDetailValues;
		}

		private void Validate(IEnumerable<IPriceDetailValue> priceValues)
		{
			if (priceValues.Any(p => p.ValidUntil.HasValue && p.ValidFrom > p.ValidUntil.Value))
			{
				throw new InvalidOperationException("There is one or more prices with invalid date settings. ValidFrom must not be after ValidUntil.");
			}
		}

		private IPriceDetailValue ReadPriceDetailValue(IDataReader reader)
		{
			return new PriceDetailValue
			{
				PriceValueId = (long)reader["PriceValueId"],
				CatalogKey = new CatalogKey((string)reader["CatalogEntryCode"]),
				MarketId = new MarketId((string)reader["MarketId"]),
				CustomerPricing = new CustomerPricing((CustomerPricing.PriceType)reader["PriceTypeId"], (string)reader["PriceCode"]),
				ValidFrom = DateTimeHandling.ConvertDatabaseValue(reader["ValidFrom"]).Value,
				ValidUntil = DateTimeHandling.ConvertDatabaseValue(reader["ValidUntil"]),
				MinQuantity = (decimal)reader["MinQuantity"],
				UnitPrice = new Money((decimal)reader["UnitPrice"], (Currency)(string)reader["CurrencyCode"]),
			};
		}
	}
}
