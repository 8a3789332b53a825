using System;
using EPiServer.Core;

namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// A promotion, kept as a child of its <see cref="SalesCampaign"/>; without dates of its own it runs for the
    /// campaign's dates.
    /// </summary>
    public class PromotionData : ContentFolder
    {
        /// <summary>Gets or sets whether the promotion is switched on.</summary>
        public virtual bool IsActive { get; set; }

        /// <summary>Gets or sets when the promotion starts, when it starts later than its campaign.</summary>
        public virtual DateTime? ValidFrom { get; set; }

        /// <summary>Gets or sets when the promotion ends, when it ends before its campaign.</summary>
        public virtual DateTime? ValidUntil { get; set; }
    }
}
