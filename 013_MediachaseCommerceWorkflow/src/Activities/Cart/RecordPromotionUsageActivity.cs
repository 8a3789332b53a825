using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Orders;
using ICouponUsage = EPiServer.Commerce.Marketing.ICouponUsage;
using PromotionInformation = EPiServer.Commerce.Marketing.PromotionInformation;

namespace Mediachase.Commerce.Workflow.Activities.Cart
{
    /// <summary>
    /// Records the use of the promotions applied to the order group: with <see cref="UsageStatus"/> Used they are
    /// marked redeemed and reported to the coupon usage service.
    /// </summary>
    public class RecordPromotionUsageActivity : OrderGroupActivityBase
    {
        public PromotionUsageStatus UsageStatus { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            var promotions = OrderGroup.OrderForms.Cast<IOrderForm>().SelectMany(form => form.Promotions).ToList();
            foreach (PromotionInformation promotion in promotions)
            {
                promotion.IsRedeemed = UsageStatus == PromotionUsageStatus.Used;
            }

            ICouponUsage couponUsage;
            if (UsageStatus == PromotionUsageStatus.Used && promotions.Count > 0 && ServiceLocator.Current.TryGetExistingInstance(out couponUsage))
            {
                couponUsage.Report(promotions);
            }

            return ActivityExecutionStatus.Closed;
        }
    }
}
