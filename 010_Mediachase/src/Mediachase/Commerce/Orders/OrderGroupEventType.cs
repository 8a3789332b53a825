namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The kind of order group an order group event is about.
    /// </summary>
    public enum OrderGroupEventType
    {
        /// <summary>
        /// A purchase order.
        /// </summary>
        PurchaseOrder
    }
}
