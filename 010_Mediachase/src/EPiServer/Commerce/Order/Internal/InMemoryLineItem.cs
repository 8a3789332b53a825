using EPiServer.Commerce.Storage;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders;
using System.Collections;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// A cache aside a DAL specific implementation record.
    /// The class is optimized for easy change detection by overriding set of every property.
    /// </summary>
    public class InMemoryLineItem : ILineItem, IExtendedProperties, ILineItemDiscountAmount, IReturnLineItem, ILineItemCalculatedAmount, ILineItemInventory
    {
        /// <summary>
        /// Set by the owner to hear about price-affecting changes; when it is null, only the local
        /// tax flag is updated.
        /// </summary>
        internal InMemoryLineItemTaxAffectedPropertyChangedHandler TaxAffectedPropertyChangedHandler;

        private decimal _quantity;
        private decimal _returnQuantity;
        private decimal _placedPrice;
        private decimal _orderAmount;
        private decimal _entryAmount;
        private int? _taxCategoryId;
        private readonly bool _pricesIncludeTax;
        private IOrderGroup _parentOrderGroup;

        /// <summary>
        /// Initializes a new record of <see cref="InMemoryLineItem"/>
        /// </summary>
        public InMemoryLineItem()
        {
            Properties = new Hashtable();
        }

        /// <summary>
        /// Initializes a new instance of this class based on <see cref="ILineItem"/>.
        /// </summary>
        /// <param name="lineItem"></param>
        public InMemoryLineItem(ILineItem lineItem)
        {
            Code = lineItem.Code;
            // These go through the property setters, so IsSalesTaxUpToDate is cleared and the
            // handler fires (null at this point). The flag is overwritten later from the source
            // when it carries calculated amounts.
            LineItemDiscountAmount = lineItem.GetEntryDiscountValue();
            LineItemId = lineItem.LineItemId;
            OrderLevelDiscountAmount = lineItem.GetOrderDiscountValue();
            PlacedPrice = lineItem.PlacedPrice;
            // Setting Quantity resets IsInventoryAllocated, so that value must be copied after
            // Quantity, as it is below.
            Quantity = lineItem.Quantity;
            ReturnQuantity = lineItem.ReturnQuantity;
            InventoryTrackingStatus = lineItem.InventoryTrackingStatus;
            IsInventoryAllocated = lineItem.IsInventoryAllocated;
            IsGift = lineItem.IsGift;
            DisplayName = lineItem.DisplayName;
            // Properties are copied into a new table so edits do not leak back to the source; a
            // null source table gives an empty one.
            Properties = new Hashtable(lineItem.Properties ?? new Hashtable());
            TaxCategoryId = lineItem.TaxCategoryId;

            if (lineItem is ILineItemCalculatedAmount calculatedAmount)
            {
                ((ILineItemCalculatedAmount)this).SalesTax = calculatedAmount.SalesTax;
                ((ILineItemCalculatedAmount)this).IsSalesTaxUpToDate = calculatedAmount.IsSalesTaxUpToDate;
                _pricesIncludeTax = calculatedAmount.PricesIncludeTax;
            }
            else
            {
                // Items without calculated amounts are treated as prices without tax.
                _pricesIncludeTax = false;
            }

            if (lineItem is IReturnLineItem returnLineItem)
            {
                ((IReturnLineItem)this).OriginalLineItemId = returnLineItem.OriginalLineItemId;
                ((IReturnLineItem)this).ReturnReason = returnLineItem.ReturnReason;
            }

            _parentOrderGroup = lineItem.ParentOrderGroup;

            if (lineItem is ILineItemInventory itemInventory)
            {
                ((ILineItemInventory)this).AllowBackordersAndPreorders = itemInventory.AllowBackordersAndPreorders;
                ((ILineItemInventory)this).InStockQuantity = itemInventory.InStockQuantity;
                ((ILineItemInventory)this).BackorderQuantity = itemInventory.BackorderQuantity;
                ((ILineItemInventory)this).PreorderQuantity = itemInventory.PreorderQuantity;
                ((ILineItemInventory)this).InventoryStatus = itemInventory.InventoryStatus;
                ((ILineItemInventory)this).MaxQuantity = itemInventory.MaxQuantity;
                ((ILineItemInventory)this).MinQuantity = itemInventory.MinQuantity;
            }
        }

        /// <summary>
        /// Gets or sets the code associated with this record.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// If there is a discount amount for this line item, this property holds this value.
        /// </summary>
        public decimal LineItemDiscountAmount
        {
            get { return _entryAmount; }
            set
            {
                // Only a real change marks tax stale and notifies the handler, so assigning the
                // same value costs nothing.
                if (_entryAmount != value)
                {
                    _entryAmount = value;
                    OnTaxAffectedPropertyChanged(true, false);
                }
            }
        }

        /// <summary>
        /// The id of the lineitem
        /// </summary>
        public int LineItemId { get; set; }

        /// <summary>
        /// Gets or sets the order level discount assigned to the line item under consideration.
        /// </summary>
        public decimal OrderLevelDiscountAmount
        {
            get { return _orderAmount; }
            set
            {
                if (_orderAmount != value)
                {
                    _orderAmount = value;
                    // An order level discount change on a return item (nonzero ReturnQuantity)
                    // keeps sales tax marked up to date; shipping tax is not flagged.
                    OnTaxAffectedPropertyChanged(false, false, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the per unit placed price for a line item.
        /// </summary>
        public decimal PlacedPrice
        {
            get { return _placedPrice; }
            set
            {
                if (_placedPrice != value)
                {
                    _placedPrice = value;
                    OnTaxAffectedPropertyChanged(true, true);
                }
            }
        }

        /// <summary>
        /// Quantity of item being ordered
        /// </summary>
        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity != value)
                {
                    _quantity = value;
                    // A changed quantity means any earlier inventory allocation no longer matches,
                    // so it is cleared.
                    IsInventoryAllocated = false;
                    OnTaxAffectedPropertyChanged(true, true);
                }
            }
        }

        /// <summary>
        /// Name of the line item.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The quantity being returned (used by returns only)
        /// </summary>
        public decimal ReturnQuantity
        {
            get { return _returnQuantity; }
            set
            {
                if (_returnQuantity != value)
                {
                    _returnQuantity = value;
                    OnTaxAffectedPropertyChanged(true, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value representing whether the line item should be treated as a gift.
        /// </summary>
        public bool IsGift { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this line item is shipping or not.
        /// </summary>
        public InventoryTrackingStatus InventoryTrackingStatus { get; set; }

        /// <summary>
        /// Gets or sets whether line item inventories have been commited by external inventory source.
        /// </summary>
        public bool IsInventoryAllocated { get; set; }

        /// <summary>
        /// Gets details object associated with this line item.
        /// </summary>
        public Hashtable Properties { get; }

        /// <summary>
        /// Gets or sets the constant that indicates which tax category this line item belongs to.
        /// </summary>
        public int? TaxCategoryId
        {
            get { return _taxCategoryId; }
            set
            {
                if (_taxCategoryId != value)
                {
                    _taxCategoryId = value;

                    // Only shipping tax needs recalculating; shipping cost does not depend on the
                    // tax category.
                    OnTaxAffectedPropertyChanged(true);
                }
            }
        }

        #region ILineItemInventories

        /// <summary>
        /// Gets or sets a value indicating whether this instance is backorderable or preorderable.
        /// </summary>
        /// <value><c>true</c> if this instance is backorderable or preorderable; otherwise, <c>false</c>.</value>
        bool ILineItemInventory.AllowBackordersAndPreorders { get; set; }

        /// <summary>
        /// Gets or sets the total number of item that are on stock.
        /// </summary>
        /// <value>The total number of item that are on stock.</value>
        decimal ILineItemInventory.InStockQuantity { get; set; }

        /// <summary>
        /// Gets or sets the backorder quantity.
        /// </summary>
        /// <value>The backorder quantity.</value>
        decimal ILineItemInventory.BackorderQuantity { get; set; }

        /// <summary>
        /// Gets or sets the preorder quantity.
        /// </summary>
        /// <value>The preorder quantity.</value>
        decimal ILineItemInventory.PreorderQuantity { get; set; }

        /// <summary>
        /// Gets or sets the inventory status.
        /// </summary>
        /// <value>The inventory status.</value>
        int ILineItemInventory.InventoryStatus { get; set; }

        /// <summary>
        /// Gets or sets the maximum amount that a user can add
        /// </summary>
        /// <value>Maximum amount that a user can add.</value>
        decimal ILineItemInventory.MaxQuantity { get; set; }

        /// <summary>
        /// Gets or sets the minimum amount that a user can add
        /// </summary>
        /// <value>Minimum amount that a user can add.</value>
        decimal ILineItemInventory.MinQuantity { get; set; }
        #endregion

        decimal ILineItemDiscountAmount.EntryAmount
        {
            get
            {
                return LineItemDiscountAmount;
            }
            set
            {
                LineItemDiscountAmount = value;
            }
        }

        decimal ILineItemDiscountAmount.OrderAmount
        {
            get
            {
                return OrderLevelDiscountAmount;
            }
            set
            {
                OrderLevelDiscountAmount = value;
            }
        }

        int? IReturnLineItem.OriginalLineItemId { get; set; }

        string IReturnLineItem.ReturnReason { get; set; }

        decimal ILineItemCalculatedAmount.SalesTax { get; set; }

        bool ILineItemCalculatedAmount.IsSalesTaxUpToDate { get; set; }

        private void OnTaxAffectedPropertyChanged(bool needUpdateShippingTax = true, bool needUpdateShippingCost = false, bool updatedOrderLevelDiscountAmount = false)
        {
            // Sales tax is marked stale on every change except an order level discount change on a
            // line that is being returned.
            if (!updatedOrderLevelDiscountAmount || ReturnQuantity == decimal.Zero)
            {
                ((ILineItemCalculatedAmount)this).IsSalesTaxUpToDate = false;
            }
            TaxAffectedPropertyChangedHandler?.Invoke(needUpdateShippingTax, needUpdateShippingCost);
        }

        /// <summary>
        /// PricesIncludeTax indicates whether the prices passed to the pricing methods of this line item include tax or not.
        /// </summary>
        public bool PricesIncludeTax { get { return _pricesIncludeTax; } }

        public IOrderGroup ParentOrderGroup { get { return _parentOrderGroup; } }

        /// <summary>
        /// Used by the builder to attach the item to its order group, because ParentOrderGroup has
        /// no setter.
        /// </summary>
        internal void SetParentOrderGroup(IOrderGroup orderGroup)
        {
            _parentOrderGroup = orderGroup;
        }
    }
}
