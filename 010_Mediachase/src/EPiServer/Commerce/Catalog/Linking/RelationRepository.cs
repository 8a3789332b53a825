using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;

namespace EPiServer.Commerce.Catalog.Linking
{
    /// <summary>
    /// Reads the entry relations from the catalog system.
    /// </summary>
    [ServiceConfiguration(typeof(IRelationRepository))]
    public class RelationRepository : IRelationRepository
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly ReferenceConverter _referenceConverter;

        public RelationRepository(ICatalogSystem catalogSystem, ReferenceConverter referenceConverter)
        {
            _catalogSystem = catalogSystem;
            _referenceConverter = referenceConverter;
        }

        /// <inheritdoc />
        public IEnumerable<ContentReference> GetParents(ContentReference childLink)
        {
            var childId = _referenceConverter.GetObjectId(childLink);
            return _catalogSystem.GetCatalogRelationDto(childId).CatalogEntryRelation
                .Where(relation => relation.ChildEntryId == childId)
                .OrderBy(relation => relation.SortOrder)
                .Select(relation => _referenceConverter.GetContentLink(relation.ParentEntryId, CatalogContentType.CatalogEntry, 0))
                .ToList();
        }
    }
}
