using Mediachase.Commerce;
using Mediachase.Commerce.Inventory;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// The item that user purchases. Variants and/or products.
    /// </summary>
    public interface ILineItem : EPiServer.Commerce.Storage.IExtendedProperties
    {
        /// <summary>
        /// Gets or sets the line item ID.
        /// </summary>
        /// <value>The line item ID.</value>
        int LineItemId { get; }

        /// <summary>
        /// Gets or sets the item code.
        /// </summary>
        /// <value>The item code.</value>
        string Code { get; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the list price.
        /// </summary>
        /// <value>The list price.</value>
        decimal PlacedPrice { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
        decimal Quantity { get; set; }

        /// <summary>
        /// Gets or sets the quantity of this line item that has been returned.
        /// </summary>
        /// <value>The return quantity.</value>
        decimal ReturnQuantity { get; set; }

        /// <summary>
        /// Gets or sets the type of the inventory tracking associated to the line item.
        /// </summary>
        /// <value>The type of the inventory tracking.</value>
        InventoryTrackingStatus InventoryTrackingStatus { get; set; }

        /// <summary>
        /// Is inventory already allocated for this line item.
        /// </summary>
        bool IsInventoryAllocated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this line item is gift.
        /// </summary>
        /// <value><c>true</c> if this line item is gift; otherwise, <c>false</c>.</value>
        bool IsGift { get; set; }

        /// <summary>
        /// Gets or sets the tax category identifier.
        /// </summary>
        /// <value>The tax category identifier.</value>
        int? TaxCategoryId { get; set; }

        /// <summary>
        /// Gets the parent order group.
        /// </summary>
        /// <value>The parent order group.</value>
        IOrderGroup ParentOrderGroup { get; }
    }
}
