using System;
using EPiServer.Core;

namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// A sales campaign: content that holds promotions as its children, active in a date range.
    /// </summary>
    public class SalesCampaign : ContentFolder
    {
        /// <summary>Gets or sets whether the campaign is switched on.</summary>
        public virtual bool IsActive { get; set; }

        /// <summary>Gets or sets when the campaign starts.</summary>
        public virtual DateTime ValidFrom { get; set; }

        /// <summary>Gets or sets when the campaign ends.</summary>
        public virtual DateTime ValidUntil { get; set; }
    }
}
