namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Moves a shipment of a purchase order through release, pick list, packing, shipping and cancelling.
    /// The order is not saved.
    /// </summary>
    public interface IShipmentProcessor
    {
        /// <summary>
        /// Releases the shipment for picking, and reports the line items that are not fully in stock.
        /// </summary>
        OrderProcessingResult ReleaseShipment(IPurchaseOrder purchaseOrder, IShipment shipment);

        /// <summary>
        /// Puts a released shipment on a pick list, for packing.
        /// </summary>
        void AddShipmentToPicklist(IPurchaseOrder purchaseOrder, IShipment shipment, int pickListId);

        /// <summary>
        /// Takes a shipment off its pick list, back to released.
        /// </summary>
        void RemoveShipmentFromPicklist(IPurchaseOrder purchaseOrder, IShipment shipment);

        /// <summary>
        /// Marks the shipment shipped; the order is completed once all its shipments are shipped or cancelled.
        /// </summary>
        void CompleteShipment(IPurchaseOrder purchaseOrder, IShipment shipment);

        /// <summary>
        /// Cancels a shipment that is not shipped yet.
        /// </summary>
        void CancelShipment(IPurchaseOrder purchaseOrder, IShipment shipment);
    }
}
