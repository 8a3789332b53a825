using System.Collections.Generic;
using EPiServer.Commerce.Storage;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Contract for a shipment within an order group; the extended Properties hashtable carries
    /// values beyond the typed members listed here.
    /// </summary>
    public interface IShipment : IExtendedProperties
    {
        int ShipmentId { get; }
        System.Guid ShippingMethodId { get; set; }
        string ShippingMethodName { get; }

        /// <summary>
        /// Gets or sets the shipping address.
        /// </summary>
        IOrderAddress ShippingAddress { get; set; }

        /// <summary>
        /// Gets or sets the shipment tracking number.
        /// </summary>
        string ShipmentTrackingNumber { get; set; }

        OrderShipmentStatus OrderShipmentStatus { get; set; }

        /// <summary>
        /// Gets or sets the link to the related pick list for this shipment.
        /// </summary>
        int? PickListId { get; set; }

        /// <summary>
        /// Gets or sets the related warehouse for this shipment. Key in the Warehouse table.
        /// </summary>
        string WarehouseCode { get; set; }

        /// <summary>
        /// Line items carried by this shipment; shipping and tax calculators take their item totals
        /// from this collection.
        /// </summary>
        ICollection<ILineItem> LineItems { get; }

        /// <summary>
        /// Order group that owns this shipment, so a shipment can reach its market, currency and
        /// sibling shipments.
        /// </summary>
        IOrderGroup ParentOrderGroup { get; }
    }
}
