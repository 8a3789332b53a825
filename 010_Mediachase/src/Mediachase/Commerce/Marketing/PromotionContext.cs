using System;
using Mediachase.Commerce.Marketing.Objects;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// What a promotion evaluation works on: the market, the group of promotions, the entries bought and the entries
    /// to discount; the promotions found are added to <see cref="PromotionResult"/>.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PromotionContext"/> class for a market, with an empty result.
        /// </summary>
        /// <param name="marketId">The market whose campaigns are evaluated.</param>
        public PromotionContext(MarketId marketId)
        {
            MarketId = marketId;
            PromotionResult = new PromotionResult();
        }

        /// <summary>Gets the market whose campaigns are evaluated.</summary>
        public MarketId MarketId { get; }

        /// <summary>Gets the promotions found so far; an evaluation adds to them.</summary>
        public PromotionResult PromotionResult { get; }

        /// <summary>Gets or sets the text of the promotion group evaluated (<see cref="PromotionGroup"/>).</summary>
        public string TargetGroup { get; set; }

        /// <summary>Gets or sets the entries being bought.</summary>
        public PromotionEntriesSet SourceEntriesSet { get; set; }

        /// <summary>Gets or sets the entries that a promotion discounts.</summary>
        public PromotionEntriesSet TargetEntriesSet { get; set; }
    }
}
