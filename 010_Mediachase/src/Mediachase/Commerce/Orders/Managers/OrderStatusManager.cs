using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Engine;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Reads and changes the status of orders and their shipments.
    /// </summary>
    public static class OrderStatusManager
    {
        /// <summary>
        /// Gets the status of an order group; a status not set or not known reads as null.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        public static OrderStatus GetOrderGroupStatus(OrderGroup orderGroup)
        {
            if (orderGroup == null)
            {
                throw new ArgumentNullException(nameof(orderGroup));
            }

            OrderStatus status;
            return OrderStatus.TryParse(orderGroup.Status, out status) ? status : null;
        }

        /// <summary>
        /// Gets the status of a purchase order; a status not set or not known reads as null.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        public static OrderStatus GetPurchaseOrderStatus(PurchaseOrder purchaseOrder)
        {
            return GetOrderGroupStatus(purchaseOrder);
        }

        /// <summary>
        /// Gets the status of a shipment; a status not set or not known reads as null.
        /// </summary>
        /// <param name="shipment">The shipment.</param>
        public static OrderShipmentStatus GetOrderShipmentStatus(Shipment shipment)
        {
            if (shipment == null)
            {
                throw new ArgumentNullException(nameof(shipment));
            }

            OrderShipmentStatus status;
            return OrderShipmentStatus.TryParse(shipment.Status, out status) ? status : null;
        }

        /// <summary>
        /// Cancels an order: the order and each of its shipments get the Cancelled status. The order is not saved.
        /// </summary>
        /// <param name="order">The order.</param>
        public static void CancelOrder(PurchaseOrder order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            order.Status = OrderStatus.Cancelled.ToString();
            foreach (Shipment shipment in order.OrderForms.SelectMany(form => form.Shipments))
            {
                shipment.Status = OrderShipmentStatus.Cancelled.ToString();
            }
        }

        /// <summary>
        /// Recalculates a purchase order's discounts and totals through its workflow; a failure throws. The order is
        /// not saved.
        /// </summary>
        /// <param name="orderGroup">The purchase order (or payment plan).</param>
#pragma warning disable 618 // WorkflowResults is marked obsolete
        public static WorkflowResults RecalculatePurchaseOrder(OrderGroup orderGroup)
        {
            return RecalculatePurchaseOrder(orderGroup, true, new Dictionary<string, object>());
        }

        /// <summary>
        /// Recalculates a purchase order's discounts and totals through its workflow, with parameters for it; with
        /// <paramref name="throwException"/> false a failure is reported in the results. The order is not saved.
        /// </summary>
        public static WorkflowResults RecalculatePurchaseOrder(OrderGroup orderGroup, bool throwException, Dictionary<string, object> parameters)
        {
            return OrderGroupWorkflowManager.RunWorkflow(orderGroup, OrderGroupWorkflowManager.RecalculatePurchaseOrderWorkflowName, throwException, parameters);
        }
#pragma warning restore 618

        /// <summary>
        /// Gets the status of an order group of the order API.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        public static OrderStatus GetOrderGroupStatus(EPiServer.Commerce.Order.IOrderGroup orderGroup)
        {
            if (orderGroup == null)
            {
                throw new ArgumentNullException(nameof(orderGroup));
            }

            return orderGroup.OrderStatus;
        }
    }
}
