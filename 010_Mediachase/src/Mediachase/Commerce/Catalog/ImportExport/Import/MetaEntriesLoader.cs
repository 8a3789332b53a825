/*
 * Sets ExistingCatalogEntryId on import entries by looking up each row's code through
 * IdentityResolver. Entries still at 0 are then looked up by ContentGuid through
 * ContentGuidToContentIdMap, and 0 after both lookups means no existing catalog entry.
 */
namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Defines the <see cref="MetaEntriesLoader" />.
    /// </summary>
    internal class MetaEntriesLoader
    {
        /// <summary>
        /// Maps entry codes to existing catalog entry ids.
        /// </summary>
        private readonly IdentityResolver _identityResolver;
        /// <summary>
        /// Second lookup, by content guid, for entries whose code matched nothing.
        /// </summary>
        private readonly ContentGuidToContentIdMap _contentGuidToContentIdMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaEntriesLoader"/> class.
        /// </summary>
        /// <param name="identityResolver">The identityResolver<see cref="IdentityResolver"/>.</param>
        /// <param name="contentGuidToContentIdMap">The contentGuidToContentIdMap<see cref="ContentGuidToContentIdMap"/>.</param>
        public MetaEntriesLoader(IdentityResolver identityResolver, ContentGuidToContentIdMap contentGuidToContentIdMap)
        {
            _identityResolver = identityResolver;
            _contentGuidToContentIdMap = contentGuidToContentIdMap;
        }

        /// <summary>
        /// The SetExistingCatalogEntryIds.
        /// </summary>
        /// <param name="entries">The entries<see cref="IEnumerable{MetaEntry}"/>.</param>
        public virtual void SetExistingCatalogEntryIds(IEnumerable<MetaEntry> entries)
        {
            // entries is enumerated several times and its items are changed, so it must yield the
            // same objects each time, for example a list.
            var codeMap = _identityResolver.GetEntryIdsByCodes(entries.Select(x => x.Row.Code));
            foreach (var entry in entries)
            {
                if (codeMap.TryGetValue(entry.Row.Code, out var existingEntryId))
                {
                    entry.ExistingCatalogEntryId = existingEntryId;
                }
            }

            // Zero marks an unmatched entry. An entry that already held a non-zero id and found no
            // code match keeps that id and skips the guid lookup.
            var entriesNotFoundByCode = entries.Where(x => x.ExistingCatalogEntryId == 0).ToList();
            if (entriesNotFoundByCode.Any())
            {
                // The guid lookup runs once as a batch, and only when at least one entry is
                // unmatched.
                var contentGuidMap = _contentGuidToContentIdMap.GetContentIdsByContentGuids(entriesNotFoundByCode.Select(x => x.Row.ContentGuid));
                foreach(var entry in entriesNotFoundByCode)
                {
                    // An entry found by neither code nor guid is set back to 0.
                    entry.ExistingCatalogEntryId = contentGuidMap.TryGetValue(entry.Row.ContentGuid, out var existingEntryId) ? existingEntryId : 0;
                }
            }
        }
    }
}
