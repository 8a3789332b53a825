using System.Collections.Generic;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Defines methods for handling already used coupons. Usually used for saving the used coupons to database.
    /// </summary>
    public interface ICouponUsage
    {
        /// <summary>
        /// Reports a list of promotions that have been redeemed by a customer.
        /// </summary>
        /// <param name="appliedPromotions">The promotions.</param>
        void Report(IEnumerable<PromotionInformation> appliedPromotions);
    }
}
