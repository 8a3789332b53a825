using System;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Captures the total savings on this promotion.
    /// </summary>
    [Serializable]
    public class PromotionInformationOrderForm
    {
        /// <summary>
        /// Gets or sets the saved amount.
        /// </summary>
        /// <value>The saved amount.</value>
        public decimal SavedAmount { get; set; }
    }
}
