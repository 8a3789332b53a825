using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Catalog.Search;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Catalog.Impl
{
    /// <summary>
    /// The <see cref="ICatalogSystem"/> over the catalog stored procedures and tables. Every read and
    /// write first passes the licence check; reads go through the catalog cache as
    /// <see cref="GetReadMode"/> says, and a save or delete drops the cached reads of its kind.
    /// </summary>
    internal class CatalogContextImpl : ICatalogSystem, ICatalogSystemEx
    {
        private static readonly string CatalogMasterKey = CatalogCache.CreateCacheKey("catalog");
        private static readonly string NodeMasterKey = CatalogCache.CreateCacheKey("catalognode");
        private static readonly string EntryMasterKey = CatalogCache.CreateCacheKey("catalogentry");
        private static readonly string[] CatalogTables = { "Catalog", "CatalogLanguage" };
        private static readonly string[] NodeTables = { "CatalogNode", "CatalogItemSeo", "CatalogItemAsset" };
        private static readonly string[] EntryTables = { "CatalogEntry", "CatalogItemSeo", "Variation", "CatalogItemAsset", "CatalogAssociation", "NodeEntryRelation", "SalePrice", "Merchant" };
        private static readonly string[] RelationTables = { "CatalogNodeRelation", "CatalogEntryRelation", "NodeEntryRelation" };
        private static readonly string[] AssociationTables = { "AssociationType", "CatalogAssociation", "CatalogEntryAssociation" };

        private readonly IWarehouseRepository _warehouseRepository;
        private readonly IInventoryService _inventoryService;
        private readonly LicenseValidator _licenseValidator;
        private readonly DefaultCatalogMetaDataModule _metaDataContext;
        private readonly IOptions<CatalogOptions> _options;
        private static Injected<EntryIdentityResolver> _entryIdentityResolver;
        private static Injected<NodeIdentityResolver> _nodeIdentityResolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogContextImpl"/> class.
        /// </summary>
        public CatalogContextImpl(IWarehouseRepository warehouseRepository, IInventoryService inventoryService, LicenseValidator licenseValidator, DefaultCatalogMetaDataModule metaDataContext, IOptions<CatalogOptions> options)
        {
            _warehouseRepository = warehouseRepository;
            _inventoryService = inventoryService;
            _licenseValidator = licenseValidator;
            _metaDataContext = metaDataContext;
            _options = options;
            GetReadMode = () => _options.Value.GetReadMode();
        }

        /// <summary>
        /// Gets or sets how reads use the cache.
        /// </summary>
        public Func<ReadMode> GetReadMode { get; set; }

        #region Catalog Methods

        public CatalogDto GetCatalogDto()
        {
            return Read(CatalogMasterKey, "all", () => Load(new CatalogDto(), "calretec_Catalog", CatalogTables));
        }

        public CatalogDto GetCatalogDto(int catalogId, CatalogResponseGroup responseGroup)
        {
            return Read(CatalogMasterKey, Key("id", catalogId, responseGroup.CacheKey), () => Load(new CatalogDto(), "calretec_Catalog_CatalogId", CatalogTables,
                new DataParameter("CatalogId", catalogId, DataParameterType.Int),
                new DataParameter("ResponseGroup", (int)responseGroup.ResponseGroups, DataParameterType.Int)));
        }

        public CatalogDto GetCatalogDto(int catalogId)
        {
            return GetCatalogDto(catalogId, new CatalogResponseGroup());
        }

        /// <summary>
        /// Gets the catalogs of the site.
        /// </summary>
        public CatalogDto GetCatalogDto(Guid siteId)
        {
            return Read(CatalogMasterKey, Key("site", siteId), () => Load(new CatalogDto(), "calretec_Catalog_SiteId", CatalogTables,
                new DataParameter("SiteId", siteId, DataParameterType.UniqueIdentifier)));
        }

        public void SaveCatalog(CatalogDto dto)
        {
            Save(dto, CatalogMasterKey, CatalogTables);
        }

        public void DeleteCatalog(int catalogId)
        {
            Execute("calretec_Catalog_Delete", new DataParameter("CatalogId", catalogId, DataParameterType.Int));
            DropCache();
        }

        #endregion

        #region Search Methods

        public CatalogEntryDto FindItemsDto(CatalogSearchParameters parameters, CatalogSearchOptions options, ref int recordsCount)
        {
            return FindItemsDto(parameters, options, ref recordsCount, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto FindItemsDto(CatalogSearchParameters parameters, CatalogSearchOptions options, ref int recordsCount, CatalogEntryResponseGroup responseGroup)
        {
            return Search(new CatalogEntryDto(), "calretec_CatalogEntry_Search", EntryTables, parameters, options, (int)responseGroup.ResponseGroups, ref recordsCount);
        }

        public int StartFindItemsForIndexing(Guid searchSetId, int catalogId, bool isIncremental, DateTime? earliestModifiedDate, DateTime? latestModifiedDate)
        {
            var recordCount = new DataParameter("RecordCount", DataParameterType.Int) { Direction = ParameterDirection.Output };
            Execute("calretec_CatalogEntry_SearchForIndexing",
                new DataParameter("SearchSetId", searchSetId, DataParameterType.UniqueIdentifier),
                new DataParameter("CatalogId", catalogId, DataParameterType.Int),
                new DataParameter("IsIncremental", isIncremental, DataParameterType.Bit),
                new DataParameter("EarliestModifiedDate", (object)earliestModifiedDate ?? DBNull.Value, DataParameterType.DateTime),
                new DataParameter("LatestModifiedDate", (object)latestModifiedDate ?? DBNull.Value, DataParameterType.DateTime),
                recordCount);
            return recordCount.Value == null || recordCount.Value == DBNull.Value ? 0 : Convert.ToInt32(recordCount.Value, CultureInfo.InvariantCulture);
        }

        public CatalogEntryDto ContinueFindItemsForIndexing(Guid searchSetId, int firstResultIndex, int maxResultCount)
        {
            return Load(new CatalogEntryDto(), "calretec_CatalogEntry_SearchForIndexingContinue", EntryTables,
                new DataParameter("SearchSetId", searchSetId, DataParameterType.UniqueIdentifier),
                new DataParameter("FirstResultIndex", firstResultIndex, DataParameterType.Int),
                new DataParameter("MaxResultCount", maxResultCount, DataParameterType.Int));
        }

        public CatalogNodeDto FindNodesDto(CatalogSearchParameters parameters, CatalogSearchOptions options, ref int recordsCount)
        {
            return FindNodesDto(parameters, options, ref recordsCount, new CatalogNodeResponseGroup());
        }

        public CatalogNodeDto FindNodesDto(CatalogSearchParameters parameters, CatalogSearchOptions options, ref int recordsCount, CatalogNodeResponseGroup responseGroup)
        {
            return Search(new CatalogNodeDto(), "calretec_CatalogNode_Search", NodeTables, parameters, options, (int)responseGroup.ResponseGroups, ref recordsCount);
        }

        public DataTable FindCatalogItemsTable(ItemSearchParameters parameters)
        {
            return FindCatalogItemsTable(parameters, new CatalogNodeResponseGroup());
        }

        public DataTable FindCatalogItemsTable(ItemSearchParameters parameters, CatalogNodeResponseGroup responseGroup)
        {
            var result = Load(new DataSet(), "calretec_CatalogItems_Search", new[] { "CatalogItems" },
                new DataParameter("CatalogId", parameters.CatalogId, DataParameterType.Int),
                new DataParameter("ParentNodeId", parameters.ParentNodeId, DataParameterType.Int),
                new DataParameter("MarketId", (object)parameters.MarketId ?? DBNull.Value, DataParameterType.NVarChar),
                new DataParameter("OrderBy", (object)parameters.OrderByClause ?? DBNull.Value, DataParameterType.NVarChar),
                new DataParameter("StartingRec", parameters.StartingRecord, DataParameterType.Int),
                new DataParameter("NumRecords", parameters.RecordsToRetrieve, DataParameterType.Int),
                new DataParameter("ReturnTotalCount", parameters.ReturnTotalCount, DataParameterType.Bit),
                new DataParameter("ReturnInactive", parameters.ReturnInactive, DataParameterType.Bit),
                new DataParameter("ResponseGroup", (int)responseGroup.ResponseGroups, DataParameterType.Int));
            return result.Tables["CatalogItems"] ?? new DataTable("CatalogItems");
        }

        #endregion

        #region Catalog Node Methods

        public CatalogNodeDto GetCatalogNodesDto(int catalogId, int parentNodeId)
        {
            return GetNodes(Key("catalog", catalogId, "parent", parentNodeId), new CatalogNodeResponseGroup(), "calretec_CatalogNode_CatalogParentNode",
                new DataParameter("CatalogId", catalogId, DataParameterType.Int),
                new DataParameter("ParentNodeId", parentNodeId, DataParameterType.Int));
        }

        public CatalogNodeDto GetCatalogNodesDto(int catalogId)
        {
            return GetCatalogNodesDto(catalogId, new CatalogNodeResponseGroup());
        }

        public CatalogNodeDto GetCatalogNodesDto(int catalogId, CatalogNodeResponseGroup responseGroup)
        {
            return GetNodes(Key("catalog", catalogId), responseGroup, "calretec_CatalogNode_Catalog",
                new DataParameter("CatalogId", catalogId, DataParameterType.Int));
        }

        public CatalogNodeDto GetCatalogNodesDto(string catalogName)
        {
            return GetCatalogNodesDto(catalogName, new CatalogNodeResponseGroup());
        }

        public CatalogNodeDto GetCatalogNodesDto(string catalogName, CatalogNodeResponseGroup responseGroup)
        {
            return GetCatalogNodesDto(catalogName, string.Empty, responseGroup);
        }

        public CatalogNodeDto GetCatalogNodeDto(int catalogNodeId)
        {
            return GetCatalogNodeDto(catalogNodeId, new CatalogNodeResponseGroup());
        }

        public CatalogNodeDto GetCatalogNodeDto(int catalogNodeId, CatalogNodeResponseGroup responseGroup)
        {
            return GetNodes(Key("id", catalogNodeId), responseGroup, "calretec_CatalogNode_CatalogNodeId",
                new DataParameter("CatalogNodeId", catalogNodeId, DataParameterType.Int));
        }

        public CatalogNodeDto GetCatalogNodeDto(string code)
        {
            return GetCatalogNodeDto(code, new CatalogNodeResponseGroup());
        }

        public CatalogNodeDto GetCatalogNodeDto(string code, CatalogNodeResponseGroup responseGroup)
        {
            return GetNodes(Key("code", code), responseGroup, "calretec_CatalogNode_Code",
                new DataParameter("CatalogNodeCode", code, DataParameterType.NVarChar));
        }

        public CatalogNodeDto GetCatalogNodesDto(string catalogName, string parentNodeCode)
        {
            return GetCatalogNodesDto(catalogName, parentNodeCode, new CatalogNodeResponseGroup());
        }

        public CatalogNodeDto GetCatalogNodesDto(string catalogName, string parentNodeCode, CatalogNodeResponseGroup responseGroup)
        {
            return GetNodes(Key("catalogname", catalogName, "parentcode", parentNodeCode), responseGroup, "calretec_CatalogNode_CatalogName",
                new DataParameter("CatalogName", catalogName, DataParameterType.NVarChar),
                new DataParameter("ParentNodeCode", parentNodeCode ?? string.Empty, DataParameterType.NVarChar));
        }

        public CatalogNodeDto GetCatalogNodeDto(string uri, string languageCode)
        {
            return GetCatalogNodeDto(uri, languageCode, new CatalogNodeResponseGroup());
        }

        public CatalogNodeDto GetCatalogNodeDto(string uri, string languageCode, CatalogNodeResponseGroup responseGroup)
        {
            return GetNodes(Key("uri", uri, languageCode), responseGroup, "calretec_CatalogNode_UriLanguage",
                new DataParameter("Uri", uri, DataParameterType.NVarChar),
                new DataParameter("LanguageCode", languageCode, DataParameterType.NVarChar));
        }

        public CatalogNodeDto GetCatalogNodesDto(int[] catalogNodeIds, CatalogNodeResponseGroup responseGroup)
        {
            var ids = catalogNodeIds.Distinct().ToList();
            return GetNodes(Key("ids", string.Join(",", ids)), responseGroup, "calretec_CatalogNode_CatalogNodeIds",
                new DataParameter("CatalogNodeIds", CatalogDataHelper.CreateCatalogCodeIdTable(ids.Select(id => new CatalogCodeId(id)))));
        }

        public void SaveCatalogNode(CatalogNodeDto dto)
        {
            var saved = Changed(dto?.CatalogNode);
            Save(dto, NodeMasterKey, NodeTables);
            saved.ForEach(row => _nodeIdentityResolver.Service.Update(row.Code, row.CatalogNodeId, row.ContentGuid));
        }

        public void DeleteCatalogNode(int catalogNodeId, int catalogId)
        {
            Execute("calretec_CatalogNode_Delete",
                new DataParameter("CatalogNodeId", catalogNodeId, DataParameterType.Int),
                new DataParameter("CatalogId", catalogId, DataParameterType.Int));
            DropCache();
        }

        public void DeleteCatalogNode(int catalogNodeId)
        {
            DeleteCatalogNode(catalogNodeId, 0);
        }

        public void DeleteCatalogNodeAndEntries(int catalogNodeId)
        {
            DeleteCatalogNodeAndEntries(catalogNodeId, 0);
        }

        public void DeleteCatalogNodesAndEntries(IEnumerable<int> catalogNodeIds)
        {
            foreach (var catalogNodeId in catalogNodeIds)
            {
                DeleteCatalogNodeAndEntries(catalogNodeId, 0);
            }
        }

        public void DeleteCatalogNodeAndEntries(int catalogNodeId, int catalogId)
        {
            Execute("calretec_CatalogNode_DeleteWithEntries",
                new DataParameter("CatalogNodeId", catalogNodeId, DataParameterType.Int),
                new DataParameter("CatalogId", catalogId, DataParameterType.Int));
            DropCache();
        }

        /// <summary>
        /// Gets all nodes of the catalog, each with its parent node's id.
        /// </summary>
        public CatalogNodes GetCatalogNodes(int catalogId)
        {
            return ToNodes(GetCatalogNodesDto(catalogId));
        }

        /// <summary>
        /// Gets the nodes of the catalog under the parent node.
        /// </summary>
        public CatalogNodes GetCatalogNodes(int catalogId, int parentNodeId)
        {
            return ToNodes(GetCatalogNodesDto(catalogId, parentNodeId));
        }

        /// <summary>
        /// Gets the node with the id, or null.
        /// </summary>
        public CatalogNode GetCatalogNode(int catalogNodeId)
        {
            return ToNodes(GetCatalogNodeDto(catalogNodeId)).CatalogNode.FirstOrDefault();
        }

        /// <summary>
        /// Gets the node with the code, or null.
        /// </summary>
        public CatalogNode GetCatalogNode(string code)
        {
            return ToNodes(GetCatalogNodeDto(code)).CatalogNode.FirstOrDefault();
        }

        #endregion

        #region Catalog Entry Methods

        public CatalogEntryDto GetCatalogEntriesDto(int catalogId, int parentNodeId, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("catalog", catalogId, "parent", parentNodeId), responseGroup, "calretec_CatalogEntry_CatalogParentNode",
                new DataParameter("CatalogId", catalogId, DataParameterType.Int),
                new DataParameter("ParentNodeId", parentNodeId, DataParameterType.Int));
        }

        public CatalogEntryDto GetCatalogEntriesDto(int catalogId, int parentNodeId)
        {
            return GetCatalogEntriesDto(catalogId, parentNodeId, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntriesDto(string catalogName, CatalogEntryResponseGroup responseGroup)
        {
            return GetCatalogEntriesDto(catalogName, 0, responseGroup);
        }

        public CatalogEntryDto GetCatalogEntriesDto(string catalogName)
        {
            return GetCatalogEntriesDto(catalogName, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntriesDto(string catalogName, int parentNodeId, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("catalogname", catalogName, "parent", parentNodeId), responseGroup, "calretec_CatalogEntry_CatalogNameParentNode",
                new DataParameter("CatalogName", catalogName, DataParameterType.NVarChar),
                new DataParameter("ParentNodeId", parentNodeId, DataParameterType.Int));
        }

        public CatalogEntryDto GetCatalogEntriesDto(string catalogName, int parentNodeId)
        {
            return GetCatalogEntriesDto(catalogName, parentNodeId, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntriesByNodeDto(string catalogName, string parentNodeCode, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("catalogname", catalogName, "parentcode", parentNodeCode), responseGroup, "calretec_CatalogEntry_CatalogNameParentNodeCode",
                new DataParameter("CatalogName", catalogName, DataParameterType.NVarChar),
                new DataParameter("ParentNodeCode", parentNodeCode, DataParameterType.NVarChar));
        }

        public CatalogEntryDto GetCatalogEntriesByNodeDto(string catalogName, string parentNodeCode)
        {
            return GetCatalogEntriesByNodeDto(catalogName, parentNodeCode, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntriesDto(int catalogId, CatalogEntryResponseGroup responseGroup)
        {
            return GetCatalogEntriesDto(catalogId, 0, responseGroup);
        }

        public CatalogEntryDto GetCatalogEntriesDto(int catalogId)
        {
            return GetCatalogEntriesDto(catalogId, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntriesDto(int parentEntryId, string entryType, string relationType, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("parententry", parentEntryId, entryType, relationType), responseGroup, "calretec_CatalogEntry_ParentEntryId",
                new DataParameter("ParentEntryId", parentEntryId, DataParameterType.Int),
                new DataParameter("ClassTypeId", (object)entryType ?? string.Empty, DataParameterType.NVarChar),
                new DataParameter("RelationTypeId", (object)relationType ?? string.Empty, DataParameterType.NVarChar));
        }

        public CatalogEntryDto GetCatalogEntriesDto(int parentEntryId, string entryType, string relationType)
        {
            return GetCatalogEntriesDto(parentEntryId, entryType, relationType, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntriesDto(string name, string entryType)
        {
            return GetCatalogEntriesDto(name, entryType, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntriesDto(string name, string entryType, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("name", name, entryType), responseGroup, "calretec_CatalogEntry_Name",
                new DataParameter("Name", name, DataParameterType.NVarChar),
                new DataParameter("ClassTypeId", (object)entryType ?? string.Empty, DataParameterType.NVarChar));
        }

        public CatalogEntryDto GetCatalogEntriesDto(int[] catalogEntries, bool cacheResults, TimeSpan cacheTimeout)
        {
            return GetCatalogEntriesDto(catalogEntries, cacheResults, cacheTimeout, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntriesDto(int[] catalogEntries, bool cacheResults, TimeSpan cacheTimeout, CatalogEntryResponseGroup responseGroup)
        {
            var ids = catalogEntries.Distinct().ToList();
            Func<CatalogEntryDto> load = () => Load(new CatalogEntryDto(), "calretec_CatalogEntry_CatalogEntryIds", EntryTables,
                new DataParameter("CatalogEntryIds", CatalogDataHelper.CreateCatalogCodeIdTable(ids.Select(id => new CatalogCodeId(id)))),
                new DataParameter("ResponseGroup", (int)responseGroup.ResponseGroups, DataParameterType.Int));
            if (!cacheResults)
            {
                return load();
            }

            return CatalogCache.ReadThrough(GetReadMode(), CatalogCache.CreateCacheKey("catalogentry", Key("ids", string.Join(",", ids), responseGroup.CacheKey)),
                new[] { CatalogMasterKey, EntryMasterKey }, cacheTimeout, load);
        }

        public CatalogEntryDto GetCatalogEntriesDto(int[] catalogEntries)
        {
            return GetCatalogEntriesDto(catalogEntries, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntriesDto(int[] catalogEntries, CatalogEntryResponseGroup responseGroup)
        {
            return GetCatalogEntriesDto(catalogEntries, true, _options.Value.GetCollectionCacheExpiration(), responseGroup);
        }

        public CatalogEntryDto GetAssociatedCatalogEntriesDto(int parentEntryId, string associationName)
        {
            return GetAssociatedCatalogEntriesDto(parentEntryId, associationName, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetAssociatedCatalogEntriesDto(int parentEntryId, string associationName, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("associated", parentEntryId, associationName), responseGroup, "calretec_CatalogEntry_Associated",
                new DataParameter("ParentEntryId", parentEntryId, DataParameterType.Int),
                new DataParameter("AssociationName", (object)associationName ?? string.Empty, DataParameterType.NVarChar));
        }

        public CatalogEntryDto GetAssociatedCatalogEntriesDto(string parentEntryCode, string associationName)
        {
            return GetAssociatedCatalogEntriesDto(parentEntryCode, associationName, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetAssociatedCatalogEntriesDto(string parentEntryCode, string associationName, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("associatedcode", parentEntryCode, associationName), responseGroup, "calretec_CatalogEntry_AssociatedByCode",
                new DataParameter("ParentEntryCode", parentEntryCode, DataParameterType.NVarChar),
                new DataParameter("AssociationName", (object)associationName ?? string.Empty, DataParameterType.NVarChar));
        }

        public CatalogEntryDto GetCatalogEntryDto(int catalogEntryId)
        {
            return GetCatalogEntryDto(catalogEntryId, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntryDto(int catalogEntryId, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("id", catalogEntryId), responseGroup, "calretec_CatalogEntry_CatalogEntryId",
                new DataParameter("CatalogEntryId", catalogEntryId, DataParameterType.Int));
        }

        public void SaveCatalogEntry(CatalogEntryDto dto)
        {
            var saved = Changed(dto?.CatalogEntry);
            Save(dto, EntryMasterKey, EntryTables);
            saved.ForEach(row => _entryIdentityResolver.Service.Update(row.Code, row.CatalogEntryId, row.ContentGuid));
        }

        public void DeleteCatalogEntry(int entryId, bool recursive)
        {
            Execute("calretec_CatalogEntry_Delete",
                new DataParameter("CatalogEntryId", entryId, DataParameterType.Int),
                new DataParameter("Recursive", recursive, DataParameterType.Bit));
            DropCache();
        }

        public void DeleteCatalogEntries(IEnumerable<int> catalogEntryIds)
        {
            Execute("calretec_CatalogEntry_DeleteMany",
                new DataParameter("CatalogEntryIds", CatalogDataHelper.CreateCatalogCodeIdTable(catalogEntryIds.Distinct().Select(id => new CatalogCodeId(id)))));
            DropCache();
        }

        public CatalogEntryDto GetCatalogEntryDto(string catalogEntryCode)
        {
            return GetCatalogEntryDto(catalogEntryCode, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntryDto(string catalogEntryCode, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("code", catalogEntryCode), responseGroup, "calretec_CatalogEntry_Code",
                new DataParameter("CatalogEntryCode", catalogEntryCode, DataParameterType.NVarChar));
        }

        public CatalogEntryDto GetCatalogEntryByUriDto(string uri, string languageCode)
        {
            return GetCatalogEntryByUriDto(uri, languageCode, new CatalogEntryResponseGroup());
        }

        public CatalogEntryDto GetCatalogEntryByUriDto(string uri, string languageCode, CatalogEntryResponseGroup responseGroup)
        {
            return GetEntries(Key("uri", uri, languageCode), responseGroup, "calretec_CatalogEntry_UriLanguage",
                new DataParameter("Uri", uri, DataParameterType.NVarChar),
                new DataParameter("LanguageCode", languageCode, DataParameterType.NVarChar));
        }

        /// <summary>
        /// Gets the entry with the id, or null.
        /// </summary>
        public Entry GetCatalogEntry(int catalogEntryId)
        {
            return GetCatalogEntry(catalogEntryId, new CatalogEntryResponseGroup());
        }

        /// <summary>
        /// Gets the entry with the id and the parts the response group asks for, or null.
        /// </summary>
        public Entry GetCatalogEntry(int catalogEntryId, CatalogEntryResponseGroup responseGroup)
        {
            // An entry's item attributes (its variation data) and nodes come with every part asked for.
            responseGroup = new CatalogEntryResponseGroup(responseGroup.ResponseGroups | CatalogEntryResponseGroup.ResponseGroup.Variations | CatalogEntryResponseGroup.ResponseGroup.Nodes);
            return ToEntry(GetCatalogEntryDto(catalogEntryId, responseGroup), responseGroup);
        }

        /// <summary>
        /// Gets the entry with the code, or null.
        /// </summary>
        public Entry GetCatalogEntry(string code)
        {
            return GetCatalogEntry(code, new CatalogEntryResponseGroup());
        }

        /// <summary>
        /// Gets the entry with the code and the parts the response group asks for, or null.
        /// </summary>
        public Entry GetCatalogEntry(string code, CatalogEntryResponseGroup responseGroup)
        {
            // An entry's item attributes (its variation data) and nodes come with every part asked for.
            responseGroup = new CatalogEntryResponseGroup(responseGroup.ResponseGroups | CatalogEntryResponseGroup.ResponseGroup.Variations | CatalogEntryResponseGroup.ResponseGroup.Nodes);
            return ToEntry(GetCatalogEntryDto(code, responseGroup), responseGroup);
        }

        #endregion

        #region Relation Methods

        public CatalogRelationDto GetCatalogRelationDto(int catalogId, int catalogNodeId, int catalogEntryId, string groupName, CatalogRelationResponseGroup responseGroup)
        {
            return Read(EntryMasterKey, Key("relation", catalogId, catalogNodeId, catalogEntryId, groupName, responseGroup.CacheKey), () => Load(new CatalogRelationDto(), "calretec_CatalogRelation", RelationTables,
                new DataParameter("CatalogId", catalogId, DataParameterType.Int),
                new DataParameter("CatalogNodeId", catalogNodeId, DataParameterType.Int),
                new DataParameter("CatalogEntryId", catalogEntryId, DataParameterType.Int),
                new DataParameter("GroupName", (object)groupName ?? string.Empty, DataParameterType.NVarChar),
                new DataParameter("ResponseGroup", (int)responseGroup.ResponseGroups, DataParameterType.Int)));
        }

        public CatalogRelationDto GetCatalogRelationDto(string assetKey)
        {
            return Read(EntryMasterKey, Key("relation", "asset", assetKey), () => Load(new CatalogRelationDto(), "calretec_CatalogRelation_AssetKey", RelationTables,
                new DataParameter("AssetKey", assetKey, DataParameterType.NVarChar)));
        }

        public CatalogRelationDto GetCatalogRelationDto(int childEntryId)
        {
            return Read(EntryMasterKey, Key("relation", "child", childEntryId), () => Load(new CatalogRelationDto(), "calretec_CatalogRelation_ChildEntryId", RelationTables,
                new DataParameter("ChildEntryId", childEntryId, DataParameterType.Int)));
        }

        public void SaveCatalogRelationDto(CatalogRelationDto dto)
        {
            Save(dto, EntryMasterKey, RelationTables);
            CatalogCache.Remove(NodeMasterKey);
        }

        #endregion

        #region Association Methods

        public CatalogAssociationDto GetCatalogAssociationDto(int catalogAssociationId)
        {
            return Read(EntryMasterKey, Key("association", catalogAssociationId), () => Load(new CatalogAssociationDto(), "calretec_CatalogAssociation_CatalogAssociationId", AssociationTables,
                new DataParameter("CatalogAssociationId", catalogAssociationId, DataParameterType.Int)));
        }

        public CatalogAssociationDto GetCatalogAssociationDto(string catalogAssociationName)
        {
            return Read(EntryMasterKey, Key("association", "name", catalogAssociationName), () => Load(new CatalogAssociationDto(), "calretec_CatalogAssociation_Name", AssociationTables,
                new DataParameter("AssociationName", catalogAssociationName, DataParameterType.NVarChar)));
        }

        public CatalogAssociationDto GetCatalogAssociationDtoByEntryId(int catalogEntryId)
        {
            return Read(EntryMasterKey, Key("association", "entry", catalogEntryId), () => Load(new CatalogAssociationDto(), "calretec_CatalogAssociation_CatalogEntryId", AssociationTables,
                new DataParameter("CatalogEntryId", catalogEntryId, DataParameterType.Int)));
        }

        public CatalogAssociationDto GetCatalogAssociationDtoByEntryCode(int catalogId, string catalogEntryCode)
        {
            return Read(EntryMasterKey, Key("association", "entrycode", catalogId, catalogEntryCode), () => Load(new CatalogAssociationDto(), "calretec_CatalogAssociation_CatalogEntryCode", AssociationTables,
                new DataParameter("CatalogId", catalogId, DataParameterType.Int),
                new DataParameter("CatalogEntryCode", catalogEntryCode, DataParameterType.NVarChar)));
        }

        public void SaveCatalogAssociation(CatalogAssociationDto dto)
        {
            Save(dto, EntryMasterKey, "CatalogAssociation", "CatalogEntryAssociation");
        }

        public void SaveAssociationType(CatalogAssociationDto dto)
        {
            Save(dto, EntryMasterKey, "AssociationType");
        }

        #endregion

        #region Merchants and Currencies

        public CatalogEntryDto GetMerchantsDto()
        {
            _licenseValidator.CheckLicense();
            return CatalogEntryManager.GetMerchants();
        }

        public CurrencyDto GetCurrencyDto()
        {
            _licenseValidator.CheckLicense();
            return CurrencyManager.GetCurrencyDto();
        }

        public void SaveCurrency(CurrencyDto dto)
        {
            _licenseValidator.CheckLicense();
            CurrencyManager.SaveCurrency(dto);
        }

        #endregion

        #region Data access

        private CatalogNodeDto GetNodes(string key, CatalogNodeResponseGroup responseGroup, string procedure, params DataParameter[] parameters)
        {
            var all = parameters.Concat(new[] { new DataParameter("ResponseGroup", (int)responseGroup.ResponseGroups, DataParameterType.Int) }).ToArray();
            return CatalogCache.ReadThrough(GetReadMode(), CatalogCache.CreateCacheKey("catalognode", key, responseGroup.CacheKey),
                new[] { CatalogMasterKey, NodeMasterKey }, _options.Value.GetNodeCacheExpiration(), () => Load(new CatalogNodeDto(), procedure, NodeTables, all));
        }

        private CatalogEntryDto GetEntries(string key, CatalogEntryResponseGroup responseGroup, string procedure, params DataParameter[] parameters)
        {
            var all = parameters.Concat(new[] { new DataParameter("ResponseGroup", (int)responseGroup.ResponseGroups, DataParameterType.Int) }).ToArray();
            return CatalogCache.ReadThrough(GetReadMode(), CatalogCache.CreateCacheKey("catalogentry", key, responseGroup.CacheKey),
                new[] { CatalogMasterKey, EntryMasterKey }, _options.Value.GetEntryCacheExpiration(), () => Load(new CatalogEntryDto(), procedure, EntryTables, all));
        }

        private T Read<T>(string masterKey, string key, Func<T> load) where T : class
        {
            return CatalogCache.ReadThrough(GetReadMode(), CatalogCache.CreateCacheKey(masterKey, key),
                new[] { CatalogMasterKey, masterKey }, _options.Value.GetCollectionCacheExpiration(), load);
        }

        /// <summary>
        /// Runs a search procedure: the search values and paging go in, the total count comes back
        /// in the RecordCount output parameter.
        /// </summary>
        private T Search<T>(T dto, string procedure, string[] tables, CatalogSearchParameters parameters, CatalogSearchOptions options, int responseGroup, ref int recordsCount) where T : DataSet
        {
            var recordCount = new DataParameter("RecordCount", DataParameterType.Int) { Direction = ParameterDirection.Output };
            Load(dto, procedure, tables,
                new DataParameter("CatalogNodes", string.Join(",", parameters.CatalogNodes.Cast<string>()), DataParameterType.NVarChar),
                new DataParameter("Namespace", (object)options.Namespace ?? string.Empty, DataParameterType.NVarChar),
                new DataParameter("Classes", string.Join(",", options.Classes.Cast<string>()), DataParameterType.NVarChar),
                new DataParameter("StartingRec", options.StartingRecord, DataParameterType.Int),
                new DataParameter("NumRecords", options.RecordsToRetrieve, DataParameterType.Int),
                new DataParameter("ReturnTotalCount", options.ReturnTotalCount, DataParameterType.Bit),
                new DataParameter("ResponseGroup", responseGroup, DataParameterType.Int),
                recordCount);
            if (recordCount.Value != null && recordCount.Value != DBNull.Value)
            {
                recordsCount = Convert.ToInt32(recordCount.Value, CultureInfo.InvariantCulture);
            }
            return dto;
        }

        private T Load<T>(T dto, string procedure, string[] tables, params DataParameter[] parameters) where T : DataSet
        {
            _licenseValidator.CheckLicense();
            var command = CatalogDataHelper.CreateDataCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = procedure;
            foreach (var parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }
            command.DataSet = dto;
            command.TableMapping = DataHelper.MapTables(tables);
            DataService.LoadDataSet(command);
            return dto;
        }

        private void Execute(string procedure, params DataParameter[] parameters)
        {
            _licenseValidator.CheckLicense();
            var command = CatalogDataHelper.CreateDataCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = procedure;
            foreach (var parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }
            DataService.ExecuteNonExec(command);
        }

        /// <summary>
        /// Writes the changed rows of the tables in one transaction, with the catalog meta data in
        /// place, and drops the cached reads of the kind.
        /// </summary>
        private void Save(DataSet dto, string masterKey, params string[] tables)
        {
            _licenseValidator.CheckLicense();
            if (dto == null || !dto.HasChanges())
            {
                return;
            }

            _metaDataContext.EnsureDefaultMetaData();
            using (var scope = new TransactionScope())
            {
                DataHelper.SaveDataSetSimple(CatalogDataHelper.CreateDataCommand(), dto, tables);
                scope.Complete();
            }
            CatalogCache.Remove(masterKey);
        }

        /// <summary>
        /// The added and changed rows of a table, whose codes the identity resolvers map to their ids once saved: a
        /// resolver keeps a code that it did not find until it expires.
        /// </summary>
        private static List<T> Changed<T>(IEnumerable<T> rows) where T : DataRow
        {
            return rows?.Where(row => row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified).ToList() ?? new List<T>();
        }

        private static void DropCache()
        {
            CatalogCache.Remove(CatalogMasterKey);
            CatalogCache.Remove(NodeMasterKey);
            CatalogCache.Remove(EntryMasterKey);
        }

        private static string Key(params object[] parts)
        {
            return string.Join("-", parts.Select(part => Convert.ToString(part, CultureInfo.InvariantCulture)));
        }

        private static CatalogNodes ToNodes(CatalogNodeDto dto)
        {
            return new CatalogNodes
            {
                CatalogNode = dto.CatalogNode.Cast<CatalogNodeDto.CatalogNodeRow>().Select(row => new CatalogNode
                {
                    ID = row.Code,
                    CatalogNodeId = row.CatalogNodeId,
                    CatalogId = row.CatalogId,
                    ParentNodeId = row.ParentNodeId,
                    Name = row.Name,
                    IsActive = row.IsActive,
                    StartDate = row.StartDate,
                    EndDate = row.EndDate
                }).ToArray()
            };
        }

        private Entry ToEntry(CatalogEntryDto dto, CatalogEntryResponseGroup responseGroup)
        {
            return dto.CatalogEntry.Count == 0 ? null : ToEntry(dto.CatalogEntry[0], responseGroup);
        }

        /// <summary>
        /// The entry of the row with its prices in every market and, as the response group asks, its nodes and the
        /// entries of its associations (read with the same parts less their own associations).
        /// </summary>
        private Entry ToEntry(CatalogEntryDto.CatalogEntryRow row, CatalogEntryResponseGroup responseGroup)
        {
            var entry = new Entry(_warehouseRepository, _inventoryService, row, responseGroup.ResponseGroups);
            entry.PriceValues = new PriceValues { PriceValue = EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<IPriceService>().GetCatalogEntryPrices(new CatalogKey(row.Code)).Select(price => new PriceValue(price)).ToArray() };
            if (responseGroup.ContainsGroup(CatalogEntryResponseGroup.ResponseGroup.Nodes))
            {
                entry.Nodes = new CatalogNodes { CatalogNode = row.GetNodeEntryRelationRows().Select(relation => GetCatalogNode(relation.CatalogNodeId)).Where(node => node != null).ToArray() };
            }
            var associated = new CatalogEntryResponseGroup(responseGroup.ResponseGroups & ~CatalogEntryResponseGroup.ResponseGroup.Associations);
            foreach (var association in entry.Associations ?? new Association[0])
            {
                association.EntryAssociations = new EntryAssociations
                {
                    Association = GetAssociatedCatalogEntriesDto(row.CatalogEntryId, association.Name, associated).CatalogEntry
                        .Select(associatedRow => new EntryAssociation { Entry = ToEntry(associatedRow, associated) }).ToArray()
                };
            }
            return entry;
        }

        #endregion
    }
}
