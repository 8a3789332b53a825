using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.InventoryService.Storage
{
    /// <summary>
    /// A key set identifying inventory records for querying and deleting depending on storage provider only supporting a relational access pattern.
    /// </summary>
    /// <remarks>
    /// Inventory keys consist of <see cref="InventoryKey.CatalogEntryCode">catalog entry code</see> and 
    /// <see cref="InventoryKey.WarehouseCode">warehouse code</see>. In addition to supporting lookup on both these fields mixed,
    /// this type allows querying and deleting based on a single value (catalog entry or warehouse), and for all 
    /// inventory records.
    /// </remarks>
    internal class InventoryKeySet
    {
        /// <summary>
        /// If Enumerable.Empty does not hand back an array, a new zero-length array is used.
        /// Zero-length arrays are fixed size, so sharing them across instances cannot let one
        /// caller change another's result.
        /// </summary>
        private static readonly string[] _noStrings = Enumerable.Empty<string>() as string[] ?? new string[0];
        private static readonly InventoryKey[] _noKeys = Enumerable.Empty<InventoryKey>() as InventoryKey[] ?? new InventoryKey[0];
        
        /// <summary>
        /// Gets whether this instance is empty, which means that it is not restricted to any inventory keys.
        /// </summary>
        public bool IsEmpty { get; private set; }
        /// <summary>
        /// Gets whether this instance contains inventory keys for all catalog entries and warehouses.
        /// </summary>
        public bool IsEverything { get; private set; }
        /// <summary>
        /// Gets whether this instance is restricted to specific catalog entry codes.
        /// </summary>
        public IList<string> CatalogEntryCodes { get; private set; }
        /// <summary>
        /// Gets whether this instance is restricted to specific warehouse codes.
        /// </summary>
        public IList<string> WarehouseCodes { get; private set; }
        /// <summary>
        /// Gets whether this instance is restricted to specific inventory keys.
        /// </summary>
        public IList<InventoryKey> Keys { get; private set; }

        private InventoryKeySet()
        {
        }
        
        /// <summary>
        /// Create a set of inventory keys based on a sequence of partial <see cref="InventoryKey">inventory keys</see>.
        /// </summary>
        /// <remarks>
        /// Duplicates and full keys already covered by a partial key are ignored.
        /// </remarks>
        /// <param name="partialKeys">
        /// A sequence of <see cref="InventoryKey">inventory keys</see>. 
        /// Each key can either have a <see cref="InventoryKey.CatalogEntryCode">catalog entry code</see> and/or a
        /// <see cref="InventoryKey.WarehouseCode">warehouse code</see>.<br/>
        /// Sequences not containing any keys result in unrestricted queries that include all records.<br/>
        /// Sequences containing keys with both null codes resut in unrestricted queries that include all records.
        /// </param>
        public static InventoryKeySet ForPartialKeys(IEnumerable<InventoryKey> partialKeys)
        {
            if (partialKeys == null)
            {
                throw new ArgumentNullException(nameof(partialKeys));
            }
            var entryCodes = new HashSet<string>();
            var warehouseCodes = new HashSet<string>();
            var fullKeys = new HashSet<InventoryKey>();
            bool needsEntireTable = false;
            foreach (var partialKey in partialKeys)
            {
                // A null key throws even after the whole table is already needed, because this
                // check comes before the skip.
                if (partialKey == null)
                {
                    throw new ArgumentNullException(nameof(partialKeys));
                }

                if (needsEntireTable)
                {
                    continue;
                }
                // Codes are lowercased so keys differing only in case collapse in the ordinal hash
                // sets. Both codes empty means every record; one code alone becomes a partial
                // restriction.
                if (String.IsNullOrEmpty(partialKey.CatalogEntryCode))
                {
                    if (String.IsNullOrEmpty(partialKey.WarehouseCode))
                    {
                        needsEntireTable = true;
                    }
                    else
                    {
                        warehouseCodes.Add(partialKey.WarehouseCode.ToLowerInvariant());
                    }
                }
                else if (String.IsNullOrEmpty(partialKey.WarehouseCode))
                {
                    entryCodes.Add(partialKey.CatalogEntryCode.ToLowerInvariant());
                }
                else
                {
                    fullKeys.Add(new InventoryKey(partialKey.CatalogEntryCode.ToLowerInvariant(), partialKey.WarehouseCode.ToLowerInvariant()));
                }
            }

            var result = new InventoryKeySet();
            if (needsEntireTable)
            {
                // A key with both codes empty gives IsEverything true and IsEmpty false, whereas a
                // sequence with no keys gives IsEmpty true and IsEverything false.
                result.SetAllProperties(false, true, _noStrings, _noStrings, _noKeys);
            }
            else
            {
                var sortedFullKeys = new List<InventoryKey>(fullKeys.Count);
                // Full keys already covered by a partial code are dropped. Example: ("ABC", null)
                // and ("abc", "W1") give entry code "abc" and no full keys.
                sortedFullKeys.AddRange(fullKeys.Where(k => !warehouseCodes.Contains(k.WarehouseCode) && !entryCodes.Contains(k.CatalogEntryCode)).OrderBy(x => x.CatalogEntryCode).ThenBy(x => x.WarehouseCode));
                // Full keys are only dropped when a partial code exists, so IsEmpty is true
                // exactly when the input had no keys.
                result.SetAllProperties(entryCodes.Count == 0 && warehouseCodes.Count == 0 && sortedFullKeys.Count==0,
                    false, GetSortedArray(entryCodes), GetSortedArray(warehouseCodes), sortedFullKeys.AsReadOnly());
            }

            return result;
        }

        /// <summary>
        /// Create a set of inventory keys based on a sequence of <see cref="InventoryKey.CatalogEntryCode">catalog entry codes</see>.
        /// </summary>
        /// <remarks>
        /// Duplicates are ignored.
        /// </remarks>
        /// <param name="catalogEntryCodes">
        /// A sequence of <see cref="InventoryKey.CatalogEntryCode">catalog entry codes</see>.
        /// Sequences not containing any keys result in unrestricted queries that include all records.
        /// </param>
        public static InventoryKeySet ForCatalogEntryCodes(IEnumerable<string> catalogEntryCodes)
        {
            // Lowercasing before the ordinal sort puts codes that differ only in case next to each
            // other, so they are removed as duplicates. A null code throws NullReferenceException
            // when the list is built.
            var codes = DistinctOrderedBy(catalogEntryCodes
                .EnsureNotNull(nameof(catalogEntryCodes))
                .Select(x => x.ToLowerInvariant()),
                StringComparer.Ordinal, StringComparer.Ordinal)
                .ToList();
            var result = new InventoryKeySet();
            result.SetAllProperties(codes.Count==0, false, codes.AsReadOnly(), _noStrings, _noKeys);
            return result;
        }

        /// <summary>
        /// Create a set of inventory keys based on a sequence of <see cref="InventoryKey.WarehouseCode">warehouse codes</see>.
        /// </summary>
        /// <remarks>
        /// Duplicates are ignored.
        /// </remarks>
        /// <param name="warehouseCodes">
        /// A sequence of <see cref="InventoryKey.WarehouseCode">warehouse codes</see>.
        /// Sequences not containing any keys result in unrestricted queries that include all records.
        /// </param>
        public static InventoryKeySet ForWarehouseCodes(IEnumerable<string> warehouseCodes)
        {
            var codes = DistinctOrderedBy(warehouseCodes
                .EnsureNotNull(nameof(warehouseCodes))
                .Select(x => x.ToLowerInvariant()),
                StringComparer.Ordinal, StringComparer.Ordinal)
                .ToList();

            var result = new InventoryKeySet();
            result.SetAllProperties(codes.Count==0, false, _noStrings, codes.AsReadOnly(), _noKeys);
            return result;
        }

        /// <summary>
        /// Create a set of inventory keys based on a sequence of full <see cref="InventoryKey">inventory keys</see>.
        /// </summary>
        /// <remarks>
        /// Duplicates are ignored. Keys lacking the catalog entry code or the warehouse code are rejected.
        /// </remarks>
        /// <param name="inventoryKeys">
        /// A sequence of full <see cref="InventoryKey">inventory keys</see> which contain both the catalog entry code
        /// AND the warehouse code.
        /// Sequences not containing any keys result in unrestricted queries that include all records.
        /// </param>
        public static InventoryKeySet ForInventoryKeys(IEnumerable<InventoryKey> inventoryKeys)
        {
            // The validation lambda runs lazily, so these exceptions surface only when ToList
            // enumerates the sequence. A null key throws NullReferenceException.
            var keys = DistinctOrderedBy(inventoryKeys
                .EnsureNotNull(nameof(inventoryKeys))
                .Select(x =>
                {
                    if (String.IsNullOrEmpty(x.CatalogEntryCode))
                    {
                        throw new ArgumentException("Non-partial inventory keys may not have null or empty CatalogEntryCode.");
                    }
                    if (String.IsNullOrEmpty(x.WarehouseCode))
                    {
                        throw new ArgumentException("Non-partial inventory keys may not have null or empty WarehouseCode.");
                    }
                    return new InventoryKey(x.CatalogEntryCode.ToLowerInvariant(), x.WarehouseCode.ToLowerInvariant());
                }),
                InventoryKey.KeyComparer, InventoryKeySorter.Instance)
                .ToList();
            var result = new InventoryKeySet();
            result.SetAllProperties(keys.Count==0, false, _noStrings, _noStrings, keys.AsReadOnly());
            return result;
        }

        private void SetAllProperties(bool isEmpty, bool isEverything, IList<string> catalogEntryCodes,
            IList<string> warehouseCodes, IList<InventoryKey> keys)
        {
            IsEmpty = isEmpty;
            IsEverything = isEverything;
            CatalogEntryCodes = catalogEntryCodes;
            WarehouseCodes = warehouseCodes;
            Keys = keys;
        }

        /// <summary>
        /// Sorted with the default string comparer into an exact-size array, which also makes the
        /// result fixed size.
        /// </summary>
        private static string[] GetSortedArray(ICollection<string> source)
        {
            var result = new string[source.Count];
            var count = 0;
            foreach (string value in source.OrderBy(x => x))
            {
                result[count++] = value;
            }
            return result;
        }

        /// <summary>
        /// Removes duplicates by sorting and then skipping each item equal to the one before it, so
        /// equalityComparer must only treat as equal items that the comparer places together.
        /// Example: "b", "a", "b" yields "a", "b". An empty source yields nothing.
        /// </summary>
        private static IEnumerable<T> DistinctOrderedBy<T>(IEnumerable<T> source, IEqualityComparer<T> equalityComparer, IComparer<T> comparer)
        {
            using (var enumerator = source.OrderBy(x => x, comparer).GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    T previous = enumerator.Current;
                    yield return previous;
                    while (enumerator.MoveNext())
                    {
                        T current = enumerator.Current;
                        if (!equalityComparer.Equals(current, previous))
                        {
                            previous = current;
                            yield return current;
                        }
                    }
                }
            }
        }

        private class InventoryKeySorter : IComparer<InventoryKey>
        {
            public static readonly InventoryKeySorter Instance = new InventoryKeySorter();

            /// <summary>
            /// Compares case-insensitively by ordinal value, by entry code first and then by
            /// warehouse code.
            /// </summary>
            public int Compare(InventoryKey x, InventoryKey y)
            {
                int result = String.Compare(x.CatalogEntryCode, y.CatalogEntryCode, StringComparison.OrdinalIgnoreCase);
                if (result==0)
                {
                    result = String.Compare(x.WarehouseCode, y.WarehouseCode, StringComparison.OrdinalIgnoreCase);
                }
                return result;
            }
        }
    }
}
