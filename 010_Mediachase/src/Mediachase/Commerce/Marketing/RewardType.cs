namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Instructs the system if the reward is a money amount reward or a percentage amount reward etc.
    /// </summary>
    public enum RewardType
    {
        /// <summary>
        /// No discount, though a process might still be performed.
        /// </summary>
        None,

        /// <summary>
        /// Describes a money amount.
        /// </summary>
        Money,

        /// <summary>
        /// Describes a percentage amount.
        /// </summary>
        Percentage,

        /// <summary>
        /// Describes a free amount of something, product most likely.
        /// </summary>
        Free,

        /// <summary>
        /// Describes a fixed price.
        /// </summary>
        FixedPrice
    }
}
