using EPiServer.Commerce.Storage;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// A line item for returned item from a purchase order.
    /// </summary>
    public interface IReturnLineItem : ILineItem
    {
        /// <summary>
        /// Gets or sets the reference to the id of original line item from a <see cref="IPurchaseOrder"/>.
        /// </summary>
        /// <value>The original line item id.</value>
        int? OriginalLineItemId { get; set; }

        /// <summary>
        /// Gets or sets the return reason.
        /// </summary>
        /// <value>The return reason.</value>
        string ReturnReason { get; set; }
    }
}
