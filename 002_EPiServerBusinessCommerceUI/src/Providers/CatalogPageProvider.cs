using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Core;
using EPiServer.Globalization;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;

namespace EPiServer.Business.Commerce.Providers
{
    /// <summary>
    /// The catalog's page provider: it serves the catalogs as pages under its entry point, their nodes under them and
    /// each entry under the node it is primarily linked to (else under its catalog), with the ids that
    /// <see cref="MappedPPDB"/> gives them. A page's guid is its catalog item's content guid, so it stays the same
    /// for as long as the item is stored; a catalog's and a node's page hold the item's name as "NodeName" and a node's
    /// its code as "CatalogNode"; an entry's page links to the entry's SEO URL in the content language. The catalog
    /// data it shows comes from the catalog cache.
    /// </summary>
    public class CatalogPageProvider : PageProviderBase
    {
        private const string CatalogType = "Catalog";
        private const string NodeType = "CatalogNode";
        private const string EntryType = "CatalogEntry";

        /// <summary>
        /// Drops the cached catalog data, so the next read goes to the database.
        /// </summary>
        public static void ClearCacheData()
        {
            CatalogCache.Clear();
        }

        /// <summary>
        /// Gets the page of a catalog, node or entry; null for a link that no catalog item of the provider was mapped to
        /// or whose item is gone.
        /// </summary>
        public override PageData LoadPage(PageReference pageLink)
        {
            int id;
            switch (ItemType(pageLink, out id))
            {
                case CatalogType:
                    return CreateCatalogPages(CatalogContext.Current.GetCatalogDto(id)).FirstOrDefault();
                case NodeType:
                    return CreateNodePages(CatalogContext.Current.GetCatalogNodeDto(id)).FirstOrDefault();
                case EntryType:
                    var entries = CatalogContext.Current.GetCatalogEntryDto(id);
                    return entries.CatalogEntry.Count == 0 ? null : CreateEntryPage(entries.CatalogEntry[0]);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the catalogs' pages under the entry point, a catalog's top nodes' pages under its page and a node's child
        /// nodes' pages under its page.
        /// </summary>
        public override IEnumerable<PageData> LoadChildren(PageReference pageLink)
        {
            if (!pageLink.IsExternalProvider)
            {
                return CreateCatalogPages(CatalogContext.Current.GetCatalogDto()).ToList();
            }

            int id;
            switch (ItemType(pageLink, out id))
            {
                case CatalogType:
                    return CreateNodePages(CatalogContext.Current.GetCatalogNodesDto(id, 0)).ToList();
                case NodeType:
                    var node = CatalogContext.Current.GetCatalogNodeDto(id).CatalogNode.FirstOrDefault();
                    return node == null ? new List<PageData>() : CreateNodePages(CatalogContext.Current.GetCatalogNodesDto(node.CatalogId, id)).ToList();
                default:
                    return new List<PageData>();
            }
        }

        /// <summary>
        /// Gets the type of the catalog item that the provider mapped the link's id to, and the item's id; null when it
        /// mapped none.
        /// </summary>
        private string ItemType(PageReference pageLink, out int itemId)
        {
            itemId = 0;
            var mapping = MappedPPDB.Instance.LoadMapping(pageLink.ID);
            var key = mapping == null ? null : MappedPPDB.SplitKey(mapping.Key);
            if (key == null || key.Length != 3 || key[0] != Name || !int.TryParse(key[2], out itemId))
            {
                return null;
            }
            return key[1];
        }

        private PageReference Link(string itemType, int itemId)
        {
            return new PageReference(MappedPPDB.Instance.LoadMapping(Name, itemType, itemId).Id, Name);
        }

        private static PageData Published(PageData page)
        {
            page.Status = VersionStatus.Published;
            page.LanguageBranch = ContentLanguage.PreferredCulture.Name;
            return page;
        }

        private IEnumerable<PageData> CreateCatalogPages(CatalogDto dto)
        {
            foreach (var row in dto.Catalog)
            {
                var page = Published(new PageData
                {
                    Name = row.Name,
                    ContentGuid = row.ContentGuid,
                    ContentLink = Link(CatalogType, row.CatalogId),
                    ParentLink = EntryPoint
                });
                page["NodeName"] = row.Name;
                yield return page;
            }
        }

        private IEnumerable<PageData> CreateNodePages(CatalogNodeDto dto)
        {
            foreach (var row in dto.CatalogNode)
            {
                var seo = row.GetCatalogItemSeoRows()
                    .Where(s => !string.IsNullOrEmpty(s.Uri))
                    .OrderBy(s => string.Equals(s.LanguageCode, ContentLanguage.PreferredCulture.Name, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                    .FirstOrDefault();
                var page = Published(new PageData
                {
                    Name = row.Name,
                    ContentGuid = row.ContentGuid,
                    ContentLink = Link(NodeType, row.CatalogNodeId),
                    ParentLink = row.ParentNodeId == 0 ? Link(CatalogType, row.CatalogId) : Link(NodeType, row.ParentNodeId),
                    LinkURL = seo == null ? string.Empty : "~/" + seo.Uri
                });
                page["NodeName"] = row.Name;
                page["CatalogNode"] = row.Code;
                yield return page;
            }
        }

        private PageData CreateEntryPage(CatalogEntryDto.CatalogEntryRow row)
        {
            var page = Published(row.GetProductViewPage(ContentLanguage.PreferredCulture.Name));
            var parentNode = row.GetNodeEntryRelationRows().OrderByDescending(relation => relation.IsPrimary).FirstOrDefault();
            page.ContentGuid = row.ContentGuid;
            page.ContentLink = Link(EntryType, row.CatalogEntryId);
            page.ParentLink = parentNode == null ? Link(CatalogType, row.CatalogId) : Link(NodeType, parentNode.CatalogNodeId);
            return page;
        }
    }
}
