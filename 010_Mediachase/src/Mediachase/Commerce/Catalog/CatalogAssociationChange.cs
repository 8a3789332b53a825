using System;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Defines changes to catalog entry associations.
    /// </summary>
    public class CatalogAssociationChange : IEquatable<CatalogAssociationChange>
    {
        /// <summary>
        /// Id of the association which was modified.
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Name of the association which was modified.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Description of the association which was modified.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Identifier for the catalog entry.
        /// </summary>
        public int CatalogEntryId { get; }

        /// <summary>
        /// Sort order.
        /// </summary>
        public int SortOrder { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogAssociationChange"/> class.
        /// </summary>
        /// <param name="id">Id of the association which was modified.</param>
        /// <param name="name">Name of the association which was modified.</param>
        /// <param name="description">Description of the association which was modified.</param>
        /// <param name="catalogEntryId">Identifier for the catalog entry.</param>
        /// <param name="sortOrder">Sort order.</param>
        public CatalogAssociationChange(int id, string name, string description, int catalogEntryId, int sortOrder)
        {
            Id = id;
            Name = name;
            Description = description;
            CatalogEntryId = catalogEntryId;
            SortOrder = sortOrder;
        }

        /// <inheritdoc />
        public bool Equals(CatalogAssociationChange other)
        {
            // Name and description compare case-insensitively while the hash uses only Id, which
            // stays consistent because equal instances always share an Id.
            return
                other != null &&
                Id == other.Id &&
                CatalogEntryId == other.CatalogEntryId &&
                SortOrder == other.SortOrder &&
                string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(Description, other.Description, StringComparison.OrdinalIgnoreCase);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as CatalogAssociationChange);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashing on Id alone means changes to one association with different names or sort
            // orders land in the same bucket.
            return Id;
        }
    }
}
