using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Data;
using Mediachase.Commerce.Orders;
using EPiServer.Commerce.Order;
using Mediachase.Data.Provider;
using DataParameter = Mediachase.Data.Provider.DataParameter;
using EPiServerCacheEvictionPolicy = EPiServer.Framework.Cache.CacheEvictionPolicy;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Defines methods for saving and retrieving promotions.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class PromotionInformationRepository
    {
        /// <summary>
        /// The name of the promotion information table in the queries.
        /// </summary>
        private const string PromotionInformationTable = "PromotionInformation";

        /// <summary>
        /// The name of the promotion information entry table in the queries.
        /// </summary>
        private const string PromotionInformationEntryTable = "PromotionInformationEntry";

        /// <summary>
        /// The name of the promotion information shipment table in the queries.
        /// </summary>
        private const string PromotionInformationShipmentTable = "PromotionInformationShipment";

        /// <summary>
        /// The promotion information id column name.
        /// </summary>
        private const string PromotionInformationIdColumn = "PromotionInformationId";

        /// <summary>
        /// The promotion GUID column name.
        /// </summary>
        private const string PromotionGuidColumn = "PromotionGuid";

        /// <summary>
        /// The entry code column name.
        /// </summary>
        private const string EntryCodeColumn = "EntryCode";

        /// <summary>
        /// The shipping  method id column name.
        /// </summary>
        private const string ShippingMethodIdColumn = "ShippingMethodId";

        /// <summary>
        /// The order address name column name.
        /// </summary>
        private const string OrderAddressNameColumn = "OrderAddressName";

        /// <summary>
        /// The shipping method name column name.
        /// </summary>
        private const string ShippingMethodNameColumn = "ShippingMethodName";

        /// <summary>
        /// The order form id column.
        /// </summary>
        private const string OrderFormIdColumn = "OrderFormId";

        /// <summary>
        /// The saved amount column name.
        /// </summary>
        private const string SavedAmountColumn = "SavedAmount";

        /// <summary>
        /// The description column name.
        /// </summary>
        private const string DescriptionColumn = "Description";

        /// <summary>
        /// The reward type column name.
        /// </summary>
        private const string RewardTypeColumn = "RewardType";

        /// <summary>
        /// The discount type column name.
        /// </summary>
        private const string DiscountTypeColumn = "DiscountType";

        /// <summary>
        /// The coupon code column name.
        /// </summary>
        private const string CouponCodeColumn = "CouponCode";

        /// <summary>
        /// The additional information column name.
        /// </summary>
        private const string AdditionalInformationColumn = "AdditionalInformation";

        /// <summary>
        /// The visitor group column name.
        /// </summary>
        private const string VisitorGroupColumn = "VisitorGroup";

        /// <summary>
        /// The customer id column name.
        /// </summary>
        private const string CustomerIdColumn = "CustomerId";

        /// <summary>
        /// The order level saved amount column name.
        /// </summary>
        private const string OrderLevelSavedAmountColumn = "OrderLevelSavedAmount";

        /// <summary>
        /// The customer redemptions column name.
        /// </summary>
        private const string CustomerRedemptionsColumn = "CustomerRedemptions";

        /// <summary>
        /// The total redemptions column name.
        /// </summary>
        private const string TotalRedemptionsColumn = "TotalRedemptions";

        /// <summary>
        /// The is redeemed column name.
        /// </summary>
        private const string IsRedeemedColumn = "IsRedeemed";

        private readonly ISynchronizedObjectInstanceCache _cache;
        private readonly IContentLoader _contentLoader;

        /// <summary>
        /// Prefix for cached rewards.
        /// </summary>
        private const string CacheKeyPrefix = "EP:CALRETEC:Redemption:";

        /// <summary>
        /// Master for all cached rewards.
        /// </summary>
        private const string RedemptionCacheMasterKey = CacheKeyPrefix + "*";

        /// <summary>
        /// Initializes a new instance of the <see cref="PromotionInformationRepository"/> class.
        /// </summary>
        public PromotionInformationRepository(ISynchronizedObjectInstanceCache cache, IContentLoader contentLoader)
        {
            _cache = cache;
            _contentLoader = contentLoader;
        }

        /// <summary>
        /// Saves the specified promotion informations.
        /// </summary>
        /// <param name="promotionInformations">The promotion informations.</param>
        public virtual void Save(IEnumerable<PromotionInformation> promotionInformations)
        {
            // All three tables are built in one data set so entry and shipment rows can point at
            // their header through the shared temporary id.
            DataSet promotionInformationDataSet = this.CreatePromotionInformationDataSet(promotionInformations);

            DataCommand command = this.GetDataCommand("PromotionInformationSave");
            command.Parameters.Add(new DataParameter(PromotionInformationTable, promotionInformationDataSet.Tables[PromotionInformationTable]));
            command.Parameters.Add(new DataParameter(PromotionInformationEntryTable, promotionInformationDataSet.Tables[PromotionInformationEntryTable]));
            command.Parameters.Add(new DataParameter(PromotionInformationShipmentTable, promotionInformationDataSet.Tables[PromotionInformationShipmentTable]));
            // The three tables are passed together to the one stored procedure.
            DataService.Run(command);

            // Saving changes redemption counts, so every cached count is dropped through the
            // master key that each cached entry depends on.
            _cache.Remove(RedemptionCacheMasterKey);
        }

        /// <summary>
        /// Gets the redemptions for specified promotions.
        /// </summary>
        /// <param name="promotions">The promotions.</param>
        /// <returns></returns>
        public virtual IEnumerable<PromotionRedemption> GetRedemptions(IEnumerable<Guid> promotions)
        {
            // Only promotions missing from the cache go to the database, in one batched call.
            var promotionsNotInCache = new List<Guid>();
            var cachedPromotions = new List<PromotionRedemption>();

            foreach (var promotion in promotions)
            {
                var cached = GetFromCache(promotion);
                if (cached != null)
                {
                    cachedPromotions.Add(cached);
                }
                else
                {
                    promotionsNotInCache.Add(promotion);
                }
            }

            if (promotionsNotInCache.Any())
            {
                // A promotion with no rows in the database comes back with no item, so it is
                // neither cached nor returned and is looked up again next time.
                var items = GetRedemptionsFromDatabase(promotionsNotInCache, null, null);
                foreach (var item in items)
                {
                    InsertCache(item.PromotionGuid, item);
                }

                // Results are cached copies first, then database rows; the input order is not
                // kept.
                return cachedPromotions.Concat(items);
            }

            return cachedPromotions;
        }

        /// <summary>
        /// Gets the redemptions for a customer.
        /// </summary>
        /// <param name="promotions">The promotions.</param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="orderFormId">The id of the order form to exclude.</param>
        /// <returns></returns>
        public virtual IEnumerable<PromotionRedemption> GetRedemptions(IEnumerable<Guid> promotions, Guid customerId, int? orderFormId)
        {
            // Per-customer counts bypass the cache, since the cache key holds only the promotion
            // GUID and would mix customers.
            return GetRedemptionsFromDatabase(promotions, customerId, orderFormId);
        }

        /// <summary>
        /// Gets the redemptions per campaign.
        /// </summary>
        /// <param name="campaignLink">The campaign link.</param>
        /// <returns></returns>
        public virtual IEnumerable<PromotionRedemption> GetRedemptionsPerCampaign(ContentReference campaignLink)
        {
            // Only direct children of the campaign are counted; their content GUIDs are used as
            // promotion GUIDs.
            var campaigns = _contentLoader.GetChildren<IContent>(campaignLink);

            return GetRedemptions(campaigns.Select(p => p.ContentGuid));
        }

        /// <summary>
        /// Deletes promotion information for the specified order form id.
        /// </summary>
        /// <param name="orderFormId">The order form id.</param>
        public virtual void Delete(int orderFormId)
        {
            DataService.Run(this.GetDataCommand("PromotionInformationDelete", orderFormId));

            // Deleting rows changes redemption counts, so all cached counts are dropped.
            _cache.Remove(RedemptionCacheMasterKey);
        }

        /// <summary>
        /// Loads the promotion information from the database.
        /// </summary>
        /// <param name="orderForm">The order form.</param>
        /// <returns></returns>
        public IEnumerable<PromotionInformation> Load(IOrderForm orderForm)
        {
            var returnList = new List<PromotionInformation>();

            // An order form that is null or has id 0 gives an empty list without a database call.
            if (orderForm == null || orderForm.OrderFormId == 0)
            {
                return returnList;
            }

            var ds = DataService.LoadDataSet(this.GetDataCommand("PromotionInformationList", orderForm.OrderFormId))
                .DataSet;

            // The procedure must return headers, entries and shipments as tables 0, 1 and 2 in
            // that order.
            foreach (var promotionHeaderRow in ds.Tables[0].Rows.Cast<DataRow>())
            {
                RewardType rewardType;
                DiscountType discountType;

                var promotionInformationId = (int)promotionHeaderRow[PromotionInformationIdColumn];

                // An unknown or empty reward type text falls back to None instead of throwing.
                if (!Enum.TryParse(promotionHeaderRow[RewardTypeColumn].ToString(), out rewardType))
                {
                    rewardType = RewardType.None;
                }

                if (!Enum.TryParse(promotionHeaderRow[DiscountTypeColumn].ToString(), out discountType))
                {
                    discountType = DiscountType.None;
                }

                var promotionInformation = new PromotionInformation
                {
                    PromotionGuid = Guid.Parse(promotionHeaderRow[PromotionGuidColumn].ToString()),
                    Description = promotionHeaderRow[DescriptionColumn].ToString(),
                    RewardType = rewardType,
                    DiscountType = discountType,
                    CouponCode = promotionHeaderRow[CouponCodeColumn].ToString(),
                    AdditionalInformation = promotionHeaderRow[AdditionalInformationColumn].ToString(),
                    CustomerId = Guid.Parse(promotionHeaderRow[CustomerIdColumn].ToString()),
                    IsRedeemed = (bool)promotionHeaderRow[IsRedeemedColumn],
                    OrderForm = new PromotionInformationOrderForm()
                };

                // A null order-level amount leaves SavedAmount at zero.
                if (promotionHeaderRow[OrderLevelSavedAmountColumn] != DBNull.Value)
                {
                    promotionInformation.OrderForm.SavedAmount = (decimal)promotionHeaderRow[OrderLevelSavedAmountColumn];
                }

                if (promotionHeaderRow[VisitorGroupColumn] != null && promotionHeaderRow[VisitorGroupColumn] != DBNull.Value)
                {
                    promotionInformation.VisitorGroup = new Guid(promotionHeaderRow[VisitorGroupColumn].ToString());
                }

                promotionInformation.Entries = CreatePromotionInformationEntries(ds.Tables[1], promotionInformationId).ToList();
                promotionInformation.Shipments = CreatePromotionInformationShipments(ds.Tables[2], promotionInformationId).ToList();

                returnList.Add(promotionInformation);
            }

            return returnList;
        }

        /// <summary>
        /// Gets the redemptions from database.
        /// </summary>
        /// <param name="promotions">The promotions.</param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="orderFormId">The id of the order form to exclude.</param>
        /// <returns>List of promotion redemptions</returns>
        protected virtual IEnumerable<PromotionRedemption> GetRedemptionsFromDatabase(IEnumerable<Guid> promotions, Guid? customerId, int? orderFormId)
        {
            var returnList = new List<PromotionRedemption>();

            // An empty promotion list returns an empty result without a database call.
            if (!promotions.Any())
            {
                return returnList;
            }

            var dataCommand = CatalogDataHelper.CreateDataCommand();
            dataCommand.CommandText = "PromotionInformationGetRedemptions";
            dataCommand.Parameters.Add(new DataParameter("PromotionGuids", CreatePromotionGuidTable(promotions)));

            // A null or empty customer id leaves the parameter out, giving counts over all
            // customers.
            var customerIdValue = customerId.GetValueOrDefault();
            if (customerIdValue != Guid.Empty)
            {
                dataCommand.Parameters.Add(new DataParameter(CustomerIdColumn, customerId, DataParameterType.UniqueIdentifier));
            }

            // The order form given here is left out of the counts, so the current order is not
            // counted against itself.
            if (orderFormId != null)
            {
                dataCommand.Parameters.Add(new DataParameter("ExcludeOrderFormId", orderFormId, DataParameterType.Int));
            }

            using (IDataReader reader = DataService.LoadReader(dataCommand).DataReader)
            {
                int customerRedemptionsOrd = reader.GetOrdinal(CustomerRedemptionsColumn);
                int totalRedemptionsOrd = reader.GetOrdinal(TotalRedemptionsColumn);
                int promotionGuidOrd = reader.GetOrdinal(PromotionGuidColumn);

                while (reader.Read())
                {
                    // A null count column is read as 0.
                    var redemption = new PromotionRedemption(reader.GetGuid(promotionGuidOrd),
                        Convert.ToInt32(reader[totalRedemptionsOrd] is DBNull ? 0 : reader[totalRedemptionsOrd]),
                        Convert.ToInt32(reader[customerRedemptionsOrd] is DBNull ? 0 : reader[customerRedemptionsOrd]));

                    returnList.Add(redemption);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Gets the name of the cache key.
        /// </summary>
        /// <param name="promotionGuid">The promotion GUID.</param>
        /// <returns></returns>
        private string GetCacheKey(Guid promotionGuid)
        {
            // Example: prefix plus the GUID in its default hyphenated format.
            return CacheKeyPrefix + promotionGuid;
        }

        /// <summary>
        /// Gets redemption value for the specified promotion GUID from cache (CMS cache).
        /// </summary>
        /// <param name="promotionGuid">The promotion GUID.</param>
        /// <returns></returns>
        private PromotionRedemption GetFromCache(Guid promotionGuid)
        {
            return _cache.Get(GetCacheKey(promotionGuid)) as PromotionRedemption;
        }

        /// <summary>
        /// Inserts redemption information for the specified promotion GUID into cache (CMS cache).
        /// </summary>
        /// <param name="promotionGuid">The promotion GUID.</param>
        /// <param name="redemption">The redemption.</param>
        private void InsertCache(Guid promotionGuid, PromotionRedemption redemption)
        {
            // Entries live 10 minutes after their last read and go at once when the master key is
            // removed on save or delete.
            var evictionPolicy = new EPiServerCacheEvictionPolicy(TimeSpan.FromMinutes(10), CacheTimeoutType.Sliding, null, new [] { RedemptionCacheMasterKey });
            _cache.Insert(GetCacheKey(promotionGuid), redemption, evictionPolicy);
        }

        /// <summary>
        /// Gets a preconstructed data command.
        /// </summary>
        /// <param name="storedProcedureName">Name of the stored procedure.</param>
        /// <param name="orderFormId">The order form id.</param>
        /// <returns></returns>
        private DataCommand GetDataCommand(string storedProcedureName, int? orderFormId = null)
        {
            var command = CatalogDataHelper.CreateDataCommand();
            command.CommandText = storedProcedureName;

            if (orderFormId != null)
            {
                var parameters = new DataParameters();
                parameters.Add(new DataParameter(OrderFormIdColumn, orderFormId, DataParameterType.Int));
                // Replaces the parameter collection only when an order form id is given; otherwise
                // the command has no parameters.
                command.Parameters = parameters;
            }

            return command;
        }

        /// <summary>
        /// Creates the promotion information data set.
        /// </summary>
        /// <param name="promotionInformations">The promotion informations.</param>
        /// <returns></returns>
        private DataSet CreatePromotionInformationDataSet(IEnumerable<PromotionInformation> promotionInformations)
        {
            var returnValue = new DataSet();

            // PromotionInformation
            var promotionTable = new DataTable(PromotionInformationTable);
            // Header ids count down from -1 so that they cannot collide with real ids and each
            // child row can refer to its header before the database assigns ids.
            promotionTable.Columns.Add(new DataColumn(PromotionInformationIdColumn, typeof(int))
            {
                AutoIncrement = true,
                AutoIncrementStep = -1,
                AutoIncrementSeed = -1
            });
            promotionTable.Columns.Add(OrderFormIdColumn, typeof(int));
            promotionTable.Columns.Add(PromotionGuidColumn, typeof(Guid));
            promotionTable.Columns.Add(RewardTypeColumn, typeof(string));
            promotionTable.Columns.Add(DescriptionColumn, typeof(string));
            promotionTable.Columns.Add(DiscountTypeColumn, typeof(string));
            promotionTable.Columns.Add(CouponCodeColumn, typeof(string));
            promotionTable.Columns.Add(AdditionalInformationColumn, typeof(string));
            promotionTable.Columns.Add(VisitorGroupColumn, typeof(Guid));
            promotionTable.Columns.Add(CustomerIdColumn, typeof(Guid));
            promotionTable.Columns.Add(OrderLevelSavedAmountColumn, typeof(decimal));
            promotionTable.Columns.Add(IsRedeemedColumn, typeof(bool));
            returnValue.Tables.Add(promotionTable);

            // PromotionInformationEntry
            var promotionInformationEntryTable = new DataTable(PromotionInformationEntryTable);
            promotionInformationEntryTable.Columns.Add(PromotionInformationIdColumn, typeof(int));
            promotionInformationEntryTable.Columns.Add(EntryCodeColumn, typeof(string));
            promotionInformationEntryTable.Columns.Add(SavedAmountColumn, typeof(decimal));
            returnValue.Tables.Add(promotionInformationEntryTable);

            // PromotionInformationShipment
            var promotionInformationShipmentTable = new DataTable(PromotionInformationShipmentTable);
            promotionInformationShipmentTable.Columns.Add(PromotionInformationIdColumn, typeof(int));
            promotionInformationShipmentTable.Columns.Add(ShippingMethodIdColumn, typeof(Guid));
            promotionInformationShipmentTable.Columns.Add(OrderAddressNameColumn, typeof(string));
            promotionInformationShipmentTable.Columns.Add(ShippingMethodNameColumn, typeof(string));
            promotionInformationShipmentTable.Columns.Add(SavedAmountColumn, typeof(decimal));
            returnValue.Tables.Add(promotionInformationShipmentTable);

            foreach (PromotionInformation promotionInformation in promotionInformations)
            {
                DataRow promotionRow = promotionTable.NewRow();
                // A missing visitor group leaves the cell as DBNull.
                if (promotionInformation.VisitorGroup.HasValue)
                {
                    promotionRow[VisitorGroupColumn] = promotionInformation.VisitorGroup.Value;
                }
                promotionRow[OrderFormIdColumn] = promotionInformation.OrderFormId;
                // The enums are stored by name as text, which Load parses back with Enum.TryParse.
                promotionRow[RewardTypeColumn] = promotionInformation.RewardType;
                promotionRow[DescriptionColumn] = promotionInformation.Description;
                promotionRow[DiscountTypeColumn] = promotionInformation.DiscountType;
                promotionRow[PromotionGuidColumn] = promotionInformation.PromotionGuid;
                promotionRow[CouponCodeColumn] = promotionInformation.CouponCode;
                promotionRow[AdditionalInformationColumn] = promotionInformation.AdditionalInformation;
                promotionRow[CustomerIdColumn] = promotionInformation.CustomerId;
                promotionRow[IsRedeemedColumn] = promotionInformation.IsRedeemed;
                if (promotionInformation.OrderForm != null)
                {
                    promotionRow[OrderLevelSavedAmountColumn] = promotionInformation.OrderForm.SavedAmount;
                }

                if (promotionInformation.Entries != null)
                {
                    foreach (PromotionInformationEntry promotionInformationEntry in promotionInformation.Entries)
                    {
                        DataRow promotionEntryRow = promotionInformationEntryTable.NewRow();
                        // Reads the temporary id the table assigned when the row was created with
                        // NewRow, before the header is added.
                        promotionEntryRow[PromotionInformationIdColumn] = promotionRow[PromotionInformationIdColumn];
                        promotionEntryRow[EntryCodeColumn] = promotionInformationEntry.EntryCode;
                        promotionEntryRow[SavedAmountColumn] = promotionInformationEntry.SavedAmount;
                        promotionInformationEntryTable.Rows.Add(promotionEntryRow);
                    }
                }

                if (promotionInformation.Shipments != null)
                {
                    foreach (PromotionInformationShipment promotionInformationShipment in promotionInformation.Shipments)
                    {
                        DataRow promotionShipmentRow = promotionInformationShipmentTable.NewRow();
                        promotionShipmentRow[PromotionInformationIdColumn] = promotionRow[PromotionInformationIdColumn];
                        promotionShipmentRow[ShippingMethodIdColumn] = promotionInformationShipment.ShippingMethodId;
                        promotionShipmentRow[OrderAddressNameColumn] = promotionInformationShipment.OrderAddressName;
                        promotionShipmentRow[ShippingMethodNameColumn] = promotionInformationShipment.ShippingMethodName;
                        promotionShipmentRow[SavedAmountColumn] = promotionInformationShipment.SavedAmount;
                        promotionInformationShipmentTable.Rows.Add(promotionShipmentRow);
                    }
                }

                // The header row is added after its children; the child rows already hold its
                // temporary id.
                promotionTable.Rows.Add(promotionRow);
            }

            return returnValue;
        }

        /// <summary>
        /// Creates the promotion GUID table.
        /// </summary>
        /// <returns></returns>
        private DataTable CreatePromotionGuidTable(IEnumerable<Guid> promotionIdCollection)
        {
            var returnTable = new DataTable();
            returnTable.Columns.Add(PromotionGuidColumn, typeof(Guid));

            foreach (Guid guid in promotionIdCollection)
            {
                DataRow row = returnTable.NewRow();
                row[0] = guid;
                returnTable.Rows.Add(row);
            }

            return returnTable;
        }

        /// <summary>
        /// Creates the promotion information entries.
        /// </summary>
        /// <param name="promotionInformationEntryTable">The promotion information entry table.</param>
        /// <param name="promotionInformationId">The promotion information id.</param>
        /// <returns></returns>
        private static IEnumerable<PromotionInformationEntry> CreatePromotionInformationEntries(DataTable promotionInformationEntryTable, int promotionInformationId)
        {
            // Filters rows with a DataTable expression on the header id.
            return promotionInformationEntryTable.Select(string.Format("{0}='{1}'", PromotionInformationIdColumn, promotionInformationId))
                .Select(row => new PromotionInformationEntry {
                    EntryCode = row[EntryCodeColumn].ToString(),
                    SavedAmount = decimal.Parse(row[SavedAmountColumn].ToString())
                });
        }

        /// <summary>
        /// Creates the promotion information shipments.
        /// </summary>
        /// <param name="promotionInformationShipmentTable">The promotion information shipment table.</param>
        /// <param name="promotionInformationId">The promotion information id.</param>
        /// <returns></returns>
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
