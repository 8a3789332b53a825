namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Builds the cache master key of a catalog entry. Cached prices and inventory of an entry
    /// depend on it, so removing the key evicts everything cached for that entry.
    /// </summary>
    public static class CatalogEntryMasterKey
    {
        private const string _prefix = "EP:CatalogEntryMaster:";

        /// <summary>
        /// Gets the master key of the entry with the given code.
        /// </summary>
        /// <param name="catalogEntryCode">The entry code.</param>
        public static string GetKey(string catalogEntryCode)
        {
            return _prefix + catalogEntryCode;
        }
    }
}
