using System;
using System.Collections.Generic;
using Mediachase.Commerce.Marketing.Objects;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// The promotions that an evaluation found to apply.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionResult
    {
        /// <summary>Gets the promotions found, each with the discount it gives.</summary>
        public List<PromotionItemRecord> PromotionRecords { get; } = new List<PromotionItemRecord>();
    }
}
