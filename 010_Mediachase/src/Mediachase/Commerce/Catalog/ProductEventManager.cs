using System;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Events;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Static catalog change events for code that cannot take <see cref="ICatalogEvents"/> from the service
    /// container: each event is raised when the matching updated or deleted event of the container's
    /// <see cref="ICatalogEvents"/> is raised.
    /// </summary>
    public static class ProductEventManager
    {
        static ProductEventManager()
        {
            var events = ServiceLocator.Current.GetInstance<ICatalogEvents>();
            events.EntryUpdated += (sender, e) => Raise(CatalogEntryUpdated, sender, e);
            events.EntryDeleted += (sender, e) => Raise(CatalogEntryUpdated, sender, e);
            events.NodeUpdated += (sender, e) => Raise(CatalogNodeUpdated, sender, e);
            events.NodeDeleted += (sender, e) => Raise(CatalogNodeUpdated, sender, e);
            events.CatalogUpdated += (sender, e) => Raise(CatalogUpdated, sender, e);
            events.CatalogDeleted += (sender, e) => Raise(CatalogUpdated, sender, e);
            events.AssociationUpdated += (sender, e) => Raise(AssociationUpdated, sender, e);
            events.AssociationDeleted += (sender, e) => Raise(AssociationUpdated, sender, e);
            events.RelationUpdated += (sender, e) => Raise(RelationUpdated, sender, e);
            events.RelationDeleted += (sender, e) => Raise(RelationUpdated, sender, e);
        }

        /// <summary>
        /// Occurs when a catalog entry is updated or deleted.
        /// </summary>
        public static event EventHandler<ProductUpdatedEventArgs> CatalogEntryUpdated;

        /// <summary>
        /// Occurs when a catalog node is updated or deleted.
        /// </summary>
        public static event EventHandler<ProductUpdatedEventArgs> CatalogNodeUpdated;

        /// <summary>
        /// Occurs when a catalog is updated or deleted.
        /// </summary>
        public static event EventHandler<ProductUpdatedEventArgs> CatalogUpdated;

        /// <summary>
        /// Occurs when an association is updated or deleted.
        /// </summary>
        public static event EventHandler<ProductUpdatedEventArgs> AssociationUpdated;

        /// <summary>
        /// Occurs when a relation is updated or deleted.
        /// </summary>
        public static event EventHandler<ProductUpdatedEventArgs> RelationUpdated;

        private static void Raise(EventHandler<ProductUpdatedEventArgs> handler, object sender, CatalogSystemEventArgs e)
        {
            handler?.Invoke(sender, new ProductUpdatedEventArgs());
        }
    }

    /// <summary>
    /// Arguments of the <see cref="ProductEventManager"/> events.
    /// </summary>
    public class ProductUpdatedEventArgs : EventArgs
    {
    }
}
