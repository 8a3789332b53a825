using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Catalog.Events
{
    /// <summary>
    /// Event arguments that give access to information about catalog node association actions.
    /// </summary>
    public class AssociationEventArgs : CatalogSystemEventArgs
    {
        public AssociationEventArgs(string eventName, IEnumerable<AssociationChange> changes) : base(eventName)
        {
            // A null list becomes empty, so listeners and the broadcaster can enumerate Changes
            // without a null check.
            Changes = changes ?? Enumerable.Empty<AssociationChange>();
        }

        public IEnumerable<AssociationChange> Changes { get; }
    }
}
