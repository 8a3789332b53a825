/*
 * Stores the promotion results applied to order forms and reads back redemption counts per
 * promotion, using stored procedures and a synchronized object cache. Save flattens promotion
 * records into three DataTables (promotions, entries and shipments, linked by a temporary negative
 * id) and sends them as table parameters. Save and Delete then remove one master cache key that
 * every cached redemption depends on. The GetRedemptions overloads check the cache first, either
 * per promotion or per customer, and query the database only for the guids that were not cached.
 * Load renames the list procedure's result tables and rebuilds promotion objects with their
 * entries and shipments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Core;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Marketing;
using Mediachase.Data.Provider;

namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// Registered with a transient scope, so each resolution builds a new instance; the only state
    /// kept between calls is in the injected cache.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class PromotionInformationRepository
    {
        /// <summary>
        /// Shipment address names longer than this are cut before saving; a 70-character name is
        /// stored as its first 64 characters.
        /// </summary>
        private const int OrderAddressNameMaxLength = 64;
        private const string PromotionInformationTable = "PromotionInformation";
        private const string PromotionInformationEntryTable = "PromotionInformationEntry";
        private const string PromotionInformationShipmentTable = "PromotionInformationShipment";
        private const string PromotionInformationIdColumn = "PromotionInformationId";
        private const string EntryCodeColumn = "EntryCode";
        private const string ShippingMethodIdColumn = "ShippingMethodId";
        private const string OrderAddressNameColumn = "OrderAddressName";
        private const string ShippingMethodNameColumn = "ShippingMethodName";
        private const string OrderFormIdColumn = "OrderFormId";
        private const string SavedAmountColumn = "SavedAmount";
        private const string NameColumn = "Name";
        private const string DescriptionColumn = "Description";
        private const string RewardTypeColumn = "RewardType";
        private const string DiscountTypeColumn = "DiscountType";
        private const string CouponCodeColumn = "CouponCode";
        private const string AdditionalInformationColumn = "AdditionalInformation";
        private const string VisitorGroupColumn = "VisitorGroup";
        private const string CustomerIdColumn = "CustomerId";
        private const string OrderLevelSavedAmountColumn = "OrderLevelSavedAmount";        
        private const string CustomerRedemptionsColumn = "CustomerRedemptions";
        private const string TotalRedemptionsColumn = "TotalRedemptions";
        private const string IsRedeemedColumn = "IsRedeemed";
        private const string IsReturnOrderFormColumn = "IsReturnOrderForm";
        /// <summary>
        /// A per-promotion cache key is this prefix followed by the promotion guid in its default
        /// string form.
        /// </summary>
        private const string CacheKeyPrefix = "EP:CALRETEC:Redemption:";
        /// <summary>
        /// A per-customer cache key is this prefix plus the customer guid; its value is the
        /// customer's whole list of redemptions.
        /// </summary>
        private const string CustomerCacheKeyPrefix = "EP:CALRETEC:CID:Redemption:";

        private readonly ISynchronizedObjectInstanceCache _cache;
        private readonly IContentLoader _contentLoader;
        /// <summary>
        /// Shared by every cache insert in this class, so all entries expire the same way and all
        /// depend on the master key.
        /// </summary>
        private readonly CacheEvictionPolicy _cachePolicy;
        internal const string PromotionGuidColumn = "PromotionGuid";

        /// <summary>
        /// Removing this key evicts every entry that was inserted with the eviction policy, whether
        /// it is a per-promotion or a per-customer entry.
        /// </summary>
        internal const string CacheMasterKey = "EP:CALRETEC:PI:*";

        public PromotionInformationRepository(ISynchronizedObjectInstanceCache cache, IContentLoader contentLoader, MarketingOptions marketingOptions)
        {
            _cache = cache;
            _contentLoader = contentLoader;
            // Sliding expiration taken from the marketing options, with CacheMasterKey as a master
            // key so that InvalidateCache can drop all redemption entries at once.
            _cachePolicy = new CacheEvictionPolicy(marketingOptions.PromotionInformationCacheExpiration, CacheTimeoutType.Sliding, null, new[] { CacheMasterKey });
        }

        /// <summary>
        /// Writes all given records in one stored procedure call, then clears the redemption cache
        /// so counts cached before the save are not returned afterwards.
        /// </summary>
        public virtual void Save(IEnumerable<PromotionInformation> promotionInformations)
        {
            DataSet data = CreatePromotionInformationDataSet(promotionInformations);
            var command = GetDataCommand("PromotionInformationSave");
            // Each table parameter is named the same as the DataTable it carries.
            command.Parameters.Add(new DataParameter(PromotionInformationTable, data.Tables[PromotionInformationTable]));
            command.Parameters.Add(new DataParameter(PromotionInformationEntryTable, data.Tables[PromotionInformationEntryTable]));
            command.Parameters.Add(new DataParameter(PromotionInformationShipmentTable, data.Tables[PromotionInformationShipmentTable]));

            DataService.Run(command);

            InvalidateCache();
        }

        /// <summary>
        /// Builds one list from cache hits and, for cache misses, from a single database query with
        /// no customer filter and no excluded order form. Cached results come first, then results
        /// from the database. A guid for which the database returns no row is missing from the
        /// result and is not cached, so it is queried again on the next call.
        /// </summary>
        public virtual IEnumerable<PromotionRedemption> GetRedemptions(IEnumerable<Guid> promotions)
        {
            var promotionsNotInCache = new List<Guid>();
            var redemptions = new List<PromotionRedemption>();

            foreach (var promotion in promotions)
            {
                var redemption = GetFromCache(promotion);
                if (redemption != null)
                {
                    redemptions.Add(redemption);
                }
                else
                {
                    promotionsNotInCache.Add(promotion);
                }
            }

            if (promotionsNotInCache.Any())
            {
                // Each row read here is cached under its own promotion key, which later calls
                // check through GetFromCache.
                var redemptionsFromDatabase = GetRedemptionsFromDatabase(promotionsNotInCache, null, null);
                foreach (var redemption in redemptionsFromDatabase)
                {
                    InsertCache(redemption.PromotionGuid, redemption);
                }

                return redemptions.Concat(redemptionsFromDatabase);
            }

            return redemptions;
        }

        /// <summary>
        /// The customer's redemptions are cached as one list under the customer key, whichever
        /// promotions were asked for. Only guids not already in that list go to the database, and
        /// the combined list is cached again. The result can therefore hold promotions that were
        /// not requested in this call. The cache key holds only the customer id; orderFormId
        /// reaches only the database query.
        /// </summary>
        public virtual IEnumerable<PromotionRedemption> GetRedemptions(IEnumerable<Guid> promotions, Guid customerId, int? orderFormId)
        {
            var promotionsNotInCache = new List<Guid>();
            var cachedRedemptions = GetCustomerRedemptionFromCache(customerId) ?? new List<PromotionRedemption>();
            if(cachedRedemptions == null || !cachedRedemptions.Any())
            {
                promotionsNotInCache.AddRange(promotions);
            }
            else
            {
                // Except is a set operation, so duplicate guids in the request are also removed.
                // For example, a request of A, B, B with A cached leaves only B.
                promotionsNotInCache = promotions
                                      .Except(cachedRedemptions.Select(x => x.PromotionGuid))
                                      .ToList();
            }           
            
            if (promotionsNotInCache.Any())
            {              
                var redemptionsFromDatabase = GetRedemptionsFromDatabase(promotionsNotInCache, customerId, orderFormId);
                var allCustomerRedemptions = cachedRedemptions.Concat(redemptionsFromDatabase).ToList();
                // Replaces the customer entry with the old list plus the new rows, so a later call
                // with the same guids can be served from the cache alone.
                InsertCustomerCache(customerId, allCustomerRedemptions);
                return allCustomerRedemptions;
            }
            return cachedRedemptions;
        }

        /// <summary>
        /// Treats the direct children of the campaign as its promotions and uses their content
        /// guids as the promotion guids. Results come through the cached per-promotion path.
        /// </summary>
        public virtual IEnumerable<PromotionRedemption> GetRedemptionsPerCampaign(ContentReference campaignLink)
        {
            var folder = _contentLoader.GetChildren<IContent>(campaignLink);
            return GetRedemptions(folder.Select(p => p.ContentGuid));
        }

        /// <summary>
        /// Removes the stored records for the order form and then clears all cached redemption
        /// counts.
        /// </summary>
        public virtual void Delete(int orderFormId)
        {
            DataService.Run(GetDataCommand("PromotionInformationDelete", orderFormId));
            InvalidateCache();
        }

        /// <summary>
        /// An order form that is null or has id 0 gives an empty result and no database call.
        /// </summary>
        public IEnumerable<PromotionInformation> Load(IOrderForm orderForm)
        {
            if (orderForm == null || orderForm.OrderFormId == 0)
            {
                return Enumerable.Empty<PromotionInformation>();
            }

            // The list procedure returns several result tables; each one is renamed below so the
            // internal Load can find it by name.
            var dataSet = DataService.LoadDataSet(GetDataCommand("PromotionInformationList", orderForm.OrderFormId)).DataSet;

            foreach (DataTable dt in dataSet.Tables)
            {
                // Empty tables keep their default names, so the internal Load treats them as
                // missing.
                if (dt.Rows.Count > 0)
                {
                    dt.TableName = dt.Rows[0]["TableName"].ToString();
                }
            }

            return Load(orderForm.OrderFormId, dataSet.Tables);
        }

        /// <summary>
        /// Builds one PromotionInformation for each promotion row of the order form, and attaches
        /// the entry and shipment rows that share its PromotionInformationId. If the promotion
        /// table is absent, the result is an empty list.
        /// </summary>
        internal IEnumerable<PromotionInformation> Load(int orderFormId, DataTableCollection tables)
        {
            var result = new List<PromotionInformation>();

            if (tables[PromotionInformationTable] == null)
            {
                return result;
            }

            // The id is written as a quoted literal in the filter expression, so order form 42
            // gives the filter OrderFormId = '42'.
            foreach (DataRow row in tables[PromotionInformationTable].Select($"{OrderFormIdColumn} = '{orderFormId}'"))
            {
                var id = (int)row[PromotionInformationIdColumn];

                RewardType rewardType;
                // A null column reads as an empty string, which TryParse rejects, so unknown or
                // missing values become None.
                if (!Enum.TryParse(row[RewardTypeColumn].ToString(), out rewardType))
                {
                    rewardType = RewardType.None;
                }

                DiscountType discountType;
                if (!Enum.TryParse(row[DiscountTypeColumn].ToString(), out discountType))
                {
                    discountType = DiscountType.None;
                }

                // The PromotionGuid and CustomerId columns must hold valid guids, and IsRedeemed
                // must hold a bool; otherwise Parse or the cast throws.
                var promotionInformation = new PromotionInformation
                {
                    PromotionGuid = Guid.Parse(row[PromotionGuidColumn].ToString()),
                    Name = row[NameColumn].ToString(),
                    Description = row[DescriptionColumn].ToString(),
                    RewardType = rewardType,
                    DiscountType = discountType,
                    CouponCode = row[CouponCodeColumn].ToString(),
                    AdditionalInformation = row[AdditionalInformationColumn].ToString(),
                    CustomerId = Guid.Parse(row[CustomerIdColumn].ToString()),
                    IsRedeemed = (bool)row[IsRedeemedColumn],
                    OrderForm = new PromotionInformationOrderForm()
                };

                // OrderForm is always created; its SavedAmount keeps its default when the column
                // is null.
                if (row[OrderLevelSavedAmountColumn] != DBNull.Value)
                {
                    promotionInformation.OrderForm.SavedAmount = (decimal)row[OrderLevelSavedAmountColumn];
                }

                if (row[VisitorGroupColumn] != null && row[VisitorGroupColumn] != DBNull.Value)
                {
                    promotionInformation.VisitorGroup = new Guid(row[VisitorGroupColumn].ToString());
                }
                // When a child table is missing, Entries or Shipments is left unset instead of
                // being set to an empty list.
                if (tables[PromotionInformationEntryTable] != null)
                {
                    promotionInformation.Entries = CreatePromotionInformationEntries(tables[PromotionInformationEntryTable], id).ToList();
                }

                if (tables[PromotionInformationShipmentTable] != null)
                {
                    promotionInformation.Shipments = CreatePromotionInformationShipments(tables[PromotionInformationShipmentTable], id).ToList();
                }

                result.Add(promotionInformation);
            }
            return result;
        }

        /// <summary>
        /// Returns one redemption per row of the redemption procedure and makes no call for an
        /// empty guid list. The customer filter is sent only for a non-empty customer id, and an
        /// order form id is sent as ExcludeOrderFormId. Null counts are read as 0.
        /// </summary>
        protected virtual IEnumerable<PromotionRedemption> GetRedemptionsFromDatabase(IEnumerable<Guid> promotions, Guid? customerId, int? orderFormId)
        {            
            var redemptions = new List<PromotionRedemption>();
            if (!promotions.Any())
            {
                return redemptions;
            }
            var command = CatalogDataHelper.CreateDataCommand();
            command.CommandText = "PromotionInformationGetRedemptions";
            command.Parameters.Add(new DataParameter("PromotionGuids", CreatePromotionGuidTable(promotions)));
            if(customerId != null && customerId != Guid.Empty)
            {
                command.Parameters.Add(new DataParameter(CustomerIdColumn, customerId, DataParameterType.UniqueIdentifier));
            }
            if(orderFormId != null)
            {
                command.Parameters.Add(new DataParameter("ExcludeOrderFormId", orderFormId, DataParameterType.Int));
            }
            using (var reader = DataService.LoadReader(command).DataReader)
            {
                // Column ordinals are looked up once, before the loop, and then reused for every
                // row.
                int customerRedemptionsIdx = reader.GetOrdinal(CustomerRedemptionsColumn);
                int totalRedemptionsIdx = reader.GetOrdinal(TotalRedemptionsColumn);
                int guidIdx = reader.GetOrdinal(PromotionGuidColumn);
                while (reader.Read())
                {
                    PromotionRedemption redemption = new PromotionRedemption(reader.GetGuid(guidIdx),
                        Convert.ToInt32(reader[totalRedemptionsIdx] is DBNull ? 0 : reader[totalRedemptionsIdx]),
                        Convert.ToInt32(reader[customerRedemptionsIdx] is DBNull ? 0 : reader[customerRedemptionsIdx]));
                    redemptions.Add(redemption);
                }
            }
            return redemptions;
        }

        private string GetCacheKey(Guid promotionGuid)
        {
            return CacheKeyPrefix + promotionGuid.ToString();
        }

        private string GetCustomerCacheKey(Guid customerId)
        {
            return CustomerCacheKeyPrefix + customerId.ToString();
        }

        /// <summary>
        /// A missing entry, or an entry of another type, gives null, which callers treat as a cache
        /// miss.
        /// </summary>
        private PromotionRedemption GetFromCache(Guid promotionGuid)
        {
            return _cache.Get(GetCacheKey(promotionGuid)) as PromotionRedemption;
        }

        private List<PromotionRedemption> GetCustomerRedemptionFromCache(Guid customerId)
        {
            return  _cache.Get(GetCustomerCacheKey(customerId)) as List<PromotionRedemption>;
        }

        private void InsertCache(Guid promotionGuid, PromotionRedemption redemption)
        {
            _cache.Insert(GetCacheKey(promotionGuid), redemption, _cachePolicy);
        }

        private void InsertCustomerCache(Guid customerId, List<PromotionRedemption> redemptions)
        {
            _cache.Insert(GetCustomerCacheKey(customerId), redemptions, _cachePolicy);
        }

        private void InvalidateCache()
        {
            // Every entry depends on this master key through _cachePolicy, so removing it evicts
            // both per-promotion and per-customer redemption entries.
            _cache.Remove(CacheMasterKey);
        }

        /// <summary>
        /// Adds the OrderFormId parameter only when an id is given; in that case it replaces the
        /// command's parameter collection with a new one.
        /// </summary>
        private DataCommand GetDataCommand(string storedProcedureName, int? orderFormId = null)
        {
            DataCommand command = CatalogDataHelper.CreateDataCommand();
            command.CommandText = storedProcedureName;
            if (orderFormId.HasValue)
            {
                command.Parameters = new DataParameters
                {
                    new DataParameter(OrderFormIdColumn, orderFormId.Value, DataParameterType.Int)
                };
            }
            return command;
        }

        /// <summary>
        /// Builds the three tables sent to the save procedure. Child rows point to their parent
        /// through the parent's generated id.
        /// </summary>
        private DataSet CreatePromotionInformationDataSet(IEnumerable<PromotionInformation> promotionInformations)
        {
            var result = new DataSet();
            
            var promotionInformationTable = new DataTable(PromotionInformationTable);
            // Seed -1 and step -1 give each new promotion row a temporary id of -1, -2, -3 and so
            // on. For example, the entries of the second promotion get -2.
            promotionInformationTable.Columns.Add(new DataColumn(PromotionInformationIdColumn, typeof(int))
            {
                AutoIncrement = true,
                AutoIncrementStep = -1,
                AutoIncrementSeed = -1
            });
            promotionInformationTable.Columns.Add(OrderFormIdColumn, typeof(int));
            promotionInformationTable.Columns.Add(PromotionGuidColumn, typeof(Guid));
            promotionInformationTable.Columns.Add(RewardTypeColumn, typeof(string));
            promotionInformationTable.Columns.Add(NameColumn, typeof(string));
            promotionInformationTable.Columns.Add(DescriptionColumn, typeof(string));
            promotionInformationTable.Columns.Add(DiscountTypeColumn, typeof(string));
            promotionInformationTable.Columns.Add(CouponCodeColumn, typeof(string));
            promotionInformationTable.Columns.Add(AdditionalInformationColumn, typeof(string));
            promotionInformationTable.Columns.Add(VisitorGroupColumn, typeof(Guid));
            promotionInformationTable.Columns.Add(CustomerIdColumn, typeof(Guid));
            promotionInformationTable.Columns.Add(OrderLevelSavedAmountColumn, typeof(decimal));
            promotionInformationTable.Columns.Add(IsRedeemedColumn, typeof(bool));
            promotionInformationTable.Columns.Add(IsReturnOrderFormColumn, typeof(bool));

            result.Tables.Add(promotionInformationTable);

            var promotionInformationEntryTable = new DataTable(PromotionInformationEntryTable);
            promotionInformationEntryTable.Columns.Add(PromotionInformationIdColumn, typeof(int));
            promotionInformationEntryTable.Columns.Add(EntryCodeColumn, typeof(string));
            promotionInformationEntryTable.Columns.Add(SavedAmountColumn, typeof(decimal));

            result.Tables.Add(promotionInformationEntryTable);

            var promotionInformationShipmentTable = new DataTable(PromotionInformationShipmentTable);
            promotionInformationShipmentTable.Columns.Add(PromotionInformationIdColumn, typeof(int));
            promotionInformationShipmentTable.Columns.Add(ShippingMethodIdColumn, typeof(Guid));
            promotionInformationShipmentTable.Columns.Add(OrderAddressNameColumn, typeof(string));
            promotionInformationShipmentTable.Columns.Add(ShippingMethodNameColumn, typeof(string));
            promotionInformationShipmentTable.Columns.Add(SavedAmountColumn, typeof(decimal));

            result.Tables.Add(promotionInformationShipmentTable);

            foreach (PromotionInformation promo in promotionInformations)
            {
                DataRow promotionInformationRow = promotionInformationTable.NewRow();
                // With no visitor group the column stays DBNull, which Load reads back as no
                // visitor group.
                if (promo.VisitorGroup.HasValue)
                {
                    promotionInformationRow[VisitorGroupColumn] = promo.VisitorGroup.Value;
                }
                promotionInformationRow[OrderFormIdColumn] = promo.OrderFormId;
                promotionInformationRow[RewardTypeColumn] = promo.RewardType;
                promotionInformationRow[NameColumn] = promo.Name;
                promotionInformationRow[DescriptionColumn] = promo.Description;
                promotionInformationRow[DiscountTypeColumn] = promo.DiscountType;
                promotionInformationRow[PromotionGuidColumn] = promo.PromotionGuid;
                promotionInformationRow[CouponCodeColumn] = promo.CouponCode;
                promotionInformationRow[AdditionalInformationColumn] = promo.AdditionalInformation;
                promotionInformationRow[CustomerIdColumn] = promo.CustomerId;
                promotionInformationRow[IsRedeemedColumn] = promo.IsRedeemed;
                promotionInformationRow[IsReturnOrderFormColumn] = promo.IsReturnOrderForm;

                // Without an order form the order-level amount stays DBNull, and Load then leaves
                // SavedAmount at its default.
                if (promo.OrderForm != null)
                {
                    promotionInformationRow[OrderLevelSavedAmountColumn] = promo.OrderForm.SavedAmount;
                }

                if (promo.Entries != null)
                {
                    foreach (PromotionInformationEntry entry in promo.Entries)
                    {
                        DataRow promotionInformationEntry = promotionInformationEntryTable.NewRow();
                        // The parent id is read before the parent row is added at the end of the
                        // loop; this works because NewRow has already assigned the auto-increment
                        // value.
                        promotionInformationEntry[PromotionInformationIdColumn] = promotionInformationRow[PromotionInformationIdColumn];
                        promotionInformationEntry[EntryCodeColumn] = entry.EntryCode;
                        promotionInformationEntry[SavedAmountColumn] = entry.SavedAmount;
                        promotionInformationEntryTable.Rows.Add(promotionInformationEntry);
                    }
                }

                if (promo.Shipments != null)
                {
                   
                    foreach (PromotionInformationShipment shipment in promo.Shipments)
                    {
                        DataRow promotionInformationShipment = promotionInformationShipmentTable.NewRow();
                        promotionInformationShipment[PromotionInformationIdColumn] = promotionInformationRow[PromotionInformationIdColumn];
                        promotionInformationShipment[ShippingMethodIdColumn] = shipment.ShippingMethodId;                        
                        // Null and empty names are stored as given; only names over 64 characters
                        // are cut.
                        promotionInformationShipment[OrderAddressNameColumn] = string.IsNullOrEmpty(shipment.OrderAddressName) || shipment.OrderAddressName.Length <= OrderAddressNameMaxLength ? 
                                                                               shipment.OrderAddressName : shipment.OrderAddressName.Substring(0, OrderAddressNameMaxLength);
                        promotionInformationShipment[ShippingMethodNameColumn] = shipment.ShippingMethodName;
                        promotionInformationShipment[SavedAmountColumn] = shipment.SavedAmount;
                        promotionInformationShipmentTable.Rows.Add(promotionInformationShipment);
                    }
                }
                // No DataRelation links the tables, so adding the parent after its children does
                // not affect the child rows.
                promotionInformationTable.Rows.Add(promotionInformationRow);
            }
            return result;
        }

        /// <summary>
        /// A single-column table of guids in input order, duplicates included, that is sent as the
        /// PromotionGuids table parameter.
        /// </summary>
        private DataTable CreatePromotionGuidTable(IEnumerable<Guid> promotionIdCollection)
        {
            var table = new DataTable();
            table.Columns.Add(PromotionGuidColumn, typeof(Guid));
            foreach (var promotionId in promotionIdCollection)
            {
                var row = table.NewRow();
                row[0] = promotionId;
                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Selects the entry rows of one promotion and maps them lazily; the caller materializes
        /// them with ToList. SavedAmount goes through ToString and decimal.Parse, which throws if
        /// the column is null.
        /// </summary>
        private static IEnumerable<PromotionInformationEntry> CreatePromotionInformationEntries(DataTable promotionInformationEntryTable, int promotionInformationId)
        {
            return promotionInformationEntryTable.Select(string.Format("{0}='{1}'", PromotionInformationIdColumn, promotionInformationId))
                .Select(row => new PromotionInformationEntry
                {
                    EntryCode = row[EntryCodeColumn].ToString(),
                    SavedAmount = decimal.Parse(row[SavedAmountColumn].ToString())
                });
        }

        /// <summary>
        /// Same filter as for entries; a null ShippingMethodId or SavedAmount makes Guid.Parse or
        /// decimal.Parse throw.
        /// </summary>
        private static IEnumerable<PromotionInformationShipment> CreatePromotionInformationShipments(DataTable promotionInformationShipmentTable, int promotionInformationId)
        {
            return promotionInformationShipmentTable.Select(string.Format("{0}='{1}'", PromotionInformationIdColumn, promotionInformationId))
                .Select(promotionInformationShipment => new PromotionInformationShipment
            {
                ShippingMethodId = Guid.Parse(promotionInformationShipment[ShippingMethodIdColumn].ToString()),
                OrderAddressName = promotionInformationShipment[OrderAddressNameColumn].ToString(),
                ShippingMethodName = promotionInformationShipment[ShippingMethodNameColumn].ToString(),
                SavedAmount = decimal.Parse(promotionInformationShipment[SavedAmountColumn].ToString())
            });
        }
    }
}
