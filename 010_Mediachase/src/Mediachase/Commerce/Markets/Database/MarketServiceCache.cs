using System.Collections.Generic;
using System.Collections.ObjectModel;
using EPiServer.Framework;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Markets.Database
{
    /// <summary>
    /// Cache implementation of <see cref="IMarketService"/>
    /// </summary>
    [ServiceConfiguration(typeof(IMarketService), Lifecycle = ServiceInstanceScope.Transient)]
    public class MarketServiceCache : MarketServiceDatabase
    {
        /// <summary>
        /// All markets are cached together under this single key, so any write clears the whole set
        /// rather than one entry.
        /// </summary>
        private const string _marketCacheKey = "_allMarkets";
        private readonly ISynchronizedObjectInstanceCache _cache;
        private readonly CacheEvictionPolicy _eviction;

        /// <summary>
        /// Creates a new instance of <see cref="MarketServiceCache"/>.
        /// </summary>
        /// <param name="cache">The cache used to cache data.</param>
        /// <param name="marketOptions">The market options.</param>
        public MarketServiceCache(ISynchronizedObjectInstanceCache cache, MarketOptions marketOptions)
        {
            _cache = cache;
            // The expiration is sliding, so a market list that keeps being read stays cached until
            // a create, update or delete removes it.
            _eviction = new CacheEvictionPolicy(marketOptions.CacheExpiration, CacheTimeoutType.Sliding);
        }

        /// <summary>
        /// Cache implementation of <see cref="IMarketService.GetAllMarkets()"/>
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IMarket> GetAllMarkets()
        {
            return Markets;
        }

        /// <summary>
        /// Cache implementation of <see cref="IMarketService.GetMarket(MarketId)"/>
        /// </summary>
        /// <param name="marketId">The id of the market to return</param>
        /// <returns>The market with the given id</returns>
        public override IMarket GetMarket(MarketId marketId)
        {
            // This matches the database lookup, so an empty id throws here as well and never
            // returns null from the cache.
            Validator.ThrowIfNullOrEmpty("marketId.Value", marketId.Value);

            // Contains is checked first because the KeyedCollection indexer throws for a missing
            // key, while this method returns null for an unknown market.
            return Markets.Contains(marketId) ? Markets[marketId] : null;
        }

        /// <summary>
        /// Cache implementation of <see cref="IMarketService.CreateMarket(IMarket)"/>
        /// </summary>
        /// <param name="market">The market object to be saved. MarketId has to be unique </param>
        public override void CreateMarket(IMarket market)
        {
            // The database write runs before the cache is cleared; if it throws, the cache is left
            // alone and still holds the state before the write.
            base.CreateMarket(market);
            ClearMarketCache();
        }

        /// <summary>
        /// Cache implementation of <see cref="IMarketService.UpdateMarket(IMarket)"/>
        /// </summary>
        /// <param name="market">The market object to be updated</param>
        public override void UpdateMarket(IMarket market) 
        {
            base.UpdateMarket(market);
            ClearMarketCache();
        }

        /// <summary>
        /// Cache implementation of <see cref="IMarketService.DeleteMarket(MarketId)"/>
        /// </summary>
        /// <param name="marketId">The marketId whose market should be deleted</param>
        public override void DeleteMarket(MarketId marketId)
        {
            base.DeleteMarket(marketId);
            ClearMarketCache();
        }


        /// <summary>
        /// ReadStrategy.Wait makes concurrent readers on a cold cache wait for one load instead of
        /// each querying the database.
        /// </summary>
        private MarketDictionary Markets => _cache.ReadThrough(_marketCacheKey, InternalMarkets, x => _eviction, ReadStrategy.Wait);

        /// <summary>
        /// This loads every market from the database through the base class, and runs only when the
        /// cached entry is missing.
        /// </summary>
        private MarketDictionary InternalMarkets()
        {
            var markets = base.GetAllMarkets();
            var collection = new MarketDictionary();
            foreach (var market in markets)
            {
                // Add throws on a duplicate MarketId, so two rows sharing an id make the whole
                // load fail.
                collection.Add(market);
            }
            return collection;
        }

        private void ClearMarketCache()
        {
            _cache.Remove(_marketCacheKey);
        }

        /// <summary>
        /// Markets are keyed by MarketId for lookup; a threshold of 0 builds the key dictionary on
        /// the first Add.
        /// </summary>
        private class MarketDictionary : KeyedCollection<MarketId, IMarket>
        {
            public MarketDictionary()
                : base(EqualityComparer<MarketId>.Default, 0)
            {
            }

            protected override MarketId GetKeyForItem(IMarket item)
            {
                return item.MarketId;
            }
        }
    }
}
