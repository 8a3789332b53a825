namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Moves a purchase order between its statuses: on hold, in progress and cancelled. The order is not saved.
    /// </summary>
    public interface IPurchaseOrderProcessor
    {
        /// <summary>
        /// Cancels the order and every shipment of it that is not shipped yet.
        /// </summary>
        void CancelOrder(IPurchaseOrder purchaseOrder);

        /// <summary>
        /// Puts the order and its open shipments on hold.
        /// </summary>
        void HoldOrder(IPurchaseOrder purchaseOrder);

        /// <summary>
        /// Takes the order and its shipments off hold.
        /// </summary>
        void ReleaseOrder(IPurchaseOrder purchaseOrder);
    }
}
