using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Events.Clients;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Serialization;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Catalog.Events
{
    /// <summary>
    /// A CatalogEventBroadcaster is responsible for listening to changes in catalog metadata
    /// and broadcasting the changes as events.
    /// </summary>
    [ServiceConfiguration(typeof(CatalogEventBroadcaster), Lifecycle = ServiceInstanceScope.Transient)]
    public class CatalogEventBroadcaster : CatalogEventListenerBase
    {
        /// <summary>
        /// Flags read once from CatalogOptions. Each Send method raises a kind of event only when
        /// its flag is set, so later option changes do not reach this instance.
        /// </summary>
        private CatalogEventLevel _catalogEventLevel;

        /// <summary>
        /// The event id for notifying that a catalog has been updated.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string CatalogUpdatedEventType = "CatalogUpdated";

        /// <summary>
        /// The event id for notifying that a catalog has been deleted.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string CatalogDeletedEventType = "CatalogDeleted";

        /// <summary>
        /// Raised for every catalog change with LanguageConfigurationChanged set, whatever its
        /// ChangeType.
        /// </summary>
        public const string CatalogLanguageUpdatedEventType = "CatalogLanguageUpdated";

        /// <summary>
        /// The event id for notifying that a catalog node has been updated.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string CatalogNodeUpdatedEventType = "CatalogNodeUpdated";

        /// <summary>
        /// The event id for notifying that a catalog node has been deleted.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string CatalogNodeDeletedEventType = "CatalogNodeDeleted";

        /// <summary>
        /// The event id for notifying that a catalog entry has been updated.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string CatalogEntryUpdatedEventType = "CatalogEntryUpdated";

        /// <summary>
        /// The event id for notifying that a catalog entry has been deleted.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string CatalogEntryDeletedEventType = "CatalogEntryDeleted";

        /// <summary>
        /// The event id for notifying that an association has been updated.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string AssociationUpdatedEventType = "AssociationUpdated";

        /// <summary>
        /// The event id for notifying that an association has been deleted.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string AssociationDeletedEventType = "AssociationDeleted";

        /// <summary>
        /// The event id for notifying that a relation has been updated.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string RelationUpdatedEventType = "RelationUpdated";

        /// <summary>
        /// The event id for notifying that a relation has been deleted.
        /// </summary>
        /// <remarks>
        /// Note that this constant will be obsolete in a future version. The constants for what id should be used
        /// moves to the event host database or to a configuration section.
        /// </remarks>
        public const string RelationDeletedEventType = "RelationDeleted";
        public const string LanguageConfigurationChangedEventType = "LanguageConfigurationChanged";
        /// <summary>
        /// The id of the event raiser used when raising notification events.
        /// </summary>
        public static readonly Guid EventRaiserId = new("{BA59C1F6-3904-4109-A586-F935431940C6}");
        /// <summary>
        /// The ID for the "CommerceProductUpdated" event.
        /// </summary>
        public static readonly Guid CommerceProductUpdated = new("{8B448BC6-F7E1-4833-BDC7-CA338B77ADFA}");

        private static readonly ILogger _log = LogManager.GetLogger(typeof(CatalogEventBroadcaster));

        private readonly IApplicationContext _applicationContext;
	    private readonly ICatalogEvents _catalogEvents;
        /// <summary>
        /// Shared by all instances. Serialize can return several messages for one event. Each
        /// ItemCloner reads one id list and builds a copy carrying a given list of ids.
        /// </summary>
        private static readonly RemoteEventDataSerializer<CatalogContentUpdateEventArgs, int> RemoteEventDataSerializer = CreateRemoteEventDataSerializer();
        
        /// <summary>
	    /// Occurs when the catalogs have been updated.
	    /// </summary>
	    public static event EventHandler<CatalogContentUpdateEventArgs> CatalogContentUpdated;

        /// <summary>
	    /// Initializes a new instance of the <see cref="CatalogEventBroadcaster"/> class.
	    /// </summary>
	    /// <param name="applicationContext">The application context.</param>
	    /// <param name="catalogEvents"></param>
	    /// <param name="options"></param>
	    public CatalogEventBroadcaster(IApplicationContext applicationContext, ICatalogEvents catalogEvents, IOptions<CatalogOptions> options)
	    {
		    _catalogEvents = catalogEvents;
		    _applicationContext = applicationContext;
            _catalogEventLevel = options.Value.CatalogEventLevel;
	    }

        /// <summary>
        /// Only the association, entry and node id lists have cloners. CatalogIds and the flags
        /// travel unchanged through CloneWithIds.
        /// </summary>
        private static RemoteEventDataSerializer<CatalogContentUpdateEventArgs, int> CreateRemoteEventDataSerializer()
        {
            return new RemoteEventDataSerializer<CatalogContentUpdateEventArgs, int>(new[]
            {
                new RemoteEventDataSerializer<CatalogContentUpdateEventArgs, int>.ItemCloner(
                    x => x.CatalogAssociationIds,
                    (CatalogContentUpdateEventArgs x, IEnumerable<int> v) => CloneWithIds(x, v, (y, w) => y.CatalogAssociationIds = w)),
                new RemoteEventDataSerializer<CatalogContentUpdateEventArgs, int>.ItemCloner(
                    x => x.CatalogEntryIds,
                    (CatalogContentUpdateEventArgs x, IEnumerable<int> v) => CloneWithIds(x, v, (y, w) => y.CatalogEntryIds = w)),
                new RemoteEventDataSerializer<CatalogContentUpdateEventArgs, int>.ItemCloner(
                    x => x.CatalogNodeIds,
                    (CatalogContentUpdateEventArgs x, IEnumerable<int> v) => CloneWithIds(x, v, (y, w) => y.CatalogNodeIds = w))
            });
        }

        /// <summary>
        /// Copies the flags, EventType and CatalogIds, then lets setterAction assign the one id
        /// list. The other two id lists are not copied onto the clone.
        /// </summary>
        internal static CatalogContentUpdateEventArgs CloneWithIds(CatalogContentUpdateEventArgs args, IEnumerable<int> collection, Action<CatalogContentUpdateEventArgs, IEnumerable<int>> setterAction)
        {
            var clone = new CatalogContentUpdateEventArgs
            {
                ApplicationHasContentModelTypes = args.ApplicationHasContentModelTypes,
                EventType = args.EventType,
                CatalogIds = args.CatalogIds,
                HasChangedParent = args.HasChangedParent
            };
            setterAction(clone, collection);
            return clone;
        }

        /// <summary>
        /// Raises a catalog content update event.
        /// </summary>
        /// <param name="e">The <see cref="Mediachase.Commerce.Catalog.Events.CatalogContentUpdateEventArgs"/> instance containing the event data.</param>
        public static void RaiseEvent(CatalogContentUpdateEventArgs e)
        {
            // The check means ToString only runs when debug logging is on.
            if (_log.IsDebugEnabled())
            {
                _log.Debug(e.ToString());
            }
            // Raise local events first
            CatalogContentUpdated?.Invoke(typeof(CatalogEventBroadcaster), e);
            // If a local handler throws, RaiseEvent stops there and nothing is sent to other
            // servers.
            Event catalogSystemEvent = Event.Get(CommerceProductUpdated);
            // Each message is raised on its own under the same raiser id, so one call can produce
            // several remote events.
            byte[][] messages = RemoteEventDataSerializer.Serialize(e).ToArray();
            foreach (byte[] message in messages)
            {
                catalogSystemEvent.Raise(EventRaiserId, message);
            }
        }

        /// <summary>
        /// Sends notifications about a single entry being updated.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">The <see cref="Mediachase.Commerce.Catalog.Events.EntryEventArgs" /> instance containing the event data.</param>
        public override void EntryUpdated(object source, EntryEventArgs args)
        {
            SendEntryUpdateEvent(args);
        }

        /// <summary>
        /// Sends notifications about a single node that has been updated.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">The <see cref="Mediachase.Commerce.Catalog.Events.NodeEventArgs" /> instance containing the event data.</param>
        public override void NodeUpdated(object source, NodeEventArgs args)
        {
            SendNodeUpdateEvent(args);
        }

        /// <summary>
        /// Sends notifications about a single catalog that has been updated.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">The <see cref="Mediachase.Commerce.Catalog.Events.CatalogEventArgs" /> instance containing the event data.</param>
        public override void CatalogUpdated(object source, CatalogEventArgs args)
        {
            SendCatalogUpdateEvent(args);
        }

        /// <summary>
        /// Sends notifications about associations that have been updated.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">The <see cref="Mediachase.Commerce.Catalog.Events.AssociationEventArgs" /> instance containing the event data.</param>
        public override void AssociationUpdated(object source, AssociationEventArgs args)
        {
            SendAssociationEvent(args);
        }

        /// <summary>
        /// Sends notifications about relations that have been updated.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">The <see cref="Mediachase.Commerce.Catalog.Events.RelationEventArgs" /> instance containing the event data.</param>
        public override void RelationUpdated(object source, RelationEventArgs args)
        {
            SendRelationEvent(args);
        }

        /// <summary>
        /// Null args are ignored. Added and Modified go to the updated event and Deleted to the
        /// deleted event. The filters do not overlap, so a change is reported at most once.
        /// </summary>
        private void SendRelationEvent(RelationEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.RelationUpdated))
            {
                var nodeEntryRelationUpdated = args.NodeEntryRelationChanges.Where(x => x.ChangeType == ChangeType.Added || x.ChangeType == ChangeType.Modified);
                var nodeRelationUpdated = args.NodeRelationChanges.Where(x => x.ChangeType == ChangeType.Added || x.ChangeType == ChangeType.Modified);
                var entryRelationUpdated = args.EntryRelationChanges.Where(x => x.ChangeType == ChangeType.Added || x.ChangeType == ChangeType.Modified);
                RaiseRelationEvent(RelationUpdatedEventType, nodeEntryRelationUpdated, nodeRelationUpdated, entryRelationUpdated);
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.RelationDeleted))
            {
                var nodeEntryRelationDeleted = args.NodeEntryRelationChanges.Where(x => x.ChangeType == ChangeType.Deleted);
                var nodeRelationDeleted = args.NodeRelationChanges.Where(x => x.ChangeType == ChangeType.Deleted);
                var entryRelationDeleted = args.EntryRelationChanges.Where(x => x.ChangeType == ChangeType.Deleted);
                RaiseRelationEvent(RelationDeletedEventType, nodeEntryRelationDeleted, nodeRelationDeleted, entryRelationDeleted);
            }
        }

        /// <summary>
        /// Merges the three relation kinds into one event. Example: node-entry relation (catalog 1,
        /// node 5, entry 9) plus entry relation 9→12 gives entries {9,12}, nodes {5}, catalogs {1}.
        /// Only the first two kinds add catalog ids.
        /// </summary>
        private void RaiseRelationEvent(string eventType, IEnumerable<NodeEntryRelationChange> nodeEntryChanges, IEnumerable<NodeRelationChange> nodeChanges, IEnumerable<EntryRelationChange> entryChanges)
        {
            // Nothing is raised when all filtered lists are empty, such as a batch of only deletes
            // under the updated flag.
            if (!nodeEntryChanges.Any() && !nodeChanges.Any() && !entryChanges.Any())
            {
                return;
            }

            // Sets drop duplicates, such as an entry found in several relations. The order of the
            // resulting arrays is not defined.
            var entryIds = new HashSet<int>();
            var catalogIds = new HashSet<int>();
            var nodeIds = new HashSet<int>();
            foreach (var relation in nodeEntryChanges)
            {
                entryIds.Add(relation.EntryId);
                catalogIds.Add(relation.CatalogId);
                nodeIds.Add(relation.NodeId);
            }

            foreach (var relation in nodeChanges)
            {
                catalogIds.Add(relation.CatalogId);
                nodeIds.Add(relation.ChildNodeId);
                nodeIds.Add(relation.ParentNodeId);
            }

            foreach (var relation in entryChanges)
            {
                entryIds.Add(relation.ChildEntryId);
                entryIds.Add(relation.ParentEntryId);
            }

            var eventArgs = CreateEventArgs(eventType);
            eventArgs.CatalogEntryIds = entryIds.ToArray();
            eventArgs.CatalogIds = catalogIds.ToArray();
            eventArgs.CatalogNodeIds = nodeIds.ToArray();

            RaiseEvent(eventArgs);
        }

        /// <summary>
        /// The same split as for relations: Added and Modified are updated, Deleted is deleted, and
        /// each is sent only behind its own flag.
        /// </summary>
        private void SendAssociationEvent(AssociationEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.AssociationUpdated))
            {
                var associationChanges = args.Changes.Where(x => x.ChangeType == ChangeType.Added || x.ChangeType == ChangeType.Modified);
                RaiseAssociationEvent(AssociationUpdatedEventType, associationChanges);
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.AssociationDeleted))
            {
                var associationChanges = args.Changes.Where(x => x.ChangeType == ChangeType.Deleted);
                RaiseAssociationEvent(AssociationDeletedEventType, associationChanges);
            }
        }

        /// <summary>
        /// Example: (association 3, 10→11) and (association 3, 10→12) give association ids {3} and
        /// entry ids {10,11,12}. No catalog or node ids are set.
        /// </summary>
        private void RaiseAssociationEvent(string eventType, IEnumerable<AssociationChange> changes)
        {
            if (!changes.Any())
            {
                return;
            }

            var associatonIds = new HashSet<int>();
                var entryIds = new HashSet<int>();
            foreach (var change in changes)
            {
                associatonIds.Add(change.AssociationId);
                entryIds.Add(change.ChildEntryId);
                entryIds.Add(change.ParentEntryId);
            }

            var eventArgs = CreateEventArgs(eventType);
            eventArgs.CatalogAssociationIds = associatonIds.ToArray();
            eventArgs.CatalogEntryIds = entryIds.ToArray();

            RaiseEvent(eventArgs);
        }

        /// <summary>
        /// HasChangedParent from the args goes unchanged to both the updated and the deleted event.
        /// </summary>
        private void SendNodeUpdateEvent(NodeEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.NodeUpdated))
            {
                var nodeChanges = args.Changes.Where(x => x.ChangeType == ChangeType.Added || x.ChangeType == ChangeType.Modified);
                RaiseNodeEvent(CatalogNodeUpdatedEventType, nodeChanges, args.HasChangedParent);
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.NodeDeleted))
            {
                var nodeChanges = args.Changes.Where(x => x.ChangeType == ChangeType.Deleted);
                RaiseNodeEvent(CatalogNodeDeletedEventType, nodeChanges, args.HasChangedParent);
            }
        }

        /// <summary>
        /// Both the node and its parent are reported. Example: (catalog 2, node 7, parent 4) gives
        /// nodes {7,4} and catalogs {2}. ParentNodeId is added whatever its value.
        /// </summary>
        private void RaiseNodeEvent(string eventType, IEnumerable<NodeChange> changes, bool hasChangedParent)
        {
            if (!changes.Any())
            {
                return;
            }

            var catalogIds = new HashSet<int>();
            var nodeIds = new HashSet<int>();
            foreach (var change in changes)
            {
                catalogIds.Add(change.CatalogId);

                nodeIds.Add(change.NodeId);
                nodeIds.Add(change.ParentNodeId);
            }
            
            var eventArgs = CreateEventArgs(eventType);
            eventArgs.CatalogIds = catalogIds.ToArray();
            eventArgs.CatalogNodeIds = nodeIds.ToArray();
            eventArgs.HasChangedParent = hasChangedParent;

            RaiseEvent(eventArgs);
        }

        /// <summary>
        /// Three independent flags. Under the updated and language flags, one change can appear in
        /// two events.
        /// </summary>
        private void SendCatalogUpdateEvent(CatalogEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.CatalogUpdated))
            {
                var catalogChanges = args.CatalogChanges.Where(x => x.ChangeType == ChangeType.Added || x.ChangeType == ChangeType.Modified);
                RaiseCatalogEvent(CatalogUpdatedEventType, catalogChanges);
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.CatalogDeleted))
            {
                var catalogChanges = args.CatalogChanges.Where(x => x.ChangeType == ChangeType.Deleted);
                RaiseCatalogEvent(CatalogDeletedEventType, catalogChanges);
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.CatalogLanguageUpdated))
            {
                var catalogChanges = args.CatalogChanges.Where(x => x.LanguageConfigurationChanged);
                RaiseCatalogEvent(CatalogLanguageUpdatedEventType, catalogChanges);
            }
        }

        /// <summary>
        /// Distinct removes repeats, so three changes to catalog 4 give CatalogIds [4].
        /// </summary>
        private void RaiseCatalogEvent(string eventType, IEnumerable<CatalogChange> changes)
        {
            if (!changes.Any())
            {
                return;
            }

            var eventArgs = CreateEventArgs(eventType);
            eventArgs.CatalogIds = changes.Select(x => x.CatalogId).Distinct().ToArray();

            RaiseEvent(eventArgs);
        }

        private void SendEntryUpdateEvent(EntryEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.EntryUpdated))
            {
                var entryChanges = args.Changes.Where(x => x.ChangeType == ChangeType.Added || x.ChangeType == ChangeType.Modified);
                RaiseEntryEvent(CatalogEntryUpdatedEventType, entryChanges);
            }

            if (_catalogEventLevel.HasFlag(CatalogEventLevel.EntryDeleted))
            {
                var entryChanges = args.Changes.Where(x => x.ChangeType == ChangeType.Deleted);
                RaiseEntryEvent(CatalogEntryDeletedEventType, entryChanges);
            }
        }

        /// <summary>
        /// Example: two changes to entry 9 in catalog 1 give CatalogEntryIds [9] and CatalogIds
        /// [1].
        /// </summary>
        private void RaiseEntryEvent(string eventType, IEnumerable<EntryChange> changes)
        {
            if (!changes.Any())
            {
                return;
            }

            var catalogIds = new HashSet<int>();
            var entryIds = new HashSet<int>();
            foreach (var change in changes)
            {
                catalogIds.Add(change.CatalogId);
                entryIds.Add(change.EntryId);
            }

            var eventArgs = CreateEventArgs(eventType);
            eventArgs.CatalogIds = catalogIds.ToArray();
            eventArgs.CatalogEntryIds = entryIds.ToArray();

            RaiseEvent(eventArgs);
        }

        /// <summary>
        /// Every raised event carries its type name and HasContentModelTypes. The caller fills in
        /// the id lists.
        /// </summary>
        private CatalogContentUpdateEventArgs CreateEventArgs(string eventType)
        {
            return new CatalogContentUpdateEventArgs
            {
                EventType = eventType,
                ApplicationHasContentModelTypes = _applicationContext.HasContentModelTypes
            };
        }
    }
}
