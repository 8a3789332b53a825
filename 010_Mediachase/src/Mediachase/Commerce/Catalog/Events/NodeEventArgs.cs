/*
 * Event arguments listing node changes, with null replaced by an empty sequence; HasChangedParent
 * has a public setter, so unlike Changes it can be altered after construction.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Catalog.Events
{
    public class NodeEventArgs : CatalogSystemEventArgs
    {
        public NodeEventArgs(string eventName, 
            IEnumerable<NodeChange> changes, 
            bool hasChangedParent) : base(eventName)
        {
            Changes = changes ?? Enumerable.Empty<NodeChange>();
            HasChangedParent = hasChangedParent;
        }

        public IEnumerable<NodeChange> Changes { get; }

        public bool HasChangedParent { get; set; }
    }
}
