using System;
using System.Collections.Generic;
using EPiServer.Data.Entity;

namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// Identifies inventory by catalog entry code and warehouse code. A partial key leaves one of
    /// the codes empty and matches every record with the other code.
    /// </summary>
    [Serializable]
    public class InventoryKey : IReadOnly
    {
        private string _catalogEntryCode;
        private string _warehouseCode;

        /// <summary>
        /// Compares full keys; both codes are compared ignoring case.
        /// </summary>
        public static readonly IEqualityComparer<InventoryKey> KeyComparer = new CodeComparer(false);

        /// <summary>
        /// Compares partial keys; both codes are compared ignoring case, and a null code equals an
        /// empty one.
        /// </summary>
        public static readonly IEqualityComparer<InventoryKey> PartialKeyComparer = new CodeComparer(true);

        /// <summary>
        /// Gets or sets the catalog entry code.
        /// </summary>
        public virtual string CatalogEntryCode
        {
            get
            {
                return _catalogEntryCode;
            }
            set
            {
                ThrowIfReadOnly();
                _catalogEntryCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the warehouse code.
        /// </summary>
        public virtual string WarehouseCode
        {
            get
            {
                return _warehouseCode;
            }
            set
            {
                ThrowIfReadOnly();
                _warehouseCode = value;
            }
        }

        /// <summary>
        /// Gets whether the key is locked against changes.
        /// </summary>
        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryKey" /> class.
        /// </summary>
        public InventoryKey()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryKey" /> class.
        /// </summary>
        /// <param name="catalogEntryCode">The catalog entry code.</param>
        /// <param name="warehouseCode">The warehouse code.</param>
        public InventoryKey(string catalogEntryCode, string warehouseCode)
        {
            SetAllProperties(false, catalogEntryCode, warehouseCode);
        }

        /// <summary>
        /// Locks the key against changes.
        /// </summary>
        public void MakeReadOnly()
        {
            IsReadOnly = true;
        }

        /// <summary>
        /// Makes a writable copy of the same type.
        /// </summary>
        object IReadOnly.CreateWritableClone()
        {
            var clone = (InventoryKey)MemberwiseClone();
            clone.IsReadOnly = false;
            return clone;
        }

        /// <summary>
        /// Sets the fields without the read-only check.
        /// </summary>
        protected void SetAllProperties(bool isReadOnly, string catalogEntryCode, string warehouseCode)
        {
            _catalogEntryCode = catalogEntryCode;
            _warehouseCode = warehouseCode;
            IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// Throws when the key is read-only.
        /// </summary>
        protected void ThrowIfReadOnly()
        {
            Validator.ValidateNotReadOnly(this);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var other = obj as InventoryKey;
            return other != null &&
                string.Equals(CatalogEntryCode, other.CatalogEntryCode, StringComparison.Ordinal) &&
                string.Equals(WarehouseCode, other.WarehouseCode, StringComparison.Ordinal);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (CatalogEntryCode ?? string.Empty).GetHashCode() ^ (WarehouseCode ?? string.Empty).GetHashCode();
        }

        private class CodeComparer : IEqualityComparer<InventoryKey>
        {
            private readonly bool _nullIsEmpty;

            public CodeComparer(bool nullIsEmpty)
            {
                _nullIsEmpty = nullIsEmpty;
            }

            public bool Equals(InventoryKey x, InventoryKey y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (x == null || y == null)
                {
                    return false;
                }
                return string.Equals(Normalize(x.CatalogEntryCode), Normalize(y.CatalogEntryCode), StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(Normalize(x.WarehouseCode), Normalize(y.WarehouseCode), StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(InventoryKey obj)
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Normalize(obj.CatalogEntryCode) ?? string.Empty) ^
                    StringComparer.OrdinalIgnoreCase.GetHashCode(Normalize(obj.WarehouseCode) ?? string.Empty);
            }

            private string Normalize(string code)
            {
                return _nullIsEmpty ? code ?? string.Empty : code;
            }
        }
    }
}
