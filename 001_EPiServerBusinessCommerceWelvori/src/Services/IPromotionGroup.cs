using System.Collections.Generic;
using static Mediachase.Commerce.Marketing.PromotionGroup;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Handles the resolution of the promotion groups
    /// </summary>
    public interface IPromotionGroup
    {
        /// <summary>
        /// Given a PromotionGroup key, this method obtains the name (text and value) of the group
        /// </summary>
        /// <param name="key">The PromotionGroup key.</param>
        /// <returns>A key value pair, where the key is the Promotion Group text and the value the PromotionGroup value</returns>
        KeyValuePair<string, string> GetPromotionGroup(PromotionGroupKey key);

    }
}
