using System;
using System.Data;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Commerce.Inventory;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A line item of an order form: the catalog entry, its quantity and prices, and, on a return form, the
    /// returned quantity.
    /// </summary>
    /// <remarks>Kept in LineItemBase.cs, since LineItem.cs holds the left-out copy of the interface.</remarks>
    [Serializable]
    public class LineItem : OrderStorageBase, ILineItem, IReturnLineItem, ILineItemDiscountAmount, ILineItemCalculatedAmount, ILineItemInventory
    {
        #region Field names
        internal const string LineItemIdField = "LineItemId";
        internal const string OrderFormIdField = "OrderFormId";
        internal const string OrderGroupIdField = "OrderGroupId";
        internal const string CatalogField = "Catalog";
        internal const string CatalogNodeField = "CatalogNode";
        internal const string ParentCatalogEntryIdField = "ParentCatalogEntryId";
        internal const string CodeField = "CatalogEntryId";
        internal const string DisplayNameField = "DisplayName";
        internal const string DescriptionField = "Description";
        internal const string QuantityField = "Quantity";
        internal const string PlacedPriceField = "PlacedPrice";
        internal const string ListPriceField = "ListPrice";
        internal const string ExtendedPriceField = "ExtendedPrice";
        internal const string LineItemDiscountAmountField = "LineItemDiscountAmount";
        internal const string OrderLevelDiscountAmountField = "OrderLevelDiscountAmount";
        internal const string ShippingAddressIdField = "ShippingAddressId";
        internal const string ShippingMethodIdField = "ShippingMethodId";
        internal const string ShippingMethodNameField = "ShippingMethodName";
        internal const string ReturnQuantityField = "ReturnQuantity";
        internal const string ReturnReasonField = "ReturnReason";
        internal const string OrigLineItemIdField = "OrigLineItemId";
        internal const string InventoryStatusField = "InventoryStatus";
        internal const string IsInventoryAllocatedField = "IsInventoryAllocated";
        internal const string IsGiftField = "IsGift";
        internal const string TaxCategoryIdField = "TaxCategoryId";
        internal const string WarehouseCodeField = "WarehouseCode";
        internal const string MinQuantityField = "MinQuantity";
        internal const string MaxQuantityField = "MaxQuantity";
        internal const string AllowBackordersAndPreordersField = "AllowBackordersAndPreorders";
        internal const string InStockQuantityField = "InStockQuantity";
        internal const string BackorderQuantityField = "BackorderQuantity";
        internal const string PreorderQuantityField = "PreorderQuantity";
        internal const string SalesTaxField = "SalesTax";
        #endregion

        private OrderForm _parent;
        private OrderGroup _parentOrderGroup;
        private LineItemDiscountCollection _discounts;
        private bool _isSalesTaxUpToDate;
        private static int _newLineItemId;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LineItem"/> class of the configured meta class.
        /// </summary>
        public LineItem() : this(OrderContext.Current.LineItemMetaClass)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineItem"/> class of the given meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        protected LineItem(MetaClass metaClass) : base(metaClass)
        {
            this[LineItemIdField] = NewLineItemId();
        }

        /// <summary>
        /// Loads a line item from a data reader row.
        /// </summary>
        protected LineItem(MetaClass metaClass, IDataReader reader) : base(metaClass, reader)
        {
        }

        protected LineItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the line item id: until it is saved, a negative id of its own, as the order views tell an unsaved line item
        /// (a new return line item) from a saved one.
        /// </summary>
        public int LineItemId
        {
            get { return GetInt(LineItemIdField); }
        }

        /// <summary>
        /// Gets or sets the id of the order form.
        /// </summary>
        public int OrderFormId
        {
            get { return GetInt(OrderFormIdField); }
            set { this[OrderFormIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the id of the order group.
        /// </summary>
        public int OrderGroupId
        {
            get { return GetInt(OrderGroupIdField); }
            set { this[OrderGroupIdField] = value; }
        }

        /// <summary>
        /// Gets the order form the line item belongs to.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public OrderForm Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets or sets the catalog name.
        /// </summary>
        public string Catalog
        {
            get { return GetString(CatalogField); }
            set { this[CatalogField] = value; }
        }

        /// <summary>
        /// Gets or sets the catalog node code.
        /// </summary>
        public string CatalogNode
        {
            get { return GetString(CatalogNodeField); }
            set { this[CatalogNodeField] = value; }
        }

        /// <summary>
        /// Gets or sets the code of the parent catalog entry.
        /// </summary>
        public string ParentCatalogEntryId
        {
            get { return GetString(ParentCatalogEntryIdField); }
            set { this[ParentCatalogEntryIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the catalog entry code.
        /// </summary>
        public string Code
        {
            get { return GetString(CodeField); }
            set { this[CodeField] = value; }
        }

        /// <summary>
        /// Gets or sets the catalog entry code; the same as <see cref="Code"/>.
        /// </summary>
        public string CatalogEntryId
        {
            get { return Code; }
            set { Code = value; }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName
        {
            get { return GetString(DisplayNameField); }
            set { this[DisplayNameField] = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get { return GetString(DescriptionField); }
            set { this[DescriptionField] = value; }
        }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        public decimal Quantity
        {
            get { return GetDecimal(QuantityField); }
            set { SetTaxAffecting(QuantityField, value); }
        }

        /// <summary>
        /// Gets or sets the quantity before the last change.
        /// </summary>
        public decimal OldQuantity
        {
            get { return GetDecimal("OldQuantity"); }
            set { this["OldQuantity"] = value; }
        }

        /// <summary>
        /// Gets or sets the price the item was placed at.
        /// </summary>
        public decimal PlacedPrice
        {
            get { return GetDecimal(PlacedPriceField); }
            set { SetTaxAffecting(PlacedPriceField, value); }
        }

        /// <summary>
        /// Gets or sets the list price.
        /// </summary>
        public decimal ListPrice
        {
            get { return GetDecimal(ListPriceField); }
            set { this[ListPriceField] = value; }
        }

        /// <summary>
        /// Gets or sets the extended price.
        /// </summary>
        public decimal ExtendedPrice
        {
            get { return GetDecimal(ExtendedPriceField); }
            set { this[ExtendedPriceField] = value; }
        }

        /// <summary>
        /// Gets or sets the discount of the entry itself.
        /// </summary>
        public decimal LineItemDiscountAmount
        {
            get { return GetDecimal(LineItemDiscountAmountField); }
            set { SetTaxAffecting(LineItemDiscountAmountField, value); }
        }

        /// <summary>
        /// Gets or sets the share of the order discounts.
        /// </summary>
        public decimal OrderLevelDiscountAmount
        {
            get { return GetDecimal(OrderLevelDiscountAmountField); }
            set { SetTaxAffecting(OrderLevelDiscountAmountField, value); }
        }

        /// <summary>
        /// Gets or sets the name of the shipping address.
        /// </summary>
        public string ShippingAddressId
        {
            get { return GetString(ShippingAddressIdField); }
            set { this[ShippingAddressIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the shipping method id.
        /// </summary>
        public Guid ShippingMethodId
        {
            get { return GetGuid(ShippingMethodIdField); }
            set { this[ShippingMethodIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the shipping method name.
        /// </summary>
        public string ShippingMethodName
        {
            get { return GetString(ShippingMethodNameField); }
            set { this[ShippingMethodNameField] = value; }
        }

        /// <summary>
        /// Gets or sets the returned quantity.
        /// </summary>
        public decimal ReturnQuantity
        {
            get { return GetDecimal(ReturnQuantityField); }
            set { this[ReturnQuantityField] = value; }
        }

        /// <summary>
        /// Gets or sets the return reason.
        /// </summary>
        public string ReturnReason
        {
            get { return GetString(ReturnReasonField); }
            set { this[ReturnReasonField] = value; }
        }

        /// <summary>
        /// Gets or sets the id of the line item a return line item returns.
        /// </summary>
        public int? OrigLineItemId
        {
            get { return GetNullableInt(OrigLineItemIdField); }
            set { this[OrigLineItemIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the inventory status.
        /// </summary>
        public int InventoryStatus
        {
            get { return GetInt(InventoryStatusField); }
            set { this[InventoryStatusField] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether inventory is allocated for the item.
        /// </summary>
        public bool IsInventoryAllocated
        {
            get { return GetBool(IsInventoryAllocatedField); }
            set { this[IsInventoryAllocatedField] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is a gift.
        /// </summary>
        public bool IsGift
        {
            get { return GetBool(IsGiftField); }
            set { this[IsGiftField] = value; }
        }

        /// <summary>
        /// Gets or sets the warehouse code.
        /// </summary>
        public string WarehouseCode
        {
            get { return GetString(WarehouseCodeField); }
            set { this[WarehouseCodeField] = value; }
        }

        /// <summary>
        /// Gets or sets the minimum quantity.
        /// </summary>
        public decimal MinQuantity
        {
            get { return GetDecimal(MinQuantityField); }
            set { this[MinQuantityField] = value; }
        }

        /// <summary>
        /// Gets or sets the maximum quantity.
        /// </summary>
        public decimal MaxQuantity
        {
            get { return GetDecimal(MaxQuantityField); }
            set { this[MaxQuantityField] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether backorders and preorders are allowed.
        /// </summary>
        public bool AllowBackordersAndPreorders
        {
            get { return GetBool(AllowBackordersAndPreordersField); }
            set { this[AllowBackordersAndPreordersField] = value; }
        }

        /// <summary>
        /// Gets or sets the quantity in stock.
        /// </summary>
        public decimal InStockQuantity
        {
            get { return GetDecimal(InStockQuantityField); }
            set { this[InStockQuantityField] = value; }
        }

        /// <summary>
        /// Gets or sets the backorder quantity.
        /// </summary>
        public decimal BackorderQuantity
        {
            get { return GetDecimal(BackorderQuantityField); }
            set { this[BackorderQuantityField] = value; }
        }

        /// <summary>
        /// Gets or sets the preorder quantity.
        /// </summary>
        public decimal PreorderQuantity
        {
            get { return GetDecimal(PreorderQuantityField); }
            set { this[PreorderQuantityField] = value; }
        }

        /// <summary>
        /// Gets the order group the line item belongs to, through its form or as set by a builder.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public IOrderGroup ParentOrderGroup
        {
            get { return (IOrderGroup)_parent?.Parent ?? _parentOrderGroup; }
        }
        /// <summary>
        /// Gets the discounts.
        /// </summary>
        [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
        public LineItemDiscountCollection Discounts
        {
            get { return _discounts ?? (_discounts = new LineItemDiscountCollection(this)); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the table the line item is stored in.
        /// </summary>
        protected override string StorageTableName
        {
            get { return "LineItem"; }
        }

        /// <summary>
        /// Gets the identity field of the storage table.
        /// </summary>
        protected override string StorageIdField
        {
            get { return LineItemIdField; }
        }

        /// <summary>
        /// Sets a field the sales tax depends on; the tax worked out before is then out of date.
        /// </summary>
        private void SetTaxAffecting(string field, object value)
        {
            this[field] = value;
            _isSalesTaxUpToDate = false;
        }

        /// <summary>
        /// Gives the next id of an unsaved line item: -1, -2, and so on.
        /// </summary>
        private static int NewLineItemId()
        {
            return System.Threading.Interlocked.Decrement(ref _newLineItemId);
        }

        /// <summary>
        /// Points the line item at its order form.
        /// </summary>
        internal void SetParent(OrderForm form)
        {
            _parent = form;
        }

        /// <summary>
        /// Sets the order group of a line item not yet in a form.
        /// </summary>
        internal void SetParentOrderGroup(OrderGroup orderGroup)
        {
            _parentOrderGroup = orderGroup;
        }

        /// <summary>
        /// Copies the line item with its own copies of the discounts.
        /// </summary>
        protected override object DeepCloneImplementation()
        {
            var copy = (LineItem)base.DeepCloneImplementation();
            copy._discounts = null;
            if (_discounts != null)
            {
                foreach (var discount in _discounts)
                {
                    copy.Discounts.Add((LineItemDiscount)discount.Copy());
                }
            }
            return copy;
        }

        /// <summary>
        /// Marks the line item as not saved yet, so that saving inserts a copy of it; the copy has no quantity change
        /// of its own yet.
        /// </summary>
        internal override void MarkAsNew()
        {
            base.MarkAsNew();
            this[LineItemIdField] = NewLineItemId();
            OldQuantity = 0;
        }

        /// <summary>
        /// Saves the line item under its form.
        /// </summary>
        public override void AcceptChanges()
        {
            if (_parent != null)
            {
                OrderFormId = _parent.OrderFormId;
                OrderGroupId = _parent.OrderGroupId;
            }
            base.AcceptChanges();
        }
        #endregion

        #region ILineItem Members
        InventoryTrackingStatus ILineItem.InventoryTrackingStatus
        {
            get { return (InventoryTrackingStatus)InventoryStatus; }
            set { InventoryStatus = (int)value; }
        }

        int? ILineItem.TaxCategoryId
        {
            get { return GetNullableInt(TaxCategoryIdField); }
            set { SetTaxAffecting(TaxCategoryIdField, value); }
        }
        #endregion

        #region IReturnLineItem Members
        int? IReturnLineItem.OriginalLineItemId
        {
            get { return OrigLineItemId; }
            set { OrigLineItemId = value; }
        }
        #endregion

        #region ILineItemDiscountAmount Members
        decimal ILineItemDiscountAmount.EntryAmount
        {
            get { return LineItemDiscountAmount; }
            set { LineItemDiscountAmount = value; }
        }

        decimal ILineItemDiscountAmount.OrderAmount
        {
            get { return OrderLevelDiscountAmount; }
            set { OrderLevelDiscountAmount = value; }
        }
        #endregion

        #region ILineItemCalculatedAmount Members
        bool ILineItemCalculatedAmount.IsSalesTaxUpToDate
        {
            get { return _isSalesTaxUpToDate; }
            set { _isSalesTaxUpToDate = value; }
        }

        decimal ILineItemCalculatedAmount.SalesTax
        {
            get { return GetDecimal(SalesTaxField); }
            set { this[SalesTaxField] = value; }
        }

        bool ILineItemCalculatedAmount.PricesIncludeTax
        {
            get { return ParentOrderGroup != null && ParentOrderGroup.PricesIncludeTax; }
        }
        #endregion

        /// <summary>
        /// Gets or sets the state the back office gives the line item (New, Processed, Ordered, ItemSent, ...); null
        /// when none is set. It is saved with the line item.
        /// </summary>
        public string Status
        {
            get { return GetString("Status"); }
            set { this["Status"] = value; }
        }
    }
}
