using System;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Fits the line items of a shipment to the stock of the shipment's warehouse.
    /// </summary>
    public interface IInventoryProcessor
    {
        /// <summary>
        /// Lowers each line's quantity to what the warehouse has and removes the lines it has none of; the
        /// stock is not changed.
        /// </summary>
        void UpdateInventoryOrRemoveLineItem(IShipment shipment, Action<ILineItem, ValidationIssue> onValidationError);

        /// <summary>
        /// Fits the lines as <see cref="UpdateInventoryOrRemoveLineItem"/> does, then reserves their quantities in
        /// the warehouse, unless the order is on hold, cancelled or completed.
        /// </summary>
        void AdjustInventoryOrRemoveLineItem(IShipment shipment, OrderStatus orderStatus, Action<ILineItem, ValidationIssue> onValidationError);
    }
}
