using System;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Moves purchase orders between on hold, in progress and cancelled. A completed or cancelled order can
    /// be neither held nor cancelled; only an order on hold can be released.
    /// </summary>
    [ServiceConfiguration(typeof(IPurchaseOrderProcessor), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultPurchaseOrderProcessor : IPurchaseOrderProcessor
    {
        /// <inheritdoc />
        public void CancelOrder(IPurchaseOrder purchaseOrder)
        {
            EnsureOpen(purchaseOrder, "cancelled");
            purchaseOrder.OrderStatus = OrderStatus.Cancelled;
            foreach (var shipment in purchaseOrder.Forms.SelectMany(f => f.Shipments).Where(s => s.OrderShipmentStatus != OrderShipmentStatus.Shipped))
            {
                shipment.OrderShipmentStatus = OrderShipmentStatus.Cancelled;
            }
        }

        /// <inheritdoc />
        public void HoldOrder(IPurchaseOrder purchaseOrder)
        {
            EnsureOpen(purchaseOrder, "put on hold");
            purchaseOrder.OrderStatus = OrderStatus.OnHold;
            foreach (var shipment in purchaseOrder.Forms.SelectMany(f => f.Shipments).Where(s => s.OrderShipmentStatus != OrderShipmentStatus.Shipped && s.OrderShipmentStatus != OrderShipmentStatus.Cancelled))
            {
                shipment.OrderShipmentStatus = OrderShipmentStatus.OnHold;
            }
        }

        /// <inheritdoc />
        public void ReleaseOrder(IPurchaseOrder purchaseOrder)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException(nameof(purchaseOrder));
            }
            if (purchaseOrder.OrderStatus != OrderStatus.OnHold)
            {
                throw new InvalidOperationException("Only an order on hold can be released.");
            }

            purchaseOrder.OrderStatus = OrderStatus.InProgress;
            foreach (var shipment in purchaseOrder.Forms.SelectMany(f => f.Shipments).Where(s => s.OrderShipmentStatus == OrderShipmentStatus.OnHold))
            {
                shipment.OrderShipmentStatus = OrderShipmentStatus.AwaitingInventory;
            }
        }

        private static void EnsureOpen(IPurchaseOrder purchaseOrder, string action)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException(nameof(purchaseOrder));
            }
            if (purchaseOrder.OrderStatus == OrderStatus.Completed || purchaseOrder.OrderStatus == OrderStatus.Cancelled)
            {
                throw new InvalidOperationException($"A {purchaseOrder.OrderStatus} order cannot be {action}.");
            }
        }
    }
}
