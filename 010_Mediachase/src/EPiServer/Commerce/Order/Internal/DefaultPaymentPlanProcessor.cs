using System;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Cancels payment plans: a cancelled plan is inactive, ends now and makes no further cycle.
    /// </summary>
    [ServiceConfiguration(typeof(IPaymentPlanProcessor), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultPaymentPlanProcessor : IPaymentPlanProcessor
    {
        /// <inheritdoc />
        public void CancelPaymentPlan(IPaymentPlan paymentPlan)
        {
            if (paymentPlan == null)
            {
                throw new ArgumentNullException(nameof(paymentPlan));
            }

            paymentPlan.IsActive = false;
            paymentPlan.EndDate = DateTime.UtcNow;
            paymentPlan.OrderStatus = OrderStatus.Cancelled;
        }
    }
}
