/*
 * Bridges the catalog listener mechanism to the public catalog events. It is registered as a
 * singleton CatalogEventListenerBase, and each of its sixteen overrides hands the same source and
 * arguments to the matching raise method on DefaultCatalogEvents. No override filters, alters or
 * catches anything, so subscriber handlers run inside the listener call, and any exception they
 * throw travels back to the code that notified the listener. The proxy keeps no state beyond the
 * DefaultCatalogEvents instance it receives at construction.
 */
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog.Events
{
    [ServiceConfiguration(typeof(CatalogEventListenerBase), Lifecycle = ServiceInstanceScope.Singleton, IncludeServiceAccessor = false)]
    internal class EventContextProxy : CatalogEventListenerBase
    {
        /// <summary>
        /// The events object whose internal raise methods each override calls; those methods are
        /// reachable because both classes share an assembly.
        /// </summary>
        private readonly DefaultCatalogEvents _defaultCatalogEvents;

        /// <summary>
        /// The container supplies this instance, and handlers are reached only if they subscribed
        /// on that same instance.
        /// </summary>
        public EventContextProxy(DefaultCatalogEvents defaultCatalogEvents)
        {
            _defaultCatalogEvents = defaultCatalogEvents;
        }

        public override void EntryUpdating(object source, EntryEventArgs args)
        {
            _defaultCatalogEvents.RaiseEntryUpdating(source, args);
        }

        public override void EntryUpdated(object source, EntryEventArgs args)
        {
            _defaultCatalogEvents.RaiseEntryUpdated(source, args);
        }

        /// <summary>
        /// Deletion callbacks take the Deleted argument types and forward them unchanged to the
        /// Deleted events.
        /// </summary>
        public override void EntryDeleted(object source, DeletedEntryEventArgs args)
        {
            _defaultCatalogEvents.RaiseEntryDeleted(source, args);
        }

        public override void NodeUpdating(object source, NodeEventArgs args)
        {
            _defaultCatalogEvents.RaiseNodeUpdating(source, args);
        }

        public override void NodeUpdated(object source, NodeEventArgs args)
        {
            _defaultCatalogEvents.RaiseNodeUpdated(source, args);
        }

        public override void NodeDeleted(object source, DeletedNodeEventArgs args)
        {
            _defaultCatalogEvents.RaiseNodeDeleted(source, args);
        }

        public override void CatalogUpdating(object source, CatalogEventArgs args)
        {
            _defaultCatalogEvents.RaiseCatalogUpdating(source, args);
        }

        public override void CatalogUpdated(object source, CatalogEventArgs args)
        {
            _defaultCatalogEvents.RaiseCatalogUpdated(source, args);
        }

        public override void CatalogDeleted(object source, DeletedCatalogEventArgs args)
        {
            _defaultCatalogEvents.RaiseCatalogDeleted(source, args);
        }

        public override void CatalogLanguageUpdated(object source, CatalogLanguageEventArgs args)
        {
            _defaultCatalogEvents.RaiseCatalogLanguageUpdated(source, args);
        }

        public override void AssociationUpdating(object source, AssociationEventArgs args)
        {
            _defaultCatalogEvents.RaiseAssociationUpdating(source, args);
        }

        public override void AssociationUpdated(object source, AssociationEventArgs args)
        {
            _defaultCatalogEvents.RaiseAssociationUpdated(source, args);
        }

        public override void AssociationDeleted(object source, DeletedAssociationEventArgs args)
        {
            _defaultCatalogEvents.RaiseAssociationDeleted(source, args);
        }

        /// <summary>
        /// Relation callbacks accept any relation kind. A deleted node, entry or node-entry
        /// relation reaches RelationDeleted through the shared DeletedRelationEventArgs base.
        /// </summary>
        public override void RelationUpdating(object source, RelationEventArgs args)
        {
            _defaultCatalogEvents.RaiseRelationUpdating(source, args);
        }

        public override void RelationUpdated(object source, RelationEventArgs args)
        {
            _defaultCatalogEvents.RaiseRelationUpdated(source, args);
        }

        public override void RelationDeleted(object source, DeletedRelationEventArgs args)
        {
            _defaultCatalogEvents.RaiseRelationDeleted(source, args);
        }
    }
}
