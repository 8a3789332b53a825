using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    /// <summary>
    /// Result sent back by the buy module for one item, with prices and discounts already formatted
    /// as text.
    /// </summary>
    public class BuyModuleItemResult : IMessage
    {
        public bool IsSuccess { get; set; }
        /// <summary>
        /// System message
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// If a user is logged
        /// </summary>
        public bool IsLoggedIn { get; set; }
        /// <summary>
        /// Whether an item is in a compare items list
        /// </summary>
        public bool IsInCompareList { get; set; }
        /// <summary>
        /// Formatted Price (excluding discounted price) 
        /// </summary>
        public string MainPrice { get; set; }
        /// <summary>
        /// Formatted Discounted Price (excluding price)
        /// </summary>
        public string DiscountPrice { get; set; }
        /// <summary>
        /// Formatted percentage off
        /// </summary>
        public string DiscountPercent { get; set; }
        /// <summary>
        /// Formatted amount off
        /// </summary>
        public string DiscountAmount { get; set; }
        /// <summary>
        /// Set of available quantities
        /// </summary>
        public IEnumerable<int> Quantities { get; set; }
        /// <summary>
        /// Set of promotion names of the item
        /// </summary>
        public IEnumerable<string> Promotions { get; set; }
    }
}
