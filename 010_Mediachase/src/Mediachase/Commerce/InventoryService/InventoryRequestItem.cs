using System;
using EPiServer.Data.Entity;

namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// Represents an item of inventory request.
    /// </summary>
    [Serializable]
    public class InventoryRequestItem
    {
        /// <summary>
        /// Gets the index that is the key to identify the record after processing is done.
        /// </summary>
        /// <value>The index.</value>
        public virtual int ItemIndex { get; set; }
        /// <summary>
        /// Gets the type of the request.
        /// </summary>
        /// <value>The request type.</value>
        public virtual InventoryRequestType RequestType { get; set; }
        /// <summary>
        /// Gets the catalog code.
        /// </summary>
        /// <value>The catalog code.</value>
        public virtual string CatalogEntryCode { get; set; }
        /// <summary>
        /// Gets the warehouse code.
        /// </summary>
        /// <value>The warehouse code.</value>
        public virtual string WarehouseCode { get; set; }
        /// <summary>
        /// Gets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
        public virtual decimal Quantity { get; set; }
        /// <summary>
        /// Gets the operation key.
        /// </summary>
        /// <value>The operation key.</value>
        public virtual string OperationKey { get; set; }
        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public virtual object Context { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryRequestItem" /> class.
        /// </summary>
        public InventoryRequestItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryRequestItem"/> class.
        /// </summary>
        /// <param name="other">Other instance. Cannot be null.</param>
        public InventoryRequestItem(InventoryRequestItem other)
        {
            // Reject null up front, because every property of other is read below.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // This copies field by field. Context is an object reference, so the copy and the
            // original share the same context instance.
            SetAllProperties(other.ItemIndex, other.RequestType, other.CatalogEntryCode, other.WarehouseCode, other.Quantity, other.OperationKey, other.Context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryRequestItem"/> class.
        /// </summary>
        /// <param name="itemIndex">Index of the item.</param>
        /// <param name="requestType">Type of the request.</param>
        /// <param name="catalogEntryCode">The catalog code.</param>
        /// <param name="warehouseCode">The warehouse code. Can be null.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="operationKey">The operation key.</param>
        /// <param name="context">The context.</param>
        public InventoryRequestItem(int itemIndex, InventoryRequestType requestType, string catalogEntryCode, string warehouseCode, decimal quantity, string operationKey, object context)
        {
            // No values are checked here. Per the parameter docs, warehouseCode may be null, and
            // the other codes and the quantity are stored as given.
            SetAllProperties(itemIndex, requestType, catalogEntryCode, warehouseCode, quantity, operationKey, context);
        }

        /// <summary>
        /// The assignments go through the virtual property setters, so a derived class that
        /// overrides them runs its override during construction. That happens before its own
        /// constructor body.
        /// </summary>
        private void SetAllProperties(int itemIndex, InventoryRequestType requestType, string catalogEntryCode, string warehouseCode, decimal quantity, string operationKey, object context)
        {
            ItemIndex = itemIndex;
            RequestType = requestType;
            CatalogEntryCode = catalogEntryCode;
            WarehouseCode = warehouseCode;
            Quantity = quantity;
            OperationKey = operationKey;
            Context = context;
        }
    }
}
