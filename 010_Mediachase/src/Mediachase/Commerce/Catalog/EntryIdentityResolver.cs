/*
 * Supplies the entry-specific lookups for CatalogIdentityResolver. Code-to-id, id-to-code and
 * guid-to-code queries go to CatalogEntryAdmin in batches, and the "EC:Entry:" prefix sets these
 * keys apart in the shared cache.
 */
using System;
using System.Collections.Generic;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Data;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// With the transient lifecycle, each resolution from the container creates a new resolver.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class EntryIdentityResolver : CatalogIdentityResolver
    {
        public EntryIdentityResolver(ISynchronizedObjectInstanceCache cache, CatalogOptions catalogOptions) : base(cache, catalogOptions)
        {
        }

        protected override IDictionary<string, int> GetIds(IEnumerable<string> codes)
        {
            return CatalogEntryAdmin.GetEntryIdsByCodes(codes);
        }
        protected override IDictionary<int, string> GetCodes(IEnumerable<int> ids)
        {
            return CatalogEntryAdmin.GetCodesByEntryIds(ids);
        }
        protected override IDictionary<Guid, string> GetCodes(IEnumerable<Guid> guids)
        {
            return CatalogEntryAdmin.GetCodesByEntryGuids(guids);
        }

        /// <summary>
        /// This separates entry keys from keys under any other prefix in the same synchronized
        /// cache.
        /// </summary>
        protected override string CachePrefix
        {
            get { return "EC:Entry:"; }
        }
    }
}
