using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EPiServer.Commerce.Catalog.ContentTypes;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Objects;

namespace EPiServer.Commerce.Catalog
{
    /// <summary>
    /// Serves the catalogs, nodes and entries of the catalog system as content, under the links of
    /// <see cref="ReferenceConverter"/>: the catalogs under the root link; under a catalog its top nodes and the entries
    /// in none of its nodes; under a node its child nodes and the entries linked to it. An entry's parent is the node
    /// it is primarily linked to, else its catalog; its media are the contents whose guids are its asset keys. The catalog
    /// system is resolved at each read, as it lives for a request or thread.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class CatalogContentProvider : ContentProvider
    {
        private readonly IServiceLocator _serviceLocator;
        private readonly ReferenceConverter _referenceConverter;
        private readonly IContentLoader _contentLoader;

        public CatalogContentProvider(IServiceLocator serviceLocator, ReferenceConverter referenceConverter, IContentLoader contentLoader)
        {
            _serviceLocator = serviceLocator;
            _referenceConverter = referenceConverter;
            _contentLoader = contentLoader;
            ProviderKey = ReferenceConverter.CatalogProviderKey;
        }

        private ICatalogSystem CatalogSystem => _serviceLocator.GetInstance<ICatalogSystem>();

        /// <inheritdoc />
        public override IContent LoadContent(ContentReference contentLink)
        {
            var id = _referenceConverter.GetObjectId(contentLink);
            switch (_referenceConverter.GetContentType(contentLink))
            {
                case CatalogContentType.Catalog:
                    return CreateCatalogs(CatalogSystem.GetCatalogDto(id)).FirstOrDefault();
                case CatalogContentType.CatalogNode:
                    return CreateNodes(CatalogSystem.GetCatalogNodeDto(id)).FirstOrDefault();
                case CatalogContentType.CatalogEntry:
                    return CreateEntries(CatalogSystem.GetCatalogEntryDto(id)).FirstOrDefault();
                default:
                    return null;
            }
        }

        /// <inheritdoc />
        public override IEnumerable<IContent> LoadChildren(ContentReference contentLink)
        {
            var id = _referenceConverter.GetObjectId(contentLink);
            switch (_referenceConverter.GetContentType(contentLink))
            {
                case CatalogContentType.Root:
                    return CreateCatalogs(CatalogSystem.GetCatalogDto()).ToList();
                case CatalogContentType.Catalog:
                    // Parent node 0 gives the top nodes, and every entry of the catalog.
                    return CreateNodes(CatalogSystem.GetCatalogNodesDto(id, 0)).Cast<IContent>()
                        .Concat(CreateEntries(CatalogSystem.GetCatalogEntriesDto(id, 0)).Where(entry => entry.ParentLink.CompareToIgnoreWorkID(contentLink)))
                        .ToList();
                case CatalogContentType.CatalogNode:
                    var node = CatalogSystem.GetCatalogNodeDto(id).CatalogNode.FirstOrDefault();
                    return node == null ? new List<IContent>() : CreateNodes(CatalogSystem.GetCatalogNodesDto(node.CatalogId, id)).Cast<IContent>()
                        .Concat(CreateEntries(CatalogSystem.GetCatalogEntriesDto(node.CatalogId, id)))
                        .ToList();
                default:
                    return new List<IContent>();
            }
        }

        private IEnumerable<CatalogContent> CreateCatalogs(CatalogDto dto)
        {
            return dto.Catalog.Select(row => new CatalogContent
            {
                CatalogId = row.CatalogId,
                Name = row.Name,
                ContentGuid = row.ContentGuid,
                MasterLanguage = CultureInfo.GetCultureInfo(row.DefaultLanguage),
                ContentLink = _referenceConverter.GetContentLink(row.CatalogId, CatalogContentType.Catalog, 0),
                ParentLink = _referenceConverter.GetRootLink()
            });
        }

        private IEnumerable<NodeContent> CreateNodes(CatalogNodeDto dto)
        {
            return dto.CatalogNode.Select(row => new NodeContent
            {
                Name = row.Name,
                ContentGuid = row.ContentGuid,
                ContentLink = _referenceConverter.GetContentLink(row.CatalogNodeId, CatalogContentType.CatalogNode, 0),
                ParentLink = row.ParentNodeId == 0
                    ? _referenceConverter.GetContentLink(row.CatalogId, CatalogContentType.Catalog, 0)
                    : _referenceConverter.GetContentLink(row.ParentNodeId, CatalogContentType.CatalogNode, 0)
            });
        }

        /// <summary>
        /// The entries of the classes that have a content type (products, variations and packages).
        /// </summary>
        private IEnumerable<EntryContentBase> CreateEntries(CatalogEntryDto dto)
        {
            foreach (var row in dto.CatalogEntry)
            {
                var entry = row.ClassTypeId == EntryType.Product ? new ProductContent()
                    : row.ClassTypeId == EntryType.Variation ? new VariationContent()
                    : row.ClassTypeId == EntryType.Package ? (EntryContentBase)new PackageContent()
                    : null;
                if (entry == null)
                {
                    continue;
                }
                var parentNode = row.GetNodeEntryRelationRows().OrderByDescending(relation => relation.IsPrimary).FirstOrDefault();
                entry.Code = row.Code;
                entry.Name = row.Name;
                entry.ContentGuid = row.ContentGuid;
                entry.ContentLink = _referenceConverter.GetContentLink(row.CatalogEntryId, CatalogContentType.CatalogEntry, 0);
                entry.ParentLink = parentNode == null
                    ? _referenceConverter.GetContentLink(row.CatalogId, CatalogContentType.Catalog, 0)
                    : _referenceConverter.GetContentLink(parentNode.CatalogNodeId, CatalogContentType.CatalogNode, 0);
                foreach (var asset in row.GetCatalogItemAssetRows())
                {
                    if (Guid.TryParse(asset.AssetKey, out var assetGuid) && _contentLoader.TryGet(assetGuid, out IContent media))
                    {
                        entry.CommerceMediaCollection.Add(new CommerceMedia { AssetLink = media.ContentLink });
                    }
                }
                yield return entry;
            }
        }
    }
}
