/*
 * Event arguments listing entry changes; a null list becomes an empty sequence, so handlers can
 * enumerate Changes without a null check.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Catalog.Events
{
    public class EntryEventArgs : CatalogSystemEventArgs
    {
        public EntryEventArgs(string eventName, IEnumerable<EntryChange> changes) : base(eventName)
        {
            Changes = changes ?? Enumerable.Empty<EntryChange>();
        }
        
        public IEnumerable<EntryChange> Changes { get; }
    }
}
