using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Marketing.Objects
{
    /// <summary>
    /// A set of entries that a promotion evaluation looks at.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionEntriesSet
    {
        /// <summary>Gets the entries.</summary>
        public List<PromotionEntry> Entries { get; } = new List<PromotionEntry>();
    }
}
