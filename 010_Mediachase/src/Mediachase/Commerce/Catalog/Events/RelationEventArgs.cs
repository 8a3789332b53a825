using EPiServer.Events.Clients;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Catalog.Events
{
	/// <summary>
	/// Provides information about changes to catalog relations.
	/// </summary>
	public class RelationEventArgs : CatalogEventArgs
	{
		/// <summary>
		/// Gets an enumerable collection of <see cref="NodeRelationChange"/>.
		/// </summary>
		public IEnumerable<NodeRelationChange> NodeRelationChanges { get; }

		/// <summary>
		/// Gets an enumerable collection of <see cref="NodeEntryRelationChange"/>.
		/// </summary>
		public IEnumerable<NodeEntryRelationChange> NodeEntryRelationChanges { get; }

		/// <summary>
		/// Gets an enumerable collection of <see cref="EntryRelationChange"/>.
		/// </summary>
		public IEnumerable<EntryRelationChange> EntryRelationChanges { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RelationEventArgs"/> class.
		/// </summary>
		/// <param name="eventName">The name of the event.</param>
		/// <param name="nodeRelationChanges">The <see cref="NodeRelationChange"/> enumerable.</param>
		/// <param name="nodeEntryRelationChanges">The <see cref="NodeEntryRelationChange"/> enumerable.</param>
		/// <param name="entryRelationChanges">The <see cref="EntryRelationChange"/> enumerable.</param>
		public RelationEventArgs(string eventName, IEnumerable<NodeRelationChange> nodeRelationChanges, IEnumerable<NodeEntryRelationChange> nodeEntryRelationChanges, IEnumerable<EntryRelationChange> entryRelationChanges ) : base(eventName, null)
		{
			// A null argument becomes an empty sequence, so these three properties are never null
			// and handlers can enumerate them without checks. Callers may pass null for any kind
			// of relation change they lack. A non-null sequence is kept as given rather than
			// copied, so a lazy query is evaluated again each time it is enumerated.
			NodeRelationChanges = nodeRelationChanges ?? Enumerable.Empty<NodeRelationChange>();
			NodeEntryRelationChanges = nodeEntryRelationChanges ?? Enumerable.Empty<NodeEntryRelationChange>();
			EntryRelationChanges = entryRelationChanges ?? Enumerable.Empty<EntryRelationChange>();
		}
	}
}
