using System;
using EPiServer.Data.Entity;

namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// The stock of one catalog entry in one warehouse.
    /// </summary>
    [Serializable]
    public class InventoryRecord : InventoryKey, IReadOnly<InventoryRecord>
    {
        private bool _isTracked;
        private decimal _purchaseAvailableQuantity;
        private decimal _preorderAvailableQuantity;
        private decimal _backorderAvailableQuantity;
        private decimal _purchaseRequestedQuantity;
        private decimal _preorderRequestedQuantity;
        private decimal _backorderRequestedQuantity;
        private DateTime _purchaseAvailableUtc;
        private DateTime _preorderAvailableUtc;
        private DateTime _backorderAvailableUtc;
        private decimal _additionalQuantity;
        private decimal _reorderMinQuantity;

        /// <summary>
        /// Gets or sets whether the quantities are tracked.
        /// </summary>
        public virtual bool IsTracked
        {
            get
            {
                return _isTracked;
            }
            set
            {
                ThrowIfReadOnly();
                _isTracked = value;
            }
        }

        /// <summary>
        /// Gets or sets the quantity that can be purchased.
        /// </summary>
        public virtual decimal PurchaseAvailableQuantity
        {
            get
            {
                return _purchaseAvailableQuantity;
            }
            set
            {
                ThrowIfReadOnly();
                _purchaseAvailableQuantity = value;
            }
        }

        /// <summary>
        /// Gets or sets the quantity that can be preordered.
        /// </summary>
        public virtual decimal PreorderAvailableQuantity
        {
            get
            {
                return _preorderAvailableQuantity;
            }
            set
            {
                ThrowIfReadOnly();
                _preorderAvailableQuantity = value;
            }
        }

        /// <summary>
        /// Gets or sets the quantity that can be backordered.
        /// </summary>
        public virtual decimal BackorderAvailableQuantity
        {
            get
            {
                return _backorderAvailableQuantity;
            }
            set
            {
                ThrowIfReadOnly();
                _backorderAvailableQuantity = value;
            }
        }

        /// <summary>
        /// Gets or sets the purchased quantity not yet completed.
        /// </summary>
        public virtual decimal PurchaseRequestedQuantity
        {
            get
            {
                return _purchaseRequestedQuantity;
            }
            set
            {
                ThrowIfReadOnly();
                _purchaseRequestedQuantity = value;
            }
        }

        /// <summary>
        /// Gets or sets the preordered quantity not yet completed.
        /// </summary>
        public virtual decimal PreorderRequestedQuantity
        {
            get
            {
                return _preorderRequestedQuantity;
            }
            set
            {
                ThrowIfReadOnly();
                _preorderRequestedQuantity = value;
            }
        }

        /// <summary>
        /// Gets or sets the backordered quantity not yet completed.
        /// </summary>
        public virtual decimal BackorderRequestedQuantity
        {
            get
            {
                return _backorderRequestedQuantity;
            }
            set
            {
                ThrowIfReadOnly();
                _backorderRequestedQuantity = value;
            }
        }

        /// <summary>
        /// Gets or sets when purchase opens.
        /// </summary>
        public virtual DateTime PurchaseAvailableUtc
        {
            get
            {
                return _purchaseAvailableUtc;
            }
            set
            {
                ThrowIfReadOnly();
                _purchaseAvailableUtc = value;
            }
        }

        /// <summary>
        /// Gets or sets when preorder opens.
        /// </summary>
        public virtual DateTime PreorderAvailableUtc
        {
            get
            {
                return _preorderAvailableUtc;
            }
            set
            {
                ThrowIfReadOnly();
                _preorderAvailableUtc = value;
            }
        }

        /// <summary>
        /// Gets or sets when backorder opens.
        /// </summary>
        public virtual DateTime BackorderAvailableUtc
        {
            get
            {
                return _backorderAvailableUtc;
            }
            set
            {
                ThrowIfReadOnly();
                _backorderAvailableUtc = value;
            }
        }

        /// <summary>
        /// Gets or sets the reserved quantity kept apart from the purchase quantity.
        /// </summary>
        public virtual decimal AdditionalQuantity
        {
            get
            {
                return _additionalQuantity;
            }
            set
            {
                ThrowIfReadOnly();
                _additionalQuantity = value;
            }
        }

        /// <summary>
        /// Gets or sets the quantity below which stock should be reordered.
        /// </summary>
        public virtual decimal ReorderMinQuantity
        {
            get
            {
                return _reorderMinQuantity;
            }
            set
            {
                ThrowIfReadOnly();
                _reorderMinQuantity = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryRecord" /> class.
        /// </summary>
        public InventoryRecord()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryRecord" /> class.
        /// </summary>
        public InventoryRecord(string catalogEntryCode, string warehouseCode, bool isTracked, decimal purchaseAvailableQuantity, decimal preorderAvailableQuantity, decimal backorderAvailableQuantity, decimal purchaseRequestedQuantity, decimal preorderRequestedQuantity, decimal backorderRequestedQuantity, DateTime purchaseAvailableUtc, DateTime preorderAvailableUtc, DateTime backorderAvailableUtc, decimal additionalQuantity, decimal reorderMinQuantity)
            : base(catalogEntryCode, warehouseCode)
        {
            _isTracked = isTracked;
            _purchaseAvailableQuantity = purchaseAvailableQuantity;
            _preorderAvailableQuantity = preorderAvailableQuantity;
            _backorderAvailableQuantity = backorderAvailableQuantity;
            _purchaseRequestedQuantity = purchaseRequestedQuantity;
            _preorderRequestedQuantity = preorderRequestedQuantity;
            _backorderRequestedQuantity = backorderRequestedQuantity;
            _purchaseAvailableUtc = purchaseAvailableUtc;
            _preorderAvailableUtc = preorderAvailableUtc;
            _backorderAvailableUtc = backorderAvailableUtc;
            _additionalQuantity = additionalQuantity;
            _reorderMinQuantity = reorderMinQuantity;
        }

        /// <summary>
        /// Initializes a writable copy of another record.
        /// </summary>
        /// <param name="other">The record to copy. Cannot be null.</param>
        public InventoryRecord(InventoryRecord other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            SetAllProperties(false, other.CatalogEntryCode, other.WarehouseCode);
            _isTracked = other.IsTracked;
            _purchaseAvailableQuantity = other.PurchaseAvailableQuantity;
            _preorderAvailableQuantity = other.PreorderAvailableQuantity;
            _backorderAvailableQuantity = other.BackorderAvailableQuantity;
            _purchaseRequestedQuantity = other.PurchaseRequestedQuantity;
            _preorderRequestedQuantity = other.PreorderRequestedQuantity;
            _backorderRequestedQuantity = other.BackorderRequestedQuantity;
            _purchaseAvailableUtc = other.PurchaseAvailableUtc;
            _preorderAvailableUtc = other.PreorderAvailableUtc;
            _backorderAvailableUtc = other.BackorderAvailableUtc;
            _additionalQuantity = other.AdditionalQuantity;
            _reorderMinQuantity = other.ReorderMinQuantity;
        }

        /// <summary>
        /// Gets whether backorders are open on the given date; like a purchase, a backorder also
        /// waits for purchase to open.
        /// </summary>
        public bool CanBackorder(DateTime dateUtc)
        {
            return dateUtc >= PurchaseAvailableUtc && dateUtc >= BackorderAvailableUtc;
        }

        /// <summary>
        /// Gets whether preorders are open on the given date.
        /// </summary>
        public bool CanPreorder(DateTime dateUtc)
        {
            return dateUtc >= PreorderAvailableUtc;
        }

        /// <summary>
        /// Creates a writable copy.
        /// </summary>
        public InventoryRecord CreateWritableClone()
        {
            return new InventoryRecord(this);
        }

        /// <summary>
        /// Gets whether the other is a record of the same key with the same flag, quantities and dates, so that a
        /// changed copy of a record is told apart from it (the back office saves an entry's stock only then).
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as InventoryRecord;
            return other != null && base.Equals(other) && _isTracked == other._isTracked
                && _purchaseAvailableQuantity == other._purchaseAvailableQuantity && _preorderAvailableQuantity == other._preorderAvailableQuantity
                && _backorderAvailableQuantity == other._backorderAvailableQuantity && _purchaseRequestedQuantity == other._purchaseRequestedQuantity
                && _preorderRequestedQuantity == other._preorderRequestedQuantity && _backorderRequestedQuantity == other._backorderRequestedQuantity
                && _purchaseAvailableUtc == other._purchaseAvailableUtc && _preorderAvailableUtc == other._preorderAvailableUtc
                && _backorderAvailableUtc == other._backorderAvailableUtc && _additionalQuantity == other._additionalQuantity
                && _reorderMinQuantity == other._reorderMinQuantity;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
