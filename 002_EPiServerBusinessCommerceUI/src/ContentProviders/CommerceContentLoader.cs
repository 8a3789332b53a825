using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;

namespace EPiServer.Business.Commerce.ContentProviders
{
    /// <summary>
    /// Reads the catalog tree through the catalog system, with the content links of the catalog content
    /// provider's identity scheme (<see cref="ReferenceConverter"/>); the commerce root is its root link.
    /// </summary>
    [ServiceConfiguration(typeof(ICommerceContentLoader))]
    public class CommerceContentLoader : ICommerceContentLoader
    {
        private readonly ReferenceConverter _referenceConverter;

        public CommerceContentLoader(ReferenceConverter referenceConverter)
        {
            _referenceConverter = referenceConverter;
        }

        public IEnumerable<T> GetCatalogNodes<T>(ContentReference parentLink, IMarket market) where T : CommerceContent, new()
        {
            var catalogSystem = CatalogContext.Current;
            var parentType = _referenceConverter.GetContentType(parentLink);
            if (parentType == CatalogContentType.Root)
            {
                return catalogSystem.GetCatalogDto().Catalog.Cast<CatalogDto.CatalogRow>()
                    .Select(row => Create<T>(row.Name, row.CatalogId, CatalogContentType.Catalog, parentLink, null))
                    .ToList();
            }

            int catalogId, parentNodeId;
            if (parentType == CatalogContentType.Catalog)
            {
                catalogId = _referenceConverter.GetObjectId(parentLink);
                parentNodeId = 0;
            }
            else
            {
                parentNodeId = _referenceConverter.GetObjectId(parentLink);
                catalogId = catalogSystem.GetCatalogNode(parentNodeId).CatalogId;
            }

            var nodes = catalogSystem.GetCatalogNodes(catalogId, parentNodeId).CatalogNode ?? new Mediachase.Commerce.Catalog.Objects.CatalogNode[0];
            return nodes.Where(node => node.ParentNodeId == parentNodeId)
                .Select(node => Create<T>(node.Name, node.CatalogNodeId, CatalogContentType.CatalogNode, parentLink, node.ID))
                .ToList();
        }

        public IEnumerable<T> GetCatalogEntries<T>(ContentReference parentLink, int? start, int? end, IMarket market, out int totalCount) where T : CommerceContent, new()
        {
            var catalogSystem = CatalogContext.Current;
            var nodeId = _referenceConverter.GetObjectId(parentLink);
            var node = catalogSystem.GetCatalogNode(nodeId);
            var rows = catalogSystem.GetCatalogEntriesDto(node.CatalogId, nodeId).CatalogEntry.Cast<CatalogEntryDto.CatalogEntryRow>().ToList();
            totalCount = rows.Count;
            var first = start ?? 0;
            return rows.Skip(first).Take(Math.Max(0, (end ?? rows.Count - 1) - first + 1))
                .Select(row => CreateEntry<T>(row, parentLink))
                .ToList();
        }

        public T GetContent<T>(ContentReference contentLink, IMarket market) where T : CommerceContent, new()
        {
            var rows = CatalogContext.Current.GetCatalogEntriesDto(new[] { _referenceConverter.GetObjectId(contentLink) }).CatalogEntry;
            return rows.Count == 0 ? null : CreateEntry<T>(rows[0], ContentReference.EmptyReference);
        }

        private T CreateEntry<T>(CatalogEntryDto.CatalogEntryRow row, ContentReference parentLink) where T : CommerceContent, new()
        {
            var content = Create<T>(row.Name, row.CatalogEntryId, CatalogContentType.CatalogEntry, parentLink, row.Code);
            content.ContentGuid = row.ContentGuid;
            return content;
        }

        private T Create<T>(string name, int objectId, CatalogContentType type, ContentReference parentLink, string code) where T : CommerceContent, new()
        {
            var content = new T
            {
                Name = name,
                ContentLink = _referenceConverter.GetContentLink(objectId, type, 0),
                ParentLink = new PageReference(parentLink)
            };
            content["DisplayName"] = name;
            if (type == CatalogContentType.CatalogEntry)
            {
                content["ProductName"] = name;
            }
            if (code != null)
            {
                content["Code"] = code;
            }
            return content;
        }
    }
}
