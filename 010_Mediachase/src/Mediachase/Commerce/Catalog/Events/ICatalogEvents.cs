using System;

namespace Mediachase.Commerce.Catalog.Events
{
	/// <summary>
	/// Catalog change events. The Updating events fire before a change, the Updated events after
	/// it, and the Deleted events carry the deleted item's arguments.
	/// </summary>
	public interface ICatalogEvents
	{
		/// <summary>
		/// Occurs when entry updating.
		/// </summary>
		event EventHandler<EntryEventArgs> EntryUpdating;

		/// <summary>
		/// Occurs when entry updated.
		/// </summary>
		event EventHandler<EntryEventArgs> EntryUpdated;

		/// <summary>
		/// Occurs when entry deleted.
		/// </summary>
		event EventHandler<DeletedEntryEventArgs> EntryDeleted;

		/// <summary>
		/// Occurs when node updating.
		/// </summary>
		event EventHandler<NodeEventArgs> NodeUpdating;

		/// <summary>
		/// Occurs when node updated.
		/// </summary>
		event EventHandler<NodeEventArgs> NodeUpdated;

		/// <summary>
		/// Occurs when node deleted.
		/// </summary>
		event EventHandler<DeletedNodeEventArgs> NodeDeleted;

		/// <summary>
		/// Occurs when catalog updating.
		/// </summary>
		event EventHandler<CatalogEventArgs> CatalogUpdating;

		/// <summary>
		/// Occurs when catalog updated.
		/// </summary>
		event EventHandler<CatalogEventArgs> CatalogUpdated;

		/// <summary>
		/// Occurs when catalog deleted.
		/// </summary>
		event EventHandler<DeletedCatalogEventArgs> CatalogDeleted;

		/// <summary>
		/// Occurs when catalog language updated.
		/// </summary>
		event EventHandler<CatalogLanguageEventArgs> CatalogLanguageUpdated;

		/// <summary>
		/// Occurs when association updating.
		/// </summary>
		event EventHandler<AssociationEventArgs> AssociationUpdating;

		/// <summary>
		/// Occurs when association updated.
		/// </summary>
		event EventHandler<AssociationEventArgs> AssociationUpdated;

		/// <summary>
		/// Occurs when association deleted.
		/// </summary>
		event EventHandler<DeletedAssociationEventArgs> AssociationDeleted;

		/// <summary>
		/// Occurs when relation updating.
		/// </summary>
		event EventHandler<RelationEventArgs> RelationUpdating;

		/// <summary>
		/// Occurs when relation updated.
		/// </summary>
		event EventHandler<RelationEventArgs> RelationUpdated;

		/// <summary>
		/// Occurs when relation deleted.
		/// </summary>
		event EventHandler<DeletedRelationEventArgs> RelationDeleted;
	}
}
