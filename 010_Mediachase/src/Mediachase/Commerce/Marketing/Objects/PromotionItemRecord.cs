using System;

namespace Mediachase.Commerce.Marketing.Objects
{
    /// <summary>
    /// A promotion that applies, with the discount it gives the target entries.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionItemRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PromotionItemRecord"/> class.
        /// </summary>
        /// <param name="promotionItem">The promotion.</param>
        /// <param name="amount">The discount on all the target entries it applies to, at their quantities.</param>
        public PromotionItemRecord(PromotionItem promotionItem, decimal amount)
        {
            PromotionItem = promotionItem;
            Amount = amount;
        }

        /// <summary>Gets the promotion.</summary>
        public PromotionItem PromotionItem { get; }

        /// <summary>Gets the discount on all the target entries it applies to, at their quantities.</summary>
        public decimal Amount { get; }
    }
}
