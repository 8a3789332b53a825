using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Provides functionality used for shipments.
    /// </summary>
    public interface IShipment
    {
        /// <summary>
        /// Gets the shipment id.
        /// </summary>
        /// <value>The shipment id.</value>
        int ShipmentId { get; }

        /// <summary>
        /// Gets the shipping method info id.
        /// </summary>
        /// <value>The shipping method info id.</value>
        Guid ShippingMethodId { get; }

        /// <summary>
        /// Gets order address.
        /// </summary>
        /// <value>
        /// The order address.
        /// </value>
        IOrderAddress ShippingAddress { get; set; }

        /// <summary>
        /// Gets the shipment tracking number.
        /// </summary>
        /// <value>The shipment tracking number.</value>
        string ShipmentTrackingNumber { get; }

        /// <summary>
        /// Gets the shipping discount amount.
        /// </summary>
        /// <value>The shipping discount amount.</value>
        decimal ShippingDiscountAmount { get; set; }

        /// <summary>
        /// Gets the pick list id.
        /// </summary>
        /// <value>The pick list id.</value>
        int? PickListId { get; }

        /// <summary>
        /// Gets the warehouse code.
        /// </summary>
        /// <value>The warehouse code.</value>
        string WarehouseCode { get; }

        /// <summary>
        /// Gets the line items.
        /// </summary>
        /// <value>The line items.</value>
        ICollection<ILineItem> LineItems { get; }
    }
}
