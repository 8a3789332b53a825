using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// The outcome of an inventory request, one or more response items per request item.
    /// </summary>
    [Serializable]
    public class InventoryResponse
    {
        /// <summary>
        /// Gets or sets whether every item succeeded, so the changes were kept.
        /// </summary>
        public virtual bool IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets the response items.
        /// </summary>
        public virtual IList<InventoryResponseItem> Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryResponse" /> class.
        /// </summary>
        public InventoryResponse()
        {
            Items = new List<InventoryResponseItem>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryResponse" /> class.
        /// </summary>
        /// <param name="isSuccess">Whether every item succeeded.</param>
        /// <param name="items">The response items.</param>
        public InventoryResponse(bool isSuccess, IEnumerable<InventoryResponseItem> items)
        {
            IsSuccess = isSuccess;
            Items = items.ToList();
        }
    }
}
