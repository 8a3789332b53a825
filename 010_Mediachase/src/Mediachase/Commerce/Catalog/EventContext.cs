using System;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Events;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Raises catalog events: each event is handed to every registered <see cref="CatalogEventListenerBase"/>,
    /// which pass it on to the catalog event subscribers and to the remote event broadcaster.
    /// </summary>
    public class EventContext
    {
        /// <summary>
        /// Gets the event context of the current HTTP context or thread.
        /// </summary>
        public static EventContext Instance => ServiceLocator.Current.GetInstance<EventContext>();

        /// <summary>
        /// Raises the event that catalogs are being updated.
        /// </summary>
        public virtual void RaiseCatalogUpdatingEvent(object source, CatalogEventArgs args)
        {
            Raise(listener => listener.CatalogUpdating(source, args));
        }

        /// <summary>
        /// Raises the event that catalogs have been updated.
        /// </summary>
        public virtual void RaiseCatalogUpdatedEvent(object source, CatalogEventArgs args)
        {
            Raise(listener => listener.CatalogUpdated(source, args));
        }

        /// <summary>
        /// Raises the event that entries have been updated.
        /// </summary>
        public virtual void RaiseEntryUpdatedEvent(object source, EntryEventArgs args)
        {
            Raise(listener => listener.EntryUpdated(source, args));
        }

        /// <summary>
        /// Raises the event that nodes have been updated.
        /// </summary>
        public virtual void RaiseNodeUpdatedEvent(object source, NodeEventArgs args)
        {
            Raise(listener => listener.NodeUpdated(source, args));
        }

        /// <summary>
        /// The listeners are resolved on each event, so all registered listeners are called in registration order.
        /// </summary>
        private static void Raise(Action<CatalogEventListenerBase> raise)
        {
            foreach (var listener in ServiceLocator.Current.GetAllInstances<CatalogEventListenerBase>())
            {
                raise(listener);
            }
        }
    }
}
