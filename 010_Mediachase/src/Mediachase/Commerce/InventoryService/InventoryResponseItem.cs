using System;

namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// The outcome of one inventory request item, with the state of its record.
    /// </summary>
    [Serializable]
    public class InventoryResponseItem
    {
        /// <summary>
        /// Gets or sets the request item this responds to.
        /// </summary>
        public virtual InventoryRequestItem RequestItem { get; set; }

        /// <summary>
        /// Gets or sets the outcome.
        /// </summary>
        public virtual InventoryResponseType ResponseType { get; set; }

        /// <summary>
        /// Gets or sets further information on the outcome.
        /// </summary>
        public virtual InventoryResponseTypeInfo ResponseTypeInfo { get; set; }

        /// <summary>
        /// Gets or sets the warehouse of the record.
        /// </summary>
        public virtual string WarehouseCode { get; set; }

        /// <summary>
        /// Gets or sets the key that names the operation for a later cancel or complete.
        /// </summary>
        public virtual string OperationKey { get; set; }

        /// <summary>
        /// Gets or sets whether the record is tracked.
        /// </summary>
        public virtual bool IsTracked { get; set; }

        /// <summary>
        /// Gets or sets the quantity that can be purchased.
        /// </summary>
        public virtual decimal PurchaseAvailableQuantity { get; set; }

        /// <summary>
        /// Gets or sets the quantity that can be preordered.
        /// </summary>
        public virtual decimal PreorderAvailableQuantity { get; set; }

        /// <summary>
        /// Gets or sets the quantity that can be backordered.
        /// </summary>
        public virtual decimal BackorderAvailableQuantity { get; set; }

        /// <summary>
        /// Gets or sets the purchased quantity not yet completed.
        /// </summary>
        public virtual decimal PurchaseRequestedQuantity { get; set; }

        /// <summary>
        /// Gets or sets the preordered quantity not yet completed.
        /// </summary>
        public virtual decimal PreorderRequestedQuantity { get; set; }

        /// <summary>
        /// Gets or sets the backordered quantity not yet completed.
        /// </summary>
        public virtual decimal BackorderRequestedQuantity { get; set; }

        /// <summary>
        /// Gets or sets when purchase opens.
        /// </summary>
        public virtual DateTime PurchaseAvailableUtc { get; set; }

        /// <summary>
        /// Gets or sets when preorder opens.
        /// </summary>
        public virtual DateTime PreorderAvailableUtc { get; set; }

        /// <summary>
        /// Gets or sets when backorder opens.
        /// </summary>
        public virtual DateTime BackorderAvailableUtc { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryResponseItem" /> class.
        /// </summary>
        public InventoryResponseItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryResponseItem" /> class.
        /// </summary>
        public InventoryResponseItem(InventoryRequestItem requestItem, InventoryResponseType responseType, InventoryResponseTypeInfo responseTypeInfo, string warehouseCode, string operationKey, bool isTracked, decimal purchaseAvailableQuantity, decimal preorderAvailableQuantity, decimal backorderAvailableQuantity, decimal purchaseRequestedQuantity, decimal preorderRequestedQuantity, decimal backorderRequestedQuantity, DateTime purchaseAvailableUtc, DateTime preorderAvailableUtc, DateTime backorderAvailableUtc)
        {
            RequestItem = requestItem;
            ResponseType = responseType;
            ResponseTypeInfo = responseTypeInfo;
            WarehouseCode = warehouseCode;
            OperationKey = operationKey;
            IsTracked = isTracked;
            PurchaseAvailableQuantity = purchaseAvailableQuantity;
            PreorderAvailableQuantity = preorderAvailableQuantity;
            BackorderAvailableQuantity = backorderAvailableQuantity;
            PurchaseRequestedQuantity = purchaseRequestedQuantity;
            PreorderRequestedQuantity = preorderRequestedQuantity;
            BackorderRequestedQuantity = backorderRequestedQuantity;
            PurchaseAvailableUtc = purchaseAvailableUtc;
            PreorderAvailableUtc = preorderAvailableUtc;
            BackorderAvailableUtc = backorderAvailableUtc;
        }
    }
}
