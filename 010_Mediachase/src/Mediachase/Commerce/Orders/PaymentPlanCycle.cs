namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The unit of the period after which a payment plan recurs.
    /// </summary>
    public enum PaymentPlanCycle
    {
        /// <summary>
        /// The plan does not recur.
        /// </summary>
        None,

        /// <summary>
        /// The period is counted in days.
        /// </summary>
        Days,

        /// <summary>
        /// The period is counted in weeks.
        /// </summary>
        Weeks,

        /// <summary>
        /// The period is counted in months.
        /// </summary>
        Months,

        /// <summary>
        /// The period is counted in years.
        /// </summary>
        Years
    }
}
