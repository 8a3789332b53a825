using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Catalog.Events
{
    /// <summary>
    /// Tells which catalogs, nodes, entries and associations were changed, locally and to the other
    /// servers. It is serialized to travel between servers.
    /// </summary>
    [Serializable]
    public class CatalogContentUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the kind of change, one of the event type names of <see cref="CatalogEventBroadcaster"/>.
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Gets or sets whether the raising application has catalog content model types.
        /// </summary>
        public bool ApplicationHasContentModelTypes { get; set; }

        /// <summary>
        /// Gets or sets whether a changed node got another parent.
        /// </summary>
        public bool HasChangedParent { get; set; }

        /// <summary>
        /// Gets or sets the ids of the changed catalogs.
        /// </summary>
        public IEnumerable<int> CatalogIds { get; set; } = new int[0];

        /// <summary>
        /// Gets or sets the ids of the changed nodes.
        /// </summary>
        public IEnumerable<int> CatalogNodeIds { get; set; } = new int[0];

        /// <summary>
        /// Gets or sets the ids of the changed entries.
        /// </summary>
        public IEnumerable<int> CatalogEntryIds { get; set; } = new int[0];

        /// <summary>
        /// Gets or sets the ids of the changed associations.
        /// </summary>
        public IEnumerable<int> CatalogAssociationIds { get; set; } = new int[0];

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{EventType}: catalogs [{Join(CatalogIds)}], nodes [{Join(CatalogNodeIds)}], entries [{Join(CatalogEntryIds)}], associations [{Join(CatalogAssociationIds)}]";
        }

        private static string Join(IEnumerable<int> ids)
        {
            return ids == null ? string.Empty : string.Join(",", ids.Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }
    }
}
