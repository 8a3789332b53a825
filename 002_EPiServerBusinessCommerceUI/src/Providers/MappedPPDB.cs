using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mediachase.Commerce.Catalog.Dto;

namespace EPiServer.Business.Commerce.Providers
{
    /// <summary>
    /// The mapping store of the catalog page provider: its keys join several values into one string.
    /// </summary>
    public class MappedPPDB
    {
        private const char LengthSeparator = ':';
        private static readonly MappedPPDB _instance = new MappedPPDB();
        private readonly ConcurrentDictionary<string, Mapping> _mappings = new ConcurrentDictionary<string, Mapping>();
        private readonly ConcurrentDictionary<int, Mapping> _ids = new ConcurrentDictionary<int, Mapping>();
        private int _lastId;

        /// <summary>
        /// Gets the mapping store.
        /// </summary>
        public static MappedPPDB Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Gets the mapping of the provider for the catalog entry: the id of the content that stands for the entry,
        /// given out the first time the entry is mapped and kept from then on.
        /// </summary>
        /// <param name="providerName">The name of the page provider.</param>
        /// <param name="entryRow">The catalog entry.</param>
        /// <returns>The mapping.</returns>
        public Mapping LoadMapping(string providerName, CatalogEntryDto.CatalogEntryRow entryRow)
        {
            if (entryRow == null) throw new ArgumentNullException("entryRow");
            return LoadMapping(providerName, "CatalogEntry", entryRow.CatalogEntryId);
        }

        /// <summary>
        /// Gets the mapping of the provider for a catalog item of the type ("Catalog", "CatalogNode", "CatalogEntry"),
        /// given out the first time the item is mapped and kept from then on; its key is built of the provider name,
        /// the type and the item's id.
        /// </summary>
        /// <param name="providerName">The name of the page provider.</param>
        /// <param name="itemType">The type of the catalog item.</param>
        /// <param name="itemId">The id of the catalog item.</param>
        /// <returns>The mapping.</returns>
        public Mapping LoadMapping(string providerName, string itemType, int itemId)
        {
            string key = BuildKey(providerName, itemType, itemId.ToString(CultureInfo.InvariantCulture));
            return _mappings.GetOrAdd(key, k =>
            {
                var mapping = new Mapping(System.Threading.Interlocked.Increment(ref _lastId), k);
                _ids[mapping.Id] = mapping;
                return mapping;
            });
        }

        /// <summary>
        /// Gets the mapping that gave out the content id; null when none did.
        /// </summary>
        /// <param name="id">The content id.</param>
        /// <returns>The mapping, whose key <see cref="SplitKey"/> splits into its provider name, item type and item id.</returns>
        public Mapping LoadMapping(int id)
        {
            Mapping mapping;
            return _ids.TryGetValue(id, out mapping) ? mapping : null;
        }

        /// <summary>
        /// Joins the values into one key. Each value is written after its length, so a value may hold any character.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <returns>The key.</returns>
        public static string BuildKey(params string[] values)
        {
            if (values == null) throw new ArgumentNullException("values");
            var key = new StringBuilder();
            foreach (string value in values)
            {
                string item = value ?? string.Empty;
                key.Append(item.Length.ToString(CultureInfo.InvariantCulture)).Append(LengthSeparator).Append(item);
            }
            return key.ToString();
        }

        /// <summary>
        /// Splits a key built by <see cref="BuildKey"/> into its values.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The values.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The key is not one that <see cref="BuildKey"/> builds.</exception>
        public static string[] SplitKey(string key)
        {
            if (key == null) throw new ArgumentNullException("key");
            var values = new List<string>();
            int position = 0;
            while (position < key.Length)
            {
                int separator = key.IndexOf(LengthSeparator, position);
                int length;
                if (separator < 0 || !int.TryParse(key.Substring(position, separator - position), NumberStyles.None, CultureInfo.InvariantCulture, out length))
                {
                    throw new ArgumentOutOfRangeException("key", key, "The key is not a list of values.");
                }
                values.Add(key.Substring(separator + 1, length));
                position = separator + 1 + length;
            }
            return values.ToArray();
        }

        /// <summary>
        /// The content id that a key of the provider maps to.
        /// </summary>
        public class Mapping
        {
            public Mapping(int id, string key)
            {
                Id = id;
                Key = key;
            }

            public int Id { get; private set; }

            public string Key { get; private set; }
        }
    }
}
