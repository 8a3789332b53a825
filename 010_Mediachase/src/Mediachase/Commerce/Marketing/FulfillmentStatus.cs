using System;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Instucts the system as to how well a specific set of rewards is able to be applied.
    /// </summary>
    [Flags]
    public enum FulfillmentStatus
    {
        /// <summary>
        /// Mismatch or filter component has rejected before any matching against numbers
        /// can be tested - possibly temporarily - which no coupon code available to fulfill
        /// </summary>
        NotFulfilled = 1,

        /// <summary>
        /// Able to match partially from what is available - it might not be enough to hit
        /// the reward single time
        /// </summary>
        PartiallyFulfilled = 1 << 1,

        /// <summary>
        /// Matches the requirements to the exact - won't be greater focus
        /// </summary>
        Fulfilled = 1 << 2,

        /// <summary>
        /// A temporary fail which indicates that a coupon code is required for this promotion
        /// </summary>
        CouponCodeRequired = 1 << 8,

        /// <summary>
        /// A temporary exclude status has been provied by the filter component and the exclusion
        /// is invalidating this reward group.
        /// </summary>
        Excluded = 1 << 9,

        /// <summary>
        /// A temporary fail which indicates that a visitor group has to be logged in to perform
        /// filter component evaluation
        /// </summary>
        VisitorGroupRequired = 1 << 10,

        /// <summary>
        /// A temporary filter component rejection where customers has reached their redemption limit
        /// </summary>
        RedemptionLimitReached = 1 << 11,

        /// <summary>
        /// The coupon code does not match - a temporary filter component rejection
        /// </summary>
        InvalidCoupon = NotFulfilled | CouponCodeRequired,

        /// <summary>
        /// The combination of promotions <see cref="CampaignItemExclusivity.Exclusive"/>
        /// and <see cref="CampaignItemPriority.Priority"/> make it so the rule can never be fulfilled
        /// </summary>
        InvalidCombination = NotFulfilled | Excluded,

        /// <summary>
        /// One of the <see cref="VisitorGroupFilter" />s did not pass due to missing visitor group claim.
        /// The promotion is and always was valid and will from the information at hand, thus the promotion value will be presented.
        /// </summary>
        MissingVisitorGroup = NotFulfilled | VisitorGroupRequired,

        /// <summary>
        /// A temporary reject due to customer redemption limit has been reached when diffing against
        /// a potential customer session
        /// </summary>
        NoRedemptionRemaining = RedemptionLimitReached | NotFulfilled
    }
}
