/*
 * Turns lists of changed catalog entry and node ids into change notifications, with every change
 * marked Modified. Entry ids go both to CatalogItemChangeNotifier and to an "updated" entry event,
 * while node ids go only to an "updated" node event. Empty input raises nothing, and the event
 * context is fetched through the accessor on each call.
 */
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Events;
using Mediachase.MetaDataPlus.Internal;

namespace Mediachase.Commerce.Catalog
{
    internal class DefaultCatalogMetaObjectUpdateNotifier : ICatalogMetaObjectUpdateNotifier
    {
        private readonly ServiceAccessor<EventContext> _eventContextAccessor;
        private readonly CatalogItemChangeNotifier _changeNotifier;

        public DefaultCatalogMetaObjectUpdateNotifier(
            ServiceAccessor<EventContext> eventContextAccessor,
            CatalogItemChangeNotifier changeNotifier)
        {
            _eventContextAccessor = eventContextAccessor;
            _changeNotifier = changeNotifier;
        }

        public void EntriesUpdated(IEnumerable<int> entryIds)
        {
            if (!entryIds.Any())
                return;

            // Duplicates are removed only for the change notifier; the event below still receives
            // every id as given.
            _changeNotifier.NotifyChanges(entryIds.Distinct());

			// Select is lazy, so the EntryChange objects are built whenever event handlers
			// enumerate the changes.
			var changes = entryIds.Select(x => new EntryChange(ChangeType.Modified, x, 0));

			var eventContext = _eventContextAccessor();
			eventContext.RaiseEntryUpdatedEvent(null, new EntryEventArgs("updated", changes));
		}

		public void NodesUpdated(IEnumerable<int> nodeIds)
        {
            if (!nodeIds.Any())
                return;

			var changes = nodeIds.Select(x => new NodeChange(ChangeType.Modified, x, 0, 0));

			var eventContext = _eventContextAccessor();
			eventContext.RaiseNodeUpdatedEvent(null, new NodeEventArgs("updated", changes, false));
		}
    }
}
