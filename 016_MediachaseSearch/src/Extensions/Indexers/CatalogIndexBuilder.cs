using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Pricing;

namespace Mediachase.Search.Extensions.Indexers
{
    /// <summary>
    /// Writes catalog entries into the catalog entry index of an application, one document per
    /// entry and language: its key, code, name, type, activity and dates, the catalog, the nodes
    /// and outlines it lies under, its lowest price per currency and per currency and market, and
    /// its meta field values. Field names are lower case, as the search criteria query them.
    /// </summary>
    public class CatalogIndexBuilder : BaseCatalogIndexBuilder
    {
        /// <summary>
        /// How many entries of the indexing search set are read at a time.
        /// </summary>
        private const int PageSize = 100;

        private readonly SearchManager _searchManager;
        private readonly ICatalogSystem _catalogSystem;
        private readonly IPriceService _priceService;

        public CatalogIndexBuilder(SearchManager searchManager)
        {
            _searchManager = searchManager;
        }

        /// <summary>
        /// Makes an indexer that reads the entries from the catalog system and their prices from the price service.
        /// </summary>
        public CatalogIndexBuilder(SearchManager searchManager, ICatalogSystem catalogSystem, IPriceService priceService)
            : this(searchManager)
        {
            _catalogSystem = catalogSystem;
            _priceService = priceService;
        }

        /// <summary>
        /// Indexes the entries of every catalog in each of its languages, read from the catalog system through its
        /// indexing search set a page at a time, with their nodes and prices; the work of an <see cref="IndexBuilder"/>'s
        /// build, which hands it the date of the last one (none for a rebuild).
        /// </summary>
        /// <param name="changedSince">When given, only the entries changed since then are asked for.</param>
        /// <returns>The number of documents indexed.</returns>
        public int IndexCatalogs(DateTime? changedSince)
        {
            int count = 0;
            foreach (CatalogDto.CatalogRow catalog in _catalogSystem.GetCatalogDto().Catalog)
            {
                var nodes = _catalogSystem.GetCatalogNodesDto(catalog.CatalogId).CatalogNode.ToDictionary(row => row.CatalogNodeId,
                    row => new CatalogNode { CatalogNodeId = row.CatalogNodeId, ID = row.Code, ParentNodeId = row.ParentNodeId });
                var languages = catalog.GetCatalogLanguageRows().Select(l => l.LanguageCode)
                    .Concat(new[] { catalog.DefaultLanguage }).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                var searchSetId = Guid.NewGuid();
                int total = _catalogSystem.StartFindItemsForIndexing(searchSetId, catalog.CatalogId, changedSince.HasValue, changedSince, null);
                for (int first = 0; first < total; first += PageSize)
                {
                    var entries = ReadEntries(_catalogSystem.ContinueFindItemsForIndexing(searchSetId, first, PageSize), nodes);
                    count += languages.Sum(language => IndexEntries(catalog.Name, language, entries, nodes));
                }
            }

            return count;
        }

        /// <summary>
        /// Makes the entries of a page of the search set, in the catalog's nodes they are related to, with their prices.
        /// </summary>
        private List<Entry> ReadEntries(CatalogEntryDto dto, IDictionary<int, CatalogNode> catalogNodes)
        {
            var rows = dto.CatalogEntry.Cast<CatalogEntryDto.CatalogEntryRow>().ToList();
            var prices = _priceService.GetCatalogEntryPrices(rows.Select(row => new CatalogKey(row))).ToLookup(p => p.CatalogKey.CatalogEntryCode, StringComparer.OrdinalIgnoreCase);
            return rows.Select(row => new Entry(null, null, row, CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo)
            {
                Nodes = new CatalogNodes { CatalogNode = row.GetNodeEntryRelationRows().Where(r => catalogNodes.ContainsKey(r.CatalogNodeId)).Select(r => catalogNodes[r.CatalogNodeId]).ToArray() },
                PriceValues = new PriceValues { PriceValue = prices[row.Code].Select(p => new PriceValue(p)).ToArray() }
            }).ToList();
        }

        /// <summary>
        /// Indexes the entries of a catalog in a language, replacing their earlier documents, and
        /// sends the changes to the index.
        /// </summary>
        /// <param name="catalogName">The name of the catalog the entries belong to.</param>
        /// <param name="language">The language of the entries' names and values.</param>
        /// <param name="entries">The entries, with their nodes, prices and meta field values.</param>
        /// <param name="catalogNodes">The nodes of the catalog by id, to write the entries' outlines with.</param>
        /// <returns>The number of entries indexed.</returns>
        public int IndexEntries(string catalogName, string language, IEnumerable<Entry> entries, IDictionary<int, CatalogNode> catalogNodes)
        {
            int count = 0;
            foreach (Entry entry in entries)
            {
                _searchManager.Index(new CatalogEntrySearchCriteria().Scope, CreateDocument(catalogName, language, entry, catalogNodes));
                count++;
            }

            _searchManager.Commit();
            return count;
        }

