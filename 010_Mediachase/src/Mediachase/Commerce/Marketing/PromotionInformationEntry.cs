using System;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// A line item level discount.
    /// </summary>
    [Serializable]
    public class PromotionInformationEntry
    {
        /// <summary>
        /// Gets or sets the entry code.
        /// </summary>
        /// <value>The entry code.</value>
        public string EntryCode { get; set; }

        /// <summary>
        /// Gets or sets the saved amount.
        /// </summary>
        /// <value>The saved amount.</value>
        public decimal SavedAmount { get; set; }
    }
}
