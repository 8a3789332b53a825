/*
 * Counts distinct orders tied to a marketing content item and to each of its children, and caches
 * those counts. GetStatistic looks up the content ID in the synchronized cache. On a miss it loads
 * the item and its children, fetches order rows for all their GUIDs in one database call, and
 * caches a statistic for the item and for every child. GetStatisticsFromDatabase sends the GUIDs
 * as a one-column table to the PromotionInformationGetOrders command and counts distinct order
 * group IDs per GUID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EPiServer.Commerce.Marketing.DataAnnotations;
using EPiServer.Core;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Data;
using Mediachase.Data.Provider;

namespace EPiServer.Commerce.Marketing.Internal
{
    /// <summary>
    /// Registered as a singleton, so one instance with its injected cache and content loader serves
    /// all callers.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class StatisticRepository
    {
        private const string OrderGroupIdColumn = "OrderGroupId";

        private const string CacheKeyPrefix = "EP:CALRETEC:MS:";
        /// <summary>
        /// Entries expire after 10 minutes without a read and depend on the master keys matching
        /// EP:CALRETEC:PI:*, so clearing those also drops these entries.
        /// </summary>
        private static CacheEvictionPolicy _cachePolicy = new CacheEvictionPolicy(TimeSpan.FromMinutes(10), CacheTimeoutType.Sliding, null, new[] { "EP:CALRETEC:PI:*" });
        private readonly ISynchronizedObjectInstanceCache _cache;
        private readonly IContentLoader _contentLoader;

        public StatisticRepository(ISynchronizedObjectInstanceCache cache, IContentLoader contentLoader)
        {
            _cache = cache;
            _contentLoader = contentLoader;
        }

        public virtual MarketingStatistic GetStatistic(ContentReference source)
        {
            // A key is the fixed prefix plus the numeric content ID, the same form used for the
            // child keys below, so a child cached here is found when it is later requested
            // directly.
            var cacheKey = CreateCacheKey(source.ID.ToString());
            var stat = GetFromCache(cacheKey);
            if (stat != null)
            {
                return stat;
            }

            var parentContent = _contentLoader.Get<IContent>(source);
            var childrenContent = _contentLoader.GetChildren<IContent>(source).ToList();

            // One database call covers the parent and all its children; the parent's GUID is added
            // to the list inside GetStatisticsFromDatabase.
            var statisticsFromDatabase = GetStatisticsFromDatabase(parentContent.ContentGuid, childrenContent.Select(p => p.ContentGuid));

            var statistic = statisticsFromDatabase.FirstOrDefault(s => s.Id == parentContent.ContentGuid);

            InsertCache(cacheKey, statistic);

            // Each child's statistic is cached as well, so a later GetStatistic for that child is
            // answered from the cache without loading content or querying.
            foreach (var child in childrenContent)
            {
                var childStat = statisticsFromDatabase.FirstOrDefault(s => s.Id == child.ContentGuid);
                var childCacheKey = CreateCacheKey(child.ContentLink.ID.ToString());
                InsertCache(childCacheKey, childStat);
            }


            return statistic;
        }

        protected virtual IEnumerable<MarketingStatistic> GetStatisticsFromDatabase(Guid contentGuid, IEnumerable<Guid> childrenGuid)
        {
            var command = CatalogDataHelper.CreateDataCommand();

            command.CommandText = "PromotionInformationGetOrders";

            var promotionGuids = childrenGuid.ToList();
            promotionGuids.Add(contentGuid);
            command.Parameters.Add(new DataParameter("ContentGuidList", CreatePromotionGuidTable(promotionGuids)));

            var rows = DataService.LoadTable(command).Rows.Cast<DataRow>()
                    .Select(row => new { PromotionGuid = new Guid(row["PromotionGuid"].ToString()), OrderGroupId = Convert.ToInt32(row[OrderGroupIdColumn]) });

            var result = new List<MarketingStatistic>();
            // The parent counts distinct orders across every returned row, including rows for its
            // children: rows (A, order 1), (B, order 1), (B, order 2) give the parent 2, A 1 and B
            // 2.
            var parentCount = rows.Select(p => p.OrderGroupId).Distinct().Count();

            result.Add(new MarketingStatistic(contentGuid, parentCount));

            foreach (var child in childrenGuid)
            {
                var count = rows.Where(p => p.PromotionGuid == child).Select(p => p.OrderGroupId).Distinct().Count();
                result.Add(new MarketingStatistic(child, count));
            }

            return result;
        }

        private DataTable CreatePromotionGuidTable(IEnumerable<Guid> promotionGuidCollection)
        {
            var table = new DataTable();
            // One Guid column named PromotionGuid, one row per input GUID in input order; this
            // table becomes the ContentGuidList parameter.
            table.Columns.Add("PromotionGuid", typeof(Guid));

            foreach (var promotionGuid in promotionGuidCollection)
            {
                var newRow = table.NewRow();
                newRow[0] = promotionGuid;
                table.Rows.Add(newRow);
            }

            return table;
        }

        private string CreateCacheKey(string key)
        {
            return CacheKeyPrefix + key;
        }

        private void InsertCache(string key, object value)
        {
            _cache.Insert(key, value, _cachePolicy);
        }

        private MarketingStatistic GetFromCache(string key)
        {
            return _cache.Get(key) as MarketingStatistic;
        }
    }
}
