namespace Mediachase.Commerce.Catalog.Events
{
    /// <summary>
    /// An abstract base class for classes that want to listen to catalog object events.
    /// </summary>
    /// <remarks>
    /// The default implementation of each method does nothing. Use this as a base class
    /// for classes that need to handle only a few of the catalog events.
    /// </remarks>
    public abstract class CatalogEventListenerBase
    {
        /// <summary>
        /// Implement this method to listen to entry created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the entry</param>
        public virtual void EntryUpdating(object source, EntryEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to entry created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the entry</param>
        public virtual void EntryUpdated(object source, EntryEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to entry deleted events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the deleted entry</param>
        public virtual void EntryDeleted(object source, DeletedEntryEventArgs args)
        {
        }

        /// <summary>
        /// Implement this method to listen to node created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the node</param>
        public virtual void NodeUpdating(object source, NodeEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to node created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the node</param>
        public virtual void NodeUpdated(object source, NodeEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to node deleted events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the deleted node</param>
        public virtual void NodeDeleted(object source, DeletedNodeEventArgs args)
        {
        }

        /// <summary>
        /// Implement this method to listen to catalog created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the catalog</param>
        public virtual void CatalogUpdating(object source, CatalogEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to catalog created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the catalog</param>
        public virtual void CatalogUpdated(object source, CatalogEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to catalog deleted events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the deleted catalog</param>
        public virtual void CatalogDeleted(object source, DeletedCatalogEventArgs args)
        {
        }

        /// <summary>
        /// Implement this method to listen to catalog language added/edited/deleted events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the language</param>
        public virtual void CatalogLanguageUpdated(object source, CatalogLanguageEventArgs args)
        {
        }

        /// <summary>
        /// Implement this method to listen to catalog node association created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the catalog node association</param>
        public virtual void AssociationUpdating(object source, AssociationEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to catalog node association created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the catalog node association</param>
        public virtual void AssociationUpdated(object source, AssociationEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to catalog node association deleted events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the deleted catalog node association</param>
        public virtual void AssociationDeleted(object source, DeletedAssociationEventArgs args)
        {
        }

        /// <summary>
        /// Implement this method to listen to catalog relation created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the catalog relation</param>
        public virtual void RelationUpdating(object source, RelationEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to catalog relation created/edited events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the catalog relation</param>
        public virtual void RelationUpdated(object source, RelationEventArgs args)
        {
        }
        /// <summary>
        /// Implement this method to listen to catalog relation deleted events.
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="args">Information about the deleted catalog relation</param>
        public virtual void RelationDeleted(object source, DeletedRelationEventArgs args)
        {
        }
    }

}
