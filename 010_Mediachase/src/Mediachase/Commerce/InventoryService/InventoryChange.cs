using System;
using EPiServer.Data.Entity;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// Represents a change of inventory records.
    /// </summary>
    [Serializable]
    public class InventoryChange : InventoryKey, IReadOnly<InventoryChange>
    {
        private decimal _purchaseAvailableChange;
        private decimal _preorderAvailableChange;
        private decimal _backorderAvailableChange;
        private decimal _purchaseRequestedChange;
        private decimal _preorderRequestedChange;
        private decimal _backorderRequestedChange;

        /// <summary>
        /// Gets the purchase available change.
        /// </summary>
        /// <value>The purchase available change.</value>
        public virtual decimal PurchaseAvailableChange
        {
            get
            {
                return _purchaseAvailableChange;
            }
            set
            {
                // Every setter checks the read-only state before writing, so a frozen instance
                // keeps its values. To change one, work on CreateWritableClone().
                ThrowIfReadOnly();
                _purchaseAvailableChange = value;
            }
        }

        /// <summary>
        /// Gets the preorder available change.
        /// </summary>
        /// <value>The preorder available change.</value>
        public virtual decimal PreorderAvailableChange
        {
            get
            {
                return _preorderAvailableChange;
            }
            set
            {
                ThrowIfReadOnly();
                _preorderAvailableChange = value;
            }
        }


        /// <summary>
        /// Gets the backorder available change.
        /// </summary>
        /// <value>The backorder available change.</value>
        public virtual decimal BackorderAvailableChange
        {
            get
            {
                return _backorderAvailableChange;
            }
            set
            {
                ThrowIfReadOnly();
                _backorderAvailableChange = value;
            }
        }

        /// <summary>
        /// Gets the purchase requested change.
        /// </summary>
        /// <value>The purchase requested change.</value>
        public virtual decimal PurchaseRequestedChange
        {
            get
            {
                return _purchaseRequestedChange;
            }
            set
            {
                ThrowIfReadOnly();
                _purchaseRequestedChange = value;
            }
        }

        /// <summary>
        /// Gets the preorder requested change.
        /// </summary>
        /// <value>The preorder requested change.</value>
        public virtual decimal PreorderRequestedChange
        {
            get
            {
                return _preorderRequestedChange;
            }
            set
            {
                ThrowIfReadOnly();
                _preorderRequestedChange = value;
            }
        }

        /// <summary>
        /// Gets the backorder requested change.
        /// </summary>
        /// <value>The backorder requested change.</value>
        public virtual decimal BackorderRequestedChange
        {
            get
            {
                return _backorderRequestedChange;
            }
            set
            {
                ThrowIfReadOnly();
                _backorderRequestedChange = value;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryChange" /> class.
        /// </summary>
        public InventoryChange()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryChange" /> class.
        /// </summary>
        /// <param name="catalogEntryCode">Catalog code, identifies catalog entry. Cannot be null.</param>
        /// <param name="warehouseCode">Warehouse code. Cannot be null.</param>
        /// <param name="purchaseAvailableChange">The purchase available change.</param>
        /// <param name="preorderAvailableChange">The preorder available change.</param>
        /// <param name="backorderAvailableChange">The backorder available change.</param>
        /// <param name="purchaseRequestedChange">The purchase requested change.</param>
        /// <param name="preorderRequestedChange">The preorder requested change.</param>
        /// <param name="backorderRequestedChange">The backorder requested change.</param>
        public InventoryChange(string catalogEntryCode, string warehouseCode, decimal purchaseAvailableChange, decimal preorderAvailableChange, decimal backorderAvailableChange, decimal purchaseRequestedChange, decimal preorderRequestedChange, decimal backorderRequestedChange)
            : base()
        {
            // False makes the new instance writable, so callers can keep setting properties after
            // construction.
            SetAllProperties(false, catalogEntryCode, warehouseCode, purchaseAvailableChange, preorderAvailableChange, backorderAvailableChange, purchaseRequestedChange, preorderRequestedChange, backorderRequestedChange);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryChange" /> class.
        /// </summary>
        /// <param name="other">Other inventory change to copy properties from. Cannot be null.</param>
        public InventoryChange(InventoryChange other)
            : base()
        {
            // The null check comes first because the copy below reads every property of other.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // The copy is always writable, even when other is read-only. CreateWritableClone
            // depends on this.
            SetAllProperties(false, other.CatalogEntryCode, other.WarehouseCode, other.PurchaseAvailableChange, other.PreorderAvailableChange, other.BackorderAvailableChange, other.PurchaseRequestedChange, other.PreorderRequestedChange, other.BackorderRequestedChange);
        }

        /// <summary>
        /// Creates the writable clone.
        /// </summary>
        /// <returns>InventoryChange.</returns>
        public InventoryChange CreateWritableClone()
        {
            // This goes through the copy constructor, so the clone is writable and independent of
            // this instance's read-only state. Its decimal values are copied.
            return new InventoryChange(this);
        }

        /// <summary>
        /// The fields are set directly rather than through the setters. This skips ThrowIfReadOnly,
        /// so the values can be filled in whatever read-only flag is passed. The flag and the key
        /// codes go to the base class.
        /// </summary>
        private void SetAllProperties(bool isReadOnly, string catalogEntryCode, string warehouseCode, decimal purchaseAvailableChange, decimal preorderAvailableChange, decimal backorderAvailableChange, decimal purchaseRequestedChange, decimal preorderRequestedChange, decimal backorderRequestedChange)
        {
            base.SetAllProperties(isReadOnly, catalogEntryCode, warehouseCode);

            // The assignment order doesn't matter, because each parameter goes only to its own
            // field. The order differs from the parameter list, so match names, not positions,
            // when editing.
            _purchaseAvailableChange = purchaseAvailableChange;
            _purchaseRequestedChange = purchaseRequestedChange;
            _preorderAvailableChange = preorderAvailableChange;
            _preorderRequestedChange = preorderRequestedChange;
            _backorderAvailableChange = backorderAvailableChange;
            _backorderRequestedChange = backorderRequestedChange;
        }
    }
}
