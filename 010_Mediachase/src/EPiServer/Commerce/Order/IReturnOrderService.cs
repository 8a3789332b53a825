namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Carries a return form of a purchase order through its steps: receipt of the returned items,
    /// cancellation and exchange orders, and the discounts the return invalidates.
    /// </summary>
    public interface IReturnOrderService
    {
        /// <summary>
        /// Creates an exchange order for the first return of the purchase order that allows one, and links the return to it.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order holding the return.</param>
        /// <param name="shipment">The shipment whose shipping method and address the exchange order uses.</param>
        /// <returns>The exchange order, not saved yet.</returns>
        IPurchaseOrder CreateExchangeOrder(IPurchaseOrder purchaseOrder, IShipment shipment);

        /// <summary>
        /// Cancels the return and the exchange order created for it.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        void CancelReturn(IReturnOrderForm returnForm);

        /// <summary>
        /// Marks the returned items as received, so that the return waits to be completed.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        void AcknowledgeReceiptOfItems(IReturnOrderForm returnForm);

        /// <summary>
        /// Lists on the return form the discounts of the purchase order that no longer hold once the returned items are taken back.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <param name="returnForm">The return form.</param>
        void InvalidatePromotions(IPurchaseOrder purchaseOrder, IReturnOrderForm returnForm);
    }
}
