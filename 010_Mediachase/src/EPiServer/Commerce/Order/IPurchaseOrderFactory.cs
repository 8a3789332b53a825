using Mediachase.Commerce.Inventory;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Exposes the methods that can be used to create return or exchange orders in purchase order.
    /// </summary>
    public interface IPurchaseOrderFactory
    {
        /// <summary>
        /// Creates a return order form for an purchase order and should be used instead of create the <see cref="IReturnOrderForm"/> directly .
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns>IReturnOrderForm.</returns>
        IReturnOrderForm CreateReturnOrderForm(IPurchaseOrder purchaseOrder);

        /// <summary>
        /// Creates a return shipment based on the specified original shipment.
        /// </summary>
        /// <param name="originalShipment">The original shipment.</param>
        /// <returns>ReturnShipment.</returns>
        IShipment CreateReturnShipment(IShipment originalShipment);

        /// <summary>
        /// Creates a return line item based on the specified original line item.
        /// </summary>
        /// <param name="originalLineItem">The original line item.</param>
        /// <param name="returnQuantity">The return quantity.</param>
        /// <param name="returnReason">The return reason.</param>
        /// <returns>IReturnLineItem.</returns>
        IReturnLineItem CreateReturnLineItem(ILineItem originalLineItem, decimal returnQuantity, string returnReason);

        /// <summary>
        /// Creates an exchange payment.
        /// </summary>
        /// <returns>IPayment.</returns>
        IPayment CreateExchangePayment();
    }
}