        /// <summary>
        /// Makes the document of an entry in a language.
        /// </summary>
        protected virtual SearchDocument CreateDocument(string catalogName, string language, Entry entry, IDictionary<int, CatalogNode> catalogNodes)
        {
            var document = new SearchDocument();
            document.Add(new SearchField("id", entry.CatalogEntryId + "-" + language.ToLowerInvariant()));
            document.Add(new SearchField(FieldConstants.Id, entry.CatalogEntryId));
            document.Add(new SearchField("code", entry.ID));
            document.Add(new SearchField("name", entry.Name));
            document.Add(new SearchField(FieldConstants.Language, language.ToLowerInvariant()));
            document.Add(new SearchField(FieldConstants.Catalog, catalogName));
            document.Add(new SearchField(FieldConstants.ClassType, (entry.EntryType ?? string.Empty).ToLowerInvariant()));
            document.Add(new SearchField(FieldConstants.IsActive, entry.IsActive));
            document.Add(new SearchField(FieldConstants.StartDate, entry.StartDate));
            document.Add(new SearchField(FieldConstants.EndDate, entry.EndDate));

            CatalogNode[] nodes = entry.Nodes != null && entry.Nodes.CatalogNode != null ? entry.Nodes.CatalogNode : new CatalogNode[0];
            if (nodes.Length > 0)
            {
                document.Add(new SearchField(FieldConstants.Node, nodes.Select(n => (object)n.ID).ToArray()));
                document.Add(new SearchField(FieldConstants.Outline, nodes.SelectMany(n => GetOutlines(catalogName, n, catalogNodes)).Distinct().Cast<object>().ToArray()));
            }

            foreach (var price in GetLowestPrices(entry))
            {
                document.Add(new SearchField(price.Key, price.Value));
            }

            if (entry.ItemAttributes != null && entry.ItemAttributes.Attribute != null)
            {
                foreach (ItemAttribute attribute in entry.ItemAttributes.Attribute.Where(a => a.Value != null && a.Value.Length > 0))
                {
                    document.Add(new SearchField(attribute.Name.ToLowerInvariant(), attribute.Value.Cast<object>().ToArray()));
                }
            }

            return document;
        }

        /// <summary>
        /// Gets the outline of the node, "Catalog/parent/node" (the codes from the catalog root down),
        /// and those of its parents, so that a search by a node's outline finds the entries below it too.
        /// </summary>
        private static IEnumerable<string> GetOutlines(string catalogName, CatalogNode node, IDictionary<int, CatalogNode> catalogNodes)
        {
            var codes = new List<string>();
            var seen = new HashSet<int>();
            for (CatalogNode current = node; current != null && seen.Add(current.CatalogNodeId); )
            {
                codes.Insert(0, current.ID);
                CatalogNode parent;
                current = current.ParentNodeId != 0 && catalogNodes.TryGetValue(current.ParentNodeId, out parent) ? parent : null;
            }

            for (int depth = 1; depth <= codes.Count; depth++)
            {
                yield return catalogName + "/" + string.Join("/", codes.Take(depth));
            }
        }

        /// <summary>
        /// Gets the lowest unit price in each currency ("priceusd") and in each currency and market
        /// ("priceusd_us").
        /// </summary>
        private static IEnumerable<KeyValuePair<string, decimal>> GetLowestPrices(Entry entry)
        {
            IEnumerable<PriceValue> prices = entry.PriceValues != null && entry.PriceValues.PriceValue != null ? entry.PriceValues.PriceValue : new PriceValue[0];
            var lowest = new Dictionary<string, decimal>();
            foreach (PriceValue price in prices)
            {
                string currency = "price" + price.UnitPrice.Currency.CurrencyCode.ToLowerInvariant();
                foreach (string field in new[] { currency, currency + "_" + price.MarketId.Value.ToLowerInvariant() })
                {
                    decimal known;
                    if (!lowest.TryGetValue(field, out known) || price.UnitPrice.Amount < known)
                    {
                        lowest[field] = price.UnitPrice.Amount;
                    }
                }
            }

            return lowest;
        }
    }
}
