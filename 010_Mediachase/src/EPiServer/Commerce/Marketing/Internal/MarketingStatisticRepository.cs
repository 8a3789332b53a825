using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Marketing.Internal
{
    /// <summary>
    /// The statistics of campaigns and promotions (orders per promotion), cached; the cache is cleared once new
    /// statistics have been written.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class MarketingStatisticRepository : StatisticRepository
    {
        private readonly ISynchronizedObjectInstanceCache _cache;

        public MarketingStatisticRepository(ISynchronizedObjectInstanceCache cache, IContentLoader contentLoader)
            : base(cache, contentLoader)
        {
            _cache = cache;
        }

        /// <summary>
        /// Drops every cached statistic: they all depend on the promotion information master key.
        /// </summary>
        public virtual void ClearCache()
        {
            _cache.Remove(PromotionInformationRepository.CacheMasterKey);
        }
    }
}
