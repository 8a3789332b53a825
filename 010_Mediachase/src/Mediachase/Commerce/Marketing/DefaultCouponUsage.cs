using System.Collections.Generic;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Default implementation of <see cref="ICouponUsage" />. Does nothing.
    /// </summary>
    [ServiceConfiguration(typeof(ICouponUsage), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultCouponUsage : ICouponUsage
    {
        /// <summary>
        /// Reports a list of promotions that have been redeemed by a customer. Does nothing.
        /// </summary>
        /// <param name="appliedPromotions">The promotions.</param>
        public void Report(IEnumerable<PromotionInformation> appliedPromotions)
        {
        }
    }
}
