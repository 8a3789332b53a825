using System;

namespace EPiServer.Commerce.Marketing.DataAnnotations
{
    /// <summary>
    /// The number of distinct orders in which a promotion, or any promotion under a campaign, was used.
    /// </summary>
    [Serializable]
    public class MarketingStatistic
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarketingStatistic"/> class.
        /// </summary>
        /// <param name="id">The content GUID of the promotion or campaign.</param>
        /// <param name="orderCount">The number of distinct orders.</param>
        public MarketingStatistic(Guid id, int orderCount)
        {
            Id = id;
            OrderCount = orderCount;
        }

        /// <summary>
        /// Gets the content GUID of the promotion or campaign.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the number of distinct orders.
        /// </summary>
        public int OrderCount { get; }
    }
}
