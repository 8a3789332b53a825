/*
 * Converts catalog, node and entry DTOs into content-version rows and hands them to stored
 * procedures, and passes lists of object ids to stored procedures that delete versions, refresh
 * SEO data or update the master language. Each CreateDraft overload builds its table through the
 * matching ToContentDraft overload, which keeps only active rows that are not in the Added state
 * and adds one row per language. Entries and nodes take their languages from their SEO rows first,
 * then from the catalog's language list, then from the catalog's default language. The object-id
 * operations share CreateObjectIdTable, which fills only the id and type columns. The only state
 * is the two injected services, set once in the constructor.
 */
using System;
using System.Data;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Common;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.CatalogContent
{
    /// <summary>
    /// Registered as a singleton; it holds no per-call state, so concurrent callers share only the
    /// two injected services.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    internal class CatalogContentSync
    {
        /// <summary>
        /// Used by the entry and node conversions to fetch the catalog DTO, which supplies each
        /// item's catalog row and language list.
        /// </summary>
        private readonly ICatalogSystem _catalogSystem;
        /// <summary>
        /// Turns an item's Name into the SeoUriSegment value written to each draft row.
        /// </summary>
        private readonly IUrlSegmentGenerator _urlSegmentGenerator;

        public CatalogContentSync(ICatalogSystem catalogSystem, IUrlSegmentGenerator urlSegmentGenerator)
        {
            _catalogSystem = catalogSystem;
            _urlSegmentGenerator = urlSegmentGenerator;
        }

        /// <summary>
        /// The whole entry DTO becomes one table-valued parameter, so all qualifying entries reach
        /// the procedure in a single call; if no entry qualifies, an empty table is still sent.
        /// </summary>
        public void CreateDraft(CatalogEntryDto entryDto, string changedBy)
        {
            var contentDraft = ToContentDraft(entryDto, changedBy);
            DBHelper.ExecuteNonQuery(MetaDataContext.Instance, CommandType.StoredProcedure, "[calretecVersion_SyncEntryData]",
                new DataParameter("ContentDraft", contentDraft));
        }

        /// <summary>
        /// Same flow as the entry overload, with node rows and the node procedure.
        /// </summary>
        public void CreateDraft(CatalogNodeDto nodeDto, string changedBy)
        {
            var contentDraft = ToContentDraft(nodeDto, changedBy);
            DBHelper.ExecuteNonQuery(MetaDataContext.Instance, CommandType.StoredProcedure, "[calretecVersion_SyncNodeData]",
                new DataParameter("ContentDraft", contentDraft));
        }

        /// <summary>
        /// Same flow for catalogs; the catalog DTO is both the source of rows and of their language
        /// lists.
        /// </summary>
        public void CreateDraft(CatalogDto catalogDto, string changedBy)
        {
            var contentDraft = ToContentDraft(catalogDto, changedBy);
            DBHelper.ExecuteNonQuery(MetaDataContext.Instance, CommandType.StoredProcedure, "[calretecVersion_SyncCatalogData]",
                new DataParameter("ContentDraft", contentDraft));
        }
        
        /// <summary>
        /// Shares a procedure with DeleteAllVersions; the bit set to true narrows the delete to
        /// published versions.
        /// </summary>
        public void DeletePublishedVersionsOfInactiveContents(int[] objectIds, CatalogContentType catalogContentType)
        {
            DBHelper.ExecuteNonQuery(MetaDataContext.Instance, CommandType.StoredProcedure, "[calretecVersion_DeleteByObjectIds]",
                new DataParameter("ObjectIds", CreateObjectIdTable(objectIds, catalogContentType)),
                new DataParameter("DeleteOnlyPublishedVersions", true, DataParameterType.Bit));
        }

        /// <summary>
        /// The bit set to false asks the same procedure to remove every version of the listed
        /// objects.
        /// </summary>
        public void DeleteAllVersions(int[] objectIds, CatalogContentType catalogContentType)
        {
            DBHelper.ExecuteNonQuery(MetaDataContext.Instance, CommandType.StoredProcedure, "[calretecVersion_DeleteByObjectIds]",
                new DataParameter("ObjectIds", CreateObjectIdTable(objectIds, catalogContentType)),
                new DataParameter("DeleteOnlyPublishedVersions", false, DataParameterType.Bit));
        }

        public void UpdateSeoUri(int[] objectIds, CatalogContentType catalogContentType)
        {
            DBHelper.ExecuteNonQuery(MetaDataContext.Instance, CommandType.StoredProcedure, "[calretecVersion_UpdateSeoByObjectIds]",
                new DataParameter("ObjectIds", CreateObjectIdTable(objectIds, catalogContentType)));
        }

        /// <summary>
        /// Only ObjectId and ObjectTypeId are filled; WorkId and LanguageName stay DBNull in every
        /// row. Every row gets the same type id, so one call covers one content type. For ids {5,
        /// 9} with CatalogNode, the table holds two rows, (5, node type) and (9, node type). An
        /// empty array gives a table with columns and no rows.
        /// </summary>
        private DataTable CreateObjectIdTable(int[] objectIds, CatalogContentType catalogContentType)
        {
            var table = new DataTable();
            table.Columns.Add("ObjectId", typeof(int));
            table.Columns.Add("ObjectTypeId", typeof(int));
            table.Columns.Add("WorkId", typeof(int));
            table.Columns.Add("LanguageName", typeof(string));

            foreach (var objectId in objectIds)
            {
                var row = table.NewRow();
                row["ObjectId"] = objectId;
                row["ObjectTypeId"] = (int)catalogContentType;
                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// The column names and types form the draft layout read by the sync procedures. The row
        /// builders leave WorkId, Name, Code, IsCommonDraft, StartPublish, StopPublish and every
        /// Seo column except SeoUriSegment as DBNull.
        /// </summary>
        private DataTable CreateContentDraftTable()
        {
            return new DataTable
            {
                Columns =
                {
                    { "WorkId", typeof(int) },
                    { "ObjectId",typeof(int) },
                    { "ObjectTypeId",typeof(int) },
                    { "CatalogId",typeof(int) },
                    { "Name",typeof(string) },
                    { "Code",typeof(string) },
                    { "LanguageName", typeof(string) },
                    { "MasterLanguageName", typeof(string) },
                    { "IsCommonDraft",typeof(bool) },
                    { "StartPublish",typeof(DateTime) },
                    { "StopPublish",typeof(DateTime) },
                    { "Status",typeof(int) },
                    { "CreatedBy",typeof(string) },
                    { "Created",typeof(DateTime) },
                    { "ModifiedBy",typeof(string) },
                    { "Modified",typeof(DateTime) },
                    { "SeoUri",typeof(string)},
                    { "SeoTitle",typeof(string)},
                    { "SeoDescription",typeof(string)},
                    { "SeoKeywords",typeof(string)},
                    { "SeoUriSegment",typeof(string)},
                }
            };
        }

        private DataTable ToContentDraft(CatalogEntryDto entryDto, string changedBy)
        {
            var result = CreateContentDraftTable();
            // Fetched once per call and reused for every entry's catalog and language lookups.
            var catalogDto = _catalogSystem.GetCatalogDto();

            // Inactive entries and entries still in the Added state produce no rows, so every row
            // built here gets the Published status.
            foreach (var entryRow in entryDto.CatalogEntry.Where(c => c.IsActive && c.RowState != DataRowState.Added))
            {
                // The catalog row provides the master language and the key for the catalog's
                // language list.
                var catalog = catalogDto.Catalog.FirstOrDefault(c => c.CatalogId == entryRow.CatalogId);
                var catalogEntryId = entryRow.CatalogEntryId;
                // A lazy query: Any and the foreach below each run it again over the SEO table.
                var entrySeoRows = entryDto.CatalogItemSeo.Where(c => c.CatalogEntryId == catalogEntryId);

                // Language choice, in order: each SEO row's language; otherwise each catalog
                // language; otherwise the catalog default. An entry with SEO rows for en and sv
                // gives two rows; one with no SEO rows in a catalog with en, de and fr gives
                // three; with no catalog languages it gives one row in the default language.
                if (!entrySeoRows.Any())
                {
                    var languages = catalogDto.CatalogLanguage.Where(c => c.CatalogId == catalog.CatalogId);

                    if (!languages.Any())
                    {
                        CreateEntryDraftRow(changedBy, catalog.DefaultLanguage, result, entryRow, catalog);
                    }
                    else
                    {
                        foreach (var languageRow in languages)
                        {
                            CreateEntryDraftRow(changedBy, languageRow.LanguageCode, result, entryRow, catalog);
                        }
                    }
                }
                else
                {
                    foreach (var seoRow in entrySeoRows)
                    {
                        CreateEntryDraftRow(changedBy, seoRow.LanguageCode, result, entryRow, catalog);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Created and Modified get the same UtcNow value, and CreatedBy and ModifiedBy both get
        /// changedBy, so a fresh draft row shows no gap between creation and change.
        /// </summary>
        private void CreateEntryDraftRow(string changedBy, string languageName, DataTable result, CatalogEntryDto.CatalogEntryRow entryRow, CatalogDto.CatalogRow catalog)
        {
            var newRow = result.NewRow();
            newRow["ObjectId"] = entryRow.CatalogEntryId;
            newRow["ObjectTypeId"] = (int)CatalogContentType.CatalogEntry;
            newRow["CatalogId"] = entryRow.CatalogId;
            newRow["LanguageName"] = languageName;
            // Every language row of an item records the catalog's default language as its master.
            newRow["MasterLanguageName"] = catalog.DefaultLanguage;
            newRow["Created"] = newRow["Modified"] = DateTime.UtcNow;
            newRow["CreatedBy"] = newRow["ModifiedBy"] = changedBy;
            newRow["Status"] = entryRow.IsActive ? VersionStatus.Published : VersionStatus.CheckedOut;
            // The segment comes from the entry's Name alone, so all language rows of one entry get
            // the same segment.
            newRow["SeoUriSegment"] = _urlSegmentGenerator.Create(entryRow.Name);
            result.Rows.Add(newRow);
        }

        /// <summary>
        /// Mirrors the entry conversion for nodes, with the same filter and language order.
        /// </summary>
        private DataTable ToContentDraft(CatalogNodeDto nodeDto, string changedBy)
        {
            var result = CreateContentDraftTable();
            var catalogDto = _catalogSystem.GetCatalogDto();

            foreach (var nodeRow in nodeDto.CatalogNode.Where(c => c.IsActive && c.RowState != DataRowState.Added))
            {
                var catalog = catalogDto.Catalog.FirstOrDefault(c => c.CatalogId == nodeRow.CatalogId);
                // Node SEO rows are matched by CatalogNodeId rather than CatalogEntryId.
                var nodeSeoRows = nodeDto.CatalogItemSeo.Where(c => c.CatalogNodeId == nodeRow.CatalogNodeId);

                if (!nodeSeoRows.Any())
                {
                    var languages = catalogDto.CatalogLanguage.Where(c => c.CatalogId == catalog.CatalogId);

                    if (!languages.Any())
                    {
                        CreateNodeDraftRow(changedBy, catalog.DefaultLanguage, result, nodeRow, catalog);
                    }
                    else
                    {
                        foreach (var languageRow in languages)
                        {
                            CreateNodeDraftRow(changedBy, languageRow.LanguageCode, result, nodeRow, catalog);
                        }
                    }
                }
                else
                {
                    foreach (var seoRow in nodeSeoRows)
                    {
                        CreateNodeDraftRow(changedBy, seoRow.LanguageCode, result, nodeRow, catalog);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same layout as the entry row, with the node id and the node content type.
        /// </summary>
        private void CreateNodeDraftRow(string changedBy, string languageName, DataTable result, CatalogNodeDto.CatalogNodeRow nodeRow, CatalogDto.CatalogRow catalog)
        {
            var newRow = result.NewRow();
            newRow["ObjectId"] = nodeRow.CatalogNodeId;
            newRow["ObjectTypeId"] = (int)CatalogContentType.CatalogNode;
            newRow["CatalogId"] = nodeRow.CatalogId;
            newRow["LanguageName"] = languageName;
            newRow["MasterLanguageName"] = catalog.DefaultLanguage;
            newRow["Created"] = newRow["Modified"] = DateTime.UtcNow;
            newRow["CreatedBy"] = newRow["ModifiedBy"] = changedBy;
            newRow["Status"] = nodeRow.IsActive ? VersionStatus.Published : VersionStatus.CheckedOut;
            newRow["SeoUriSegment"] = _urlSegmentGenerator.Create(nodeRow.Name);
            result.Rows.Add(newRow);
        }

        /// <summary>
        /// Catalogs have no SEO rows here, so each active catalog gets one row per catalog
        /// language, or a single row in its default language when it has none.
        /// </summary>
        private DataTable ToContentDraft(CatalogDto catalogDto, string changedBy)
        {
            var result = CreateContentDraftTable();

            foreach (var catalogRow in catalogDto.Catalog.Where(c => c.IsActive && c.RowState != DataRowState.Added))
            {
                var languages = catalogDto.CatalogLanguage.Where(c => c.CatalogId == catalogRow.CatalogId);
                if (!languages.Any())
                {
                    CreateCatalogDraftRow(changedBy, catalogRow.DefaultLanguage, result, catalogRow);
                }
                else
                {
                    foreach (var languageRow in languages)
                    {
                        CreateCatalogDraftRow(changedBy, languageRow.LanguageCode, result, catalogRow);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// For catalogs ObjectId and CatalogId both carry the catalog's own id, and the master
        /// language is the catalog's own default.
        /// </summary>
        private void CreateCatalogDraftRow(string changedBy, string languageName, DataTable result, CatalogDto.CatalogRow catalogRow)
        {
            var newRow = result.NewRow();
            newRow["ObjectId"] = catalogRow.CatalogId;
            newRow["ObjectTypeId"] = (int)CatalogContentType.Catalog;
            newRow["CatalogId"] = catalogRow.CatalogId;
            newRow["LanguageName"] = languageName;
            newRow["MasterLanguageName"] = catalogRow.DefaultLanguage;
            newRow["Created"] = newRow["Modified"] = DateTime.UtcNow;
            newRow["CreatedBy"] = newRow["ModifiedBy"] = changedBy;
            newRow["Status"] = catalogRow.IsActive ? VersionStatus.Published : VersionStatus.CheckedOut;
            newRow["SeoUriSegment"] = _urlSegmentGenerator.Create(catalogRow.Name);
            result.Rows.Add(newRow);
        }

        /// <summary>
        /// An empty id array returns early, so the procedure is never called with an empty table
        /// here, unlike the other id-based methods.
        /// </summary>
        public void UpdateMasterLanguage(int[] objectIds, CatalogContentType catalogContentType)
        {
            if (objectIds.Length == 0)
            {
                return;
            }

            DBHelper.ExecuteNonQuery(MetaDataContext.Instance, CommandType.StoredProcedure, "calretecVersion_UpdateVersionsMasterLanguage",
                new DataParameter("Objects", CreateObjectIdTable(objectIds, catalogContentType)));
        }

        public void UpdateVersionMasterLanguage(int catalogId, string newMasterLanguage)
        {
            DBHelper.ExecuteNonQuery(MetaDataContext.Instance, CommandType.StoredProcedure, "calretecVersionAsset_InsertForMasterLanguage",
                new DataParameter("CatalogId", catalogId));
        }
    }
}
