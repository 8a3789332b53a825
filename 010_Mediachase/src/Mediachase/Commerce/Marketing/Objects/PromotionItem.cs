using System;
using Mediachase.Commerce.Marketing.Dto;

namespace Mediachase.Commerce.Marketing.Objects
{
    /// <summary>
    /// A promotion as the evaluation found it: its row in the promotions.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PromotionItem"/> class.
        /// </summary>
        /// <param name="dataRow">The promotion's row.</param>
        public PromotionItem(PromotionDto.PromotionRow dataRow)
        {
            DataRow = dataRow;
        }

        /// <summary>Gets the promotion's row, with its names by language.</summary>
        public PromotionDto.PromotionRow DataRow { get; }
    }
}
