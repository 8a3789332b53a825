using System;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Encapsulates total redemption information about a promotion.
    /// </summary>
    public class PromotionRedemption
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PromotionRedemption"/> class.
        /// </summary>
        /// <param name="promotionGuid">The promotion GUID.</param>
        /// <param name="totalRedemptions">The total redemptions count.</param>
        /// <param name="customerRedemptions">The customer redemptions count.</param>
        public PromotionRedemption(Guid promotionGuid, int totalRedemptions, int customerRedemptions)
        {
            // The counts are stored as given; a customer count of 0 can also mean no customer was
            // asked for.
            PromotionGuid = promotionGuid;
            TotalRedemptions = totalRedemptions;
            CustomerRedemptions = customerRedemptions;
        }

        /// <summary>
        /// Gets the promotion GUID.
        /// </summary>
        /// <value>The promotion GUID.</value>
        public Guid PromotionGuid { get; private set; }

        /// <summary>
        /// Gets the total redemptions count.
        /// </summary>
        /// <value>The total redemptions count.</value>
        public int TotalRedemptions { get; private set; }

        /// <summary>
        /// Gets the customer redemptions count.
        /// </summary>
        /// <value>The customer redemptions count.</value>
        public int CustomerRedemptions { get; private set; }
    }
}
