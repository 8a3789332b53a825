/*
 * Holds the public catalog change events for entries, nodes, catalogs, catalog languages,
 * associations and relations, and gives each one an internal raise method that calls its
 * subscribers with the sender and arguments passed in. Code outside the assembly can only
 * subscribe. Raising goes through the internal methods, which EventContextProxy calls when a
 * listener callback arrives. Handlers run synchronously on the caller's thread, so a handler that
 * throws stops the handlers after it, and the exception reaches whoever raised the event.
 */
using System;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog.Events
{
    /// <summary>
    /// One shared instance per container, so every subscriber added through ICatalogEvents lands on
    /// the same handler lists.
    /// </summary>
    [ServiceConfiguration(typeof(ICatalogEvents), Lifecycle = ServiceInstanceScope.Singleton)]
    internal class DefaultCatalogEvents: ICatalogEvents
    {
		/// <summary>
		/// Most kinds have an Updating and an Updated event that share one argument type. Deletions
		/// use their own argument types, and catalog languages have only an Updated event.
		/// </summary>
		public event EventHandler<EntryEventArgs> EntryUpdating;
		public event EventHandler<EntryEventArgs> EntryUpdated;
		public event EventHandler<DeletedEntryEventArgs> EntryDeleted;
		public event EventHandler<NodeEventArgs> NodeUpdating;
		public event EventHandler<NodeEventArgs> NodeUpdated;
		public event EventHandler<DeletedNodeEventArgs> NodeDeleted;
		public event EventHandler<CatalogEventArgs> CatalogUpdating;
		public event EventHandler<CatalogEventArgs> CatalogUpdated;
		public event EventHandler<DeletedCatalogEventArgs> CatalogDeleted;
		public event EventHandler<CatalogLanguageEventArgs> CatalogLanguageUpdated;
		public event EventHandler<AssociationEventArgs> AssociationUpdating;
		public event EventHandler<AssociationEventArgs> AssociationUpdated;
		public event EventHandler<DeletedAssociationEventArgs> AssociationDeleted;
		public event EventHandler<RelationEventArgs> RelationUpdating;
		public event EventHandler<RelationEventArgs> RelationUpdated;
		public event EventHandler<DeletedRelationEventArgs> RelationDeleted;
		
		internal void RaiseEntryUpdating(object sender, EntryEventArgs e)
	    {
		    // The null-conditional invoke reads the delegate field once, so raising with no
		    // subscribers does nothing, and a handler removed mid-call cannot cause a null
		    // reference.
		    EntryUpdating?.Invoke(sender, e);
	    }
		internal void RaiseEntryUpdated(object sender, EntryEventArgs e)
	    {
		    EntryUpdated?.Invoke(sender, e);
	    }
		internal void RaiseEntryDeleted(object sender, DeletedEntryEventArgs e)
	    {
		    EntryDeleted?.Invoke(sender, e);
	    }
		internal void RaiseNodeUpdating(object sender, NodeEventArgs e)
	    {
		    NodeUpdating?.Invoke(sender, e);
	    }
		internal void RaiseNodeUpdated(object sender, NodeEventArgs e)
	    {
		    NodeUpdated?.Invoke(sender, e);
	    }
		internal void RaiseNodeDeleted(object sender, DeletedNodeEventArgs e)
	    {
		    NodeDeleted?.Invoke(sender, e);
	    }
		internal void RaiseCatalogUpdating(object sender, CatalogEventArgs e)
	    {
		    CatalogUpdating?.Invoke(sender, e);
	    }
		internal void RaiseCatalogUpdated(object sender, CatalogEventArgs e)
	    {
		    CatalogUpdated?.Invoke(sender, e);
	    }
		internal void RaiseCatalogDeleted(object sender, DeletedCatalogEventArgs e)
	    {
		    CatalogDeleted?.Invoke(sender, e);
	    }
		internal void RaiseCatalogLanguageUpdated(object sender, CatalogLanguageEventArgs e)
	    {
		    CatalogLanguageUpdated?.Invoke(sender, e);
	    }
		internal void RaiseAssociationUpdating(object sender, AssociationEventArgs e)
	    {
		    AssociationUpdating?.Invoke(sender, e);
	    }
		internal void RaiseAssociationUpdated(object sender, AssociationEventArgs e)
	    {
		    AssociationUpdated?.Invoke(sender, e);
	    }
		internal void RaiseAssociationDeleted(object sender, DeletedAssociationEventArgs e)
	    {
		    AssociationDeleted?.Invoke(sender, e);
	    }
	    internal void RaiseRelationUpdating(object sender, RelationEventArgs e)
	    {
			RelationUpdating?.Invoke(sender, e);
	    }
	    internal void RaiseRelationUpdated(object sender, RelationEventArgs e)
	    {
			RelationUpdated?.Invoke(sender, e);
	    }
	    internal void RaiseRelationDeleted(object sender, DeletedRelationEventArgs e)
	    {
		    RelationDeleted?.Invoke(sender, e);
	    }
    }
}
