/*
 * Turns catalog codes into database ids during an import by delegating entry codes to one resolver
 * and node codes to another, so the readers can share a single object. Single-code lookups return
 * -1 when the code cannot be resolved. The batch entry lookup hands back the entry resolver's
 * dictionary unchanged.
 */
using System.Collections.Generic;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class IdentityResolver
    {
        private readonly EntryIdentityResolver _entryIdentityResolver;
        private readonly NodeIdentityResolver _nodeIdentityResolver;

        public IdentityResolver(EntryIdentityResolver entryIdentityResolver, NodeIdentityResolver nodeIdentityResolver)
        {
            _entryIdentityResolver = entryIdentityResolver;
            _nodeIdentityResolver = nodeIdentityResolver;
        }

        public virtual int GetEntryIdByCode(string catalogEntryCode)
        {
            return _entryIdentityResolver.TryResolve(catalogEntryCode, out var catalogEntryId) ? catalogEntryId : -1;
        }

        public virtual IDictionary<string, int> GetEntryIdsByCodes(IEnumerable<string> catalogEntryCodes)
        {
            return _entryIdentityResolver.GetIdsByCodes(catalogEntryCodes);
        }

        public virtual int GetNodeIdByCode(string catalogNodeCode)
        {
            return _nodeIdentityResolver.TryResolve(catalogNodeCode, out var catalogNodeId) ? catalogNodeId : -1;
        }
    }
}
