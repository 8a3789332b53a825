/*
 * Supplies a do-nothing ICatalogMetaObjectUpdateNotifier, registered as transient, whose methods
 * ignore the IDs they receive, so commit-time update notifications have no effect through it.
 */
using System.Collections.Generic;
using EPiServer.ServiceLocation;

namespace Mediachase.MetaDataPlus.Internal
{
    [ServiceConfiguration(typeof(ICatalogMetaObjectUpdateNotifier), Lifecycle = ServiceInstanceScope.Transient)]
    internal class NullCatalogMetaObjectUpdateNotifier : ICatalogMetaObjectUpdateNotifier
    {
        public void EntriesUpdated(IEnumerable<int> entryIds)
        {
        }

        public void NodesUpdated(IEnumerable<int> nodeIds)
        {
        }
    }
}
