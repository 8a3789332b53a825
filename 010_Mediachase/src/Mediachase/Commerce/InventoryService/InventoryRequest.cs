using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// A set of inventory request items that succeed or fail together.
    /// </summary>
    [Serializable]
    public class InventoryRequest
    {
        /// <summary>
        /// Gets or sets the date the stock is requested for.
        /// </summary>
        public virtual DateTime RequestDateUtc { get; set; }

        /// <summary>
        /// Gets or sets the request items.
        /// </summary>
        public virtual IList<InventoryRequestItem> Items { get; set; }

        /// <summary>
        /// Gets or sets the context of the request.
        /// </summary>
        public virtual object Context { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryRequest" /> class.
        /// </summary>
        public InventoryRequest()
        {
            Items = new List<InventoryRequestItem>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryRequest" /> class.
        /// </summary>
        /// <param name="requestDateUtc">The date the stock is requested for.</param>
        /// <param name="items">The request items.</param>
        /// <param name="context">The context of the request.</param>
        public InventoryRequest(DateTime requestDateUtc, IEnumerable<InventoryRequestItem> items, object context)
        {
            RequestDateUtc = requestDateUtc;
            Items = items == null ? null : items.ToList();
            Context = context;
        }
    }
}
