using System.Collections.Generic;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// The default implementation of <see cref="ICouponUsage"/>.
    /// </summary>
    [ServiceConfiguration(typeof(ICouponUsage), Lifecycle = ServiceInstanceScope.Transient)]
    public class DefaultCouponUsage : ICouponUsage
    {
        /// <summary>
        /// Record coupon usage, but does nothing in the default implementation
        /// </summary>
        /// <param name="appliedPromotions">Applied promotion information.</param>
        public void Report(IEnumerable<PromotionInformation> appliedPromotions)
        {
        }
    }
}
