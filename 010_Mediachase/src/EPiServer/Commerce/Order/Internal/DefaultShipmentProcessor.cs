using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Moves shipments from awaiting inventory through released and packing to shipped, or to cancelled.
    /// A shipped or cancelled shipment is not changed again; a handoff (pickup) shipment may be completed
    /// straight from awaiting inventory.
    /// </summary>
    [ServiceConfiguration(typeof(IShipmentProcessor), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultShipmentProcessor : IShipmentProcessor
    {
        /// <inheritdoc />
        public OrderProcessingResult ReleaseShipment(IPurchaseOrder purchaseOrder, IShipment shipment)
        {
            Ensure(purchaseOrder, shipment, OrderShipmentStatus.AwaitingInventory, OrderShipmentStatus.InventoryAssigned);

            var result = new OrderProcessingResult();
            foreach (var lineItem in shipment.LineItems)
            {
                // A line that is partly backordered is released with what is in stock.
                var inventory = lineItem as ILineItemInventory;
                if (inventory != null && inventory.BackorderQuantity > 0)
                {
                    result.Result[lineItem] = new List<ValidationIssue> { ValidationIssue.AdjustedQuantityByBackorderQuantity };
                }
            }

            shipment.OrderShipmentStatus = OrderShipmentStatus.Released;
            return result;
        }

        /// <inheritdoc />
        public void AddShipmentToPicklist(IPurchaseOrder purchaseOrder, IShipment shipment, int pickListId)
        {
            Ensure(purchaseOrder, shipment, OrderShipmentStatus.Released);
            shipment.PickListId = pickListId;
            shipment.OrderShipmentStatus = OrderShipmentStatus.Packing;
        }

        /// <inheritdoc />
        public void RemoveShipmentFromPicklist(IPurchaseOrder purchaseOrder, IShipment shipment)
        {
            Ensure(purchaseOrder, shipment, OrderShipmentStatus.Packing);
            shipment.PickListId = null;
            shipment.OrderShipmentStatus = OrderShipmentStatus.Released;
        }

        /// <inheritdoc />
        public void CompleteShipment(IPurchaseOrder purchaseOrder, IShipment shipment)
        {
            // A handoff shipment is picked up at the warehouse, so it can be completed before release.
            if (ShippingManager.IsHandoffShippingMethod(shipment?.ShippingMethodName))
            {
                Ensure(purchaseOrder, shipment, OrderShipmentStatus.AwaitingInventory, OrderShipmentStatus.InventoryAssigned, OrderShipmentStatus.Released, OrderShipmentStatus.Packing);
            }
            else
            {
                Ensure(purchaseOrder, shipment, OrderShipmentStatus.Released, OrderShipmentStatus.Packing);
            }
            shipment.OrderShipmentStatus = OrderShipmentStatus.Shipped;
            purchaseOrder.OrderStatus = AllDone(purchaseOrder) ? OrderStatus.Completed : OrderStatus.PartiallyShipped;
        }

        /// <inheritdoc />
        public void CancelShipment(IPurchaseOrder purchaseOrder, IShipment shipment)
        {
            Ensure(purchaseOrder, shipment, OrderShipmentStatus.AwaitingInventory, OrderShipmentStatus.InventoryAssigned, OrderShipmentStatus.OnHold, OrderShipmentStatus.Released, OrderShipmentStatus.Packing);
            shipment.PickListId = null;
            shipment.OrderShipmentStatus = OrderShipmentStatus.Cancelled;

            // The last open shipment cancelled beside shipped ones completes the order; with none shipped
            // the caller cancels the order.
            if (AllDone(purchaseOrder) && purchaseOrder.Forms.SelectMany(f => f.Shipments).Any(s => s.OrderShipmentStatus == OrderShipmentStatus.Shipped))
            {
                purchaseOrder.OrderStatus = OrderStatus.Completed;
            }
        }

        private static bool AllDone(IPurchaseOrder purchaseOrder)
        {
            return purchaseOrder.Forms.SelectMany(f => f.Shipments).All(s => s.OrderShipmentStatus == OrderShipmentStatus.Shipped || s.OrderShipmentStatus == OrderShipmentStatus.Cancelled);
        }

        private static void Ensure(IPurchaseOrder purchaseOrder, IShipment shipment, params OrderShipmentStatus[] allowed)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException(nameof(purchaseOrder));
            }
            if (shipment == null)
            {
                throw new ArgumentNullException(nameof(shipment));
            }
            if (!allowed.Contains(shipment.OrderShipmentStatus))
            {
                throw new InvalidOperationException($"A shipment that is {shipment.OrderShipmentStatus} cannot be changed this way.");
            }
        }
    }
}
