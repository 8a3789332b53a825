using System;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Says which promotions an evaluation (<see cref="MarketingContext.EvaluatePromotions"/>) leaves out or lets through.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionFilter
    {
        /// <summary>
        /// Gets or sets whether a promotion's condition (the catalog, node and entry code it is for) is ignored, so
        /// that it applies to every target entry.
        /// </summary>
        public bool IgnoreConditions { get; set; }

        /// <summary>
        /// Gets or sets whether policies are ignored. The promotions of this database carry no policies, so this
        /// changes nothing.
        /// </summary>
        public bool IgnorePolicy { get; set; }

        /// <summary>
        /// Gets or sets whether customer segments are ignored. The promotions of this database are not limited to
        /// segments, so this changes nothing.
        /// </summary>
        public bool IgnoreSegments { get; set; }

        /// <summary>
        /// Gets or sets whether promotions that need a coupon code are evaluated; each applies only when the
        /// customer has entered its code (<see cref="MarketingContext.ContextConstants.Coupons"/>).
        /// </summary>
        public bool IncludeCoupons { get; set; }

        /// <summary>
        /// Gets or sets whether promotions that are not active, or are outside their dates, are evaluated too.
        /// </summary>
        public bool IncludeInactive { get; set; }
    }
}
