using System.Collections.Generic;

namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// Manage usage of all coupon codes.
    /// </summary>
    public interface ICouponUsage
    {
        /// <summary>
        /// Reports that a coupon was applied to an order, and that its redemption count should be incremented.
        /// </summary>
        /// <param name="appliedPromotions">The applied promotions information.</param>
        void Report(IEnumerable<PromotionInformation> appliedPromotions);
    }
}
