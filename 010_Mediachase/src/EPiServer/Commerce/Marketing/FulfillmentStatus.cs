namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// Specified how much of the cart was filled by a promotions.
    /// </summary>
    [System.Flags]
    public enum FulfillmentStatus
    {
        /// <summary>
        /// Nothing fulfilled.
        /// </summary>
        NotFulfilled = 1,

        /// <summary>
        /// Partial fill.
        /// </summary>
        PartiallyFulfilled = 2,

        /// <summary>
        /// 100% fulfilled.
        /// </summary>
        Fulfilled = 4,

        /// <summary>
        /// Nothing fulfilled. Coupon code is required to apply the promotion.
        /// </summary>
        CouponCodeRequired = 256,

        /// <summary>
        /// The target doesn't meed the promotion requirements and isn't rewarded.
        /// </summary>
        Excluded = 512,

        /// <summary>
        /// Nothing fulfilled. Visitor group qualification is required to apply the promotion.
        /// </summary>
        VisitorGroupRequired = 1024,

        /// <summary>
        /// Frequency limit (frequency period and frequency number) has been reached.
        /// </summary>
        RedemptionLimitReached = 2048,

        /// <summary>
        /// The target is accepted but no money is saved by the promotion.
        /// </summary>
        NoMoneySaved = 4096,

        /// <summary>
        /// Nothing fulfilled. Invalid coupon code.
        /// </summary>
        InvalidCoupon = CouponCodeRequired + NotFulfilled,

        /// <summary>
        /// Nothing fulfilled. Invalid coupon code combination.
        /// </summary>
        InvalidCombination = Excluded + NotFulfilled,

        /// <summary>
        /// Nothing fulfilled. Visitor group is not qualified.
        /// </summary>
        MissingVisitorGroup = VisitorGroupRequired + NotFulfilled,

        /// <summary>
        /// Nothing filled. Redemption limit is reached.
        /// </summary>
        NoRedemptionRemaining = RedemptionLimitReached + NotFulfilled,

        /// <summary>
        /// Nothing filled. No money is saved.
        /// </summary>
        Ineffective = NoMoneySaved + NotFulfilled
    }
}
