using System;
using System.Collections.Generic;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;
using EPiServer.Commerce.Storage;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Group of order forms, for example, shopping cart, order.
    /// </summary>
    public interface IOrderGroup : IExtendedProperties
    {
        /// <summary>
        /// Gets the reference to external order that were created based on this order group.
        /// </summary>
        OrderReference OrderLink { get; }

        /// <summary>
        /// Gets or sets the order forms.
        /// </summary>
        /// <value>The forms.</value>
        ICollection<IOrderForm> Forms { get; }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>The notes.</value>
        ICollection<IOrderNote> Notes { get; }

        /// <summary>
        /// Gets or sets the market.
        /// </summary>
        /// <value>The market.</value>
        [Obsolete("This property is no longer used. Use IMarketService to get the market from MarketId instead. Will remain at least until May 2019.")]
        IMarket Market { get; set; }

        /// <summary>
        /// Gets or sets the name of the cart.
        /// </summary>
        /// <value>The name of the cart.</value>
        string Name { get; set; }

        /// <summary>
        /// The unique UID of Orgazniation.
        /// </summary>
        /// <value>The organzation UID.</value>
        Guid? Organization { get; set; }

        /// <summary>
        /// Gets or sets the order status.
        /// </summary>
        OrderStatus OrderStatus { get; set; }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        /// <value>The currency.</value>
        Currency Currency { get; set; }

        /// <summary>
        /// Gets or sets the customer ID.
        /// </summary>
        /// <value>The customer ID.</value>
        Guid CustomerId { get; set; }

        /// <summary>
        /// Gets the date when the object was created.
        /// </summary>
        DateTime Created { get; }

        /// <summary>
        /// Gets the date when the object was modified.
        /// </summary>
        DateTime? Modified { get; }

        /// <summary>
        /// Gets or sets the market id.
        /// </summary>
        MarketId MarketId { get; set; }

        /// <summary>
        /// Gets or sets the market name.
        /// </summary>
        string MarketName { get; set; }

        /// <summary>
        /// Gets or sets the prices can include tax.
        /// </summary>
        bool PricesIncludeTax { get; set; }
    }
}
