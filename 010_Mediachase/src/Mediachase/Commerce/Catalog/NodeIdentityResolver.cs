using System.Collections.Generic;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.Options;
using Mediachase.Commerce.Catalog.Data;

namespace Mediachase.Commerce.Catalog;

/// <summary>
/// This class provides a way to convert node ids to node codes and vice versa.
/// </summary>
[ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
public class NodeIdentityResolver(
    ISynchronizedObjectInstanceCache cache,
    CatalogOptions catalogOptions)
    : CatalogIdentityResolver(cache, catalogOptions)
{
    /// <summary>
    /// Database lookups for node codes and ids, kept separate from the entry resolver's lookups.
    /// </summary>
    protected override IDictionary<string, int> GetIds(IEnumerable<string> codes)
    {
        return CatalogNodeAdmin.GetNodeIdsByCodes(codes);
    }

    protected override IDictionary<int, string> GetCodes(IEnumerable<int> ids)
    {
        return CatalogNodeAdmin.GetCodesByNodeIds(ids);
    }

    /// <summary>
    /// Prefix keeps node mappings apart from other resolvers' keys in the shared cache; changing it
    /// orphans existing cached node entries.
    /// </summary>
    protected override string CachePrefix => "EC:Node:";
}
