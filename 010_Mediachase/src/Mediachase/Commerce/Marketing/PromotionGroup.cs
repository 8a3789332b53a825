using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// The groups promotions belong to; a promotion's group is kept as the group's text.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public static class PromotionGroup
    {
        /// <summary>
        /// The promotion groups.
        /// </summary>
        public enum PromotionGroupKey
        {
            /// <summary>Promotions on catalog entries.</summary>
            Entry
        }

        /// <summary>
        /// Gets the group's text (the key, as promotions keep it) and value.
        /// </summary>
        /// <param name="key">The group.</param>
        public static KeyValuePair<string, string> GetPromotionGroup(PromotionGroupKey key)
        {
            return new KeyValuePair<string, string>(key.ToString(), key.ToString().ToLowerInvariant());
        }
    }
}
