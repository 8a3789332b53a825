namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// Says how RewardDescription.SavedAmount is read; None is zero so it is the default value.
    /// </summary>
    public enum RewardType
    {
        None = 0,

        /// <summary>
        /// The amount in the <see cref="RewardDescription.SavedAmount"/> is represented as money amount.
        /// </summary>
        Money = 1,

        /// <summary>
        /// The amount in the <see cref="RewardDescription.SavedAmount"/> is represented as percentage.
        /// For example, value 35 of <c>SavedAmount</c> would mean that 35% is reduced from some price.
        /// </summary>
        Percentage = 2,

        /// <summary>
        /// Some items are free. Total saved amount will depend on purchase items of each visitor.
        /// </summary>
        Free = 3,

        /// <summary>
        /// The item price is fixed to the amount in the <see cref="RewardDescription.SavedAmount"/> property.
        /// </summary>
        FixedPrice = 4,

        /// <summary>
        /// The amount in the <see cref="RewardDescription.SavedAmount"/> is represented as number of products given for free. 
        /// </summary>
        Gift = 5,

        /// <summary>
        /// The back office's name for <see cref="Gift"/>.
        /// </summary>
        FreeGift = Gift,

        /// <summary>
        /// The back office's name for <see cref="Gift"/> on a gift line item.
        /// </summary>
        FreeGiftItem = Gift
    }
}
