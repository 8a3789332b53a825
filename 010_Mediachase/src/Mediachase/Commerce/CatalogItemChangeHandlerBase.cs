using System.Collections.Generic;

namespace Mediachase.Commerce
{
    /// <summary>
    /// Told of the catalog entries that changed, with the catalog item change notifier; registered
    /// as this type by the connectors that keep their own record of changes.
    /// </summary>
    public abstract class CatalogItemChangeHandlerBase
    {
        /// <summary>
        /// Records the ids of the changed catalog entries.
        /// </summary>
        public abstract void InsertChanges(IEnumerable<int> changes);
    }
}
