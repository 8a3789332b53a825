using System;
using System.Linq;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// What may be done with a purchase order and its shipments now: the statuses that
    /// <see cref="IPurchaseOrderProcessor"/> and <see cref="IShipmentProcessor"/> accept for each change.
    /// </summary>
    public static class IPurchaseOrderExtensions
    {
        /// <summary>
        /// An order that is neither on hold, completed nor cancelled can be put on hold.
        /// </summary>
        public static bool CanBePutOnHold(this IPurchaseOrder purchaseOrder)
        {
            return IsOpen(purchaseOrder) && purchaseOrder.OrderStatus != OrderStatus.OnHold;
        }

        /// <summary>
        /// An order group that is neither completed nor cancelled can be cancelled.
        /// </summary>
        public static bool CanBeCancelled(this IOrderGroup orderGroup)
        {
            return IsOpen(orderGroup);
        }

        /// <summary>
        /// A shipment awaiting inventory or with inventory assigned can be released while its order is open and not on hold.
        /// </summary>
        public static bool CanReleaseShipment(this IPurchaseOrder purchaseOrder, IShipment shipment)
        {
            return IsActive(purchaseOrder) && shipment.OrderShipmentStatus.IsReleaseable();
        }

        /// <summary>
        /// A released or packing shipment can be completed while its order is open and not on hold; a handoff
        /// (pickup) shipment also before it is released.
        /// </summary>
        public static bool CanCompleteShipment(this IPurchaseOrder purchaseOrder, IShipment shipment)
        {
            var status = shipment.OrderShipmentStatus;
            return IsActive(purchaseOrder)
                && (status == OrderShipmentStatus.Released || status == OrderShipmentStatus.Packing
                    || (ShippingManager.IsHandoffShippingMethod(shipment.ShippingMethodName) && status.IsReleaseable()));
        }

        /// <summary>
        /// A shipment that is not shipped or cancelled can be cancelled while its order is open and not on hold.
        /// </summary>
        public static bool CanCancelShipment(this IPurchaseOrder purchaseOrder, IShipment shipment)
        {
            var status = shipment.OrderShipmentStatus;
            return IsActive(purchaseOrder) && status != OrderShipmentStatus.Shipped && status != OrderShipmentStatus.Cancelled;
        }

        /// <summary>
        /// Only a shipped shipment can be returned.
        /// </summary>
        public static bool CanReturnShipment(this IPurchaseOrder purchaseOrder, IShipment shipment)
        {
            return shipment.OrderShipmentStatus == OrderShipmentStatus.Shipped;
        }

        /// <summary>
        /// Tells whether the processed payments, less the processed credits, cover the order total.
        /// </summary>
        public static bool IsPaid(this IPurchaseOrder purchaseOrder)
        {
            var processed = purchaseOrder.Forms.SelectMany(f => f.Payments)
                .Where(p => p.Status == PaymentStatus.Processed.ToString()).ToList();
            var paid = processed.Where(p => p.TransactionType != TransactionType.Credit.ToString() && p.TransactionType != TransactionType.Void.ToString()).Sum(p => p.Amount)
                - processed.Where(p => p.TransactionType == TransactionType.Credit.ToString()).Sum(p => p.Amount);
            return paid >= purchaseOrder.GetTotal().Amount;
        }

        /// <summary>
        /// A released shipment can be packed, that is added to a pick list.
        /// </summary>
        public static bool CanBePacked(this IShipment shipment)
        {
            return shipment.OrderShipmentStatus == OrderShipmentStatus.Released;
        }

        /// <summary>
        /// Tells whether a return of the order waits for its items to come back.
        /// </summary>
        public static bool HasAwaitingStockReturns(this IPurchaseOrder purchaseOrder)
        {
            return purchaseOrder.ReturnForms.Any(f => f.Status == ReturnFormStatus.AwaitingStockReturn);
        }

        /// <summary>
        /// Tells whether a return of the order has its items back and waits to be completed.
        /// </summary>
        public static bool HasAwaitingReturnCompletable(this IPurchaseOrder purchaseOrder)
        {
            return purchaseOrder.ReturnForms.Any(f => f.Status == ReturnFormStatus.AwaitingCompletion);
        }

        /// <summary>
        /// The return forms of the order that are not canceled.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<IReturnOrderForm> GetActiveReturnForms(this IPurchaseOrder purchaseOrder)
        {
            return purchaseOrder.ReturnForms.Where(f => f.Status != ReturnFormStatus.Canceled);
        }

        private static bool IsOpen(IOrderGroup orderGroup)
        {
            return orderGroup.OrderStatus != OrderStatus.Completed && orderGroup.OrderStatus != OrderStatus.Cancelled;
        }

        private static bool IsActive(IPurchaseOrder purchaseOrder)
        {
            return IsOpen(purchaseOrder) && purchaseOrder.OrderStatus != OrderStatus.OnHold;
        }
    }
}
