/*
 * Loads a catalog entry and its related data (associations, relations, prices, warehouse inventory
 * and per-language meta objects) into a CatalogEntryModel for editing, and writes the edited model
 * back inside one transaction scope. CreateCatalogEntryModel builds the model and uses a blank
 * "Product" row when no entry is found. UpdateMetaData swaps in meta objects for a chosen meta
 * class. SaveChanges first lets the edit control write into the model. It saves a new entry first
 * so its generated id can be stamped onto relation, association and mapping rows. Prices and
 * inventory are written only when they differ from the copy kept in session.
 */
using EPiServer.Security;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Pricing;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Hosting;
using System.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Catalog
{
    internal class CatalogEntryController
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly IPriceService _priceService;
        private readonly Mediachase.Commerce.InventoryService.IInventoryService _inventoryService;

        /// <summary>
        /// Resolves the three services from the EPiServer service locator; the other constructor
        /// takes them as arguments so callers can supply their own instances.
        /// </summary>
        public CatalogEntryController()
            : this(EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<ICatalogSystem>(),
                    EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<IPriceService>(),
                    EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<Mediachase.Commerce.InventoryService.IInventoryService>())
        {
        }

        public CatalogEntryController(ICatalogSystem catalogSystem, IPriceService priceService, Mediachase.Commerce.InventoryService.IInventoryService inventoryService)
        {
            _catalogSystem = catalogSystem;
            _priceService = priceService;
            _inventoryService = inventoryService;
        }

        public CatalogEntryModel CreateCatalogEntryModel(int catalogEntryId, int parentCatalogId, int parentCatalogNodeId)
        {            
            var catalogEntryDto = _catalogSystem.GetCatalogEntryDto(catalogEntryId, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull)).Copy();
            var catalogAssociationDto = _catalogSystem.GetCatalogAssociationDtoByEntryId(catalogEntryId).Copy();
            // Passes zero for catalog and node, unlike the node relation query below, which passes
            // the parent ids.
            var catalogRelationDto = _catalogSystem.GetCatalogRelationDto(0, 0, catalogEntryId, string.Empty, new CatalogRelationResponseGroup(CatalogRelationResponseGroup.ResponseGroup.NodeEntry)).Copy();
            var priceValues = LoadPriceValues(catalogEntryDto);
            // Inventory is queried by the code of each entry row; for a new entry there are no
            // rows, so the code list is empty.
            var inventories = _inventoryService.QueryByEntry(catalogEntryDto.CatalogEntry.Cast<CatalogEntryDto.CatalogEntryRow>().Select(c => c.Code)).ToList();
            // SingleOrDefault throws if the DTO holds more than one entry row and gives null when
            // the id matched nothing.
            var entryRow = catalogEntryDto.CatalogEntry.SingleOrDefault();
            // A parent catalog id of 0 is replaced by the entry's own catalog, so the catalog
            // lookup below has an id to use for existing entries.
            if (entryRow != null && parentCatalogId == 0)
            {
                parentCatalogId = entryRow.CatalogId;
            }
            CatalogRelationDto catalogNodeDto = null;
            // Only a positive id can have stored relations; otherwise an empty relation DTO is
            // used.
            if (catalogEntryId > 0)
            {
                catalogNodeDto = _catalogSystem.GetCatalogRelationDto(parentCatalogId, parentCatalogNodeId, catalogEntryId, string.Empty, new CatalogRelationResponseGroup(CatalogRelationResponseGroup.ResponseGroup.CatalogEntry | CatalogRelationResponseGroup.ResponseGroup.NodeEntry)).Copy();
            }
            else
            {
                catalogNodeDto = new CatalogRelationDto();
            }
            var catalogDto = CatalogManager.GetCatalogDto(parentCatalogId, new CatalogResponseGroup(CatalogResponseGroup.ResponseGroup.CatalogInfo));
            // Single requires the catalog DTO to hold exactly one catalog row; its language codes
            // become the keys of the meta object dictionary.
            var catalogRow = catalogDto.Catalog.Single();
            var catalogId = catalogRow.CatalogId;
            var languages = catalogDto.CatalogLanguage.Select(l => l.LanguageCode).ToList();

            var defaultCurrency = new Currency(catalogRow.DefaultCurrency);
            var catalogEntryRow = entryRow;
            Dictionary<string, MetaObject> metaObjects;
            // For a new entry a blank row is added: open-ended dates (MinValue to MaxValue),
            // inactive, class "Product" and meta class 0. Meta objects stay null until
            // UpdateMetaData picks a class.
            if (catalogEntryRow == null)
            {
                catalogEntryRow = catalogEntryDto.CatalogEntry.NewCatalogEntryRow();
                catalogEntryRow.CatalogId = parentCatalogId;
                catalogEntryRow.StartDate = DateTime.MinValue;
                catalogEntryRow.EndDate = DateTime.MaxValue;
                catalogEntryRow.Name = string.Empty;
                catalogEntryRow.Code = string.Empty;
                catalogEntryRow.ClassTypeId = "Product";
                catalogEntryRow.MetaClassId = 0;
                catalogEntryRow.IsActive = false;
                catalogEntryDto.CatalogEntry.AddCatalogEntryRow(catalogEntryRow);
                metaObjects = null;
            }
            else
            {
                metaObjects = LoadMetaObjectCollection(catalogEntryRow.CatalogEntryId, catalogEntryRow.MetaClassId, languages);
            }
            return new CatalogEntryModel(catalogId, parentCatalogNodeId, catalogEntryDto, catalogNodeDto, catalogAssociationDto, catalogRelationDto, priceValues, inventories, defaultCurrency, languages, metaObjects);
        }

        /// <summary>
        /// Rebuilds the per-language meta objects for the given meta class. An Added row has no
        /// stored id yet, so it gets null placeholders per language; SaveChanges reloads real ones
        /// once the id exists.
        /// </summary>
        public void UpdateMetaData(CatalogEntryModel model, int metaClassId)
        {
            var catalogEntryRow = model.CatalogEntryDto.CatalogEntry.Single();

            Dictionary<string, MetaObject> metaObjects;
            if (catalogEntryRow.RowState == DataRowState.Added)
            {
                metaObjects = CreatePlaceholderMetaObjectCollection(model.Languages);
            }
            else
            {
                metaObjects = LoadMetaObjectCollection(catalogEntryRow.CatalogEntryId, metaClassId, model.Languages);
            }

            model.SetMetaData(metaClassId, metaObjects);        
        }

        /// <summary>
        /// The order of steps matters: the control writes first, then the entry is saved for its
        /// id. Dependent rows get the id and are saved, and the entry is saved again after
        /// CommitChanges. Meta objects follow, then mappings, prices and inventory.
        /// </summary>
        public void SaveChanges(CatalogEntryModel model, EditViewControl viewControl)
        {
            var contextDictionary = model.CreateContextDictionary();
            // scope.Complete is reached only when every step before it succeeds without throwing.
            using (var scope = new TransactionScope())
            {
                // Let the edit control save its data to the model
                viewControl.SaveChanges(contextDictionary);
                var currentTime = DateTime.UtcNow;
                // Used as the ModifierId stamped on every meta object below.
                var creatorId = PrincipalInfo.CurrentPrincipal.Identity.Name;
                var entryRow = model.CatalogEntryDto.CatalogEntry.Single();
                // Generate the catalog entry Id if the entry was new, we need it for the relation DTO
                if (entryRow.RowState == DataRowState.Added)
                {
                    _catalogSystem.SaveCatalogEntry(model.CatalogEntryDto);
                    // Re-reads the single row after the save so entryRow carries the generated
                    // CatalogEntryId used by every step below.
                    entryRow = model.CatalogEntryDto.CatalogEntry.Single();

                    // Reload the meta object with the new catalog entry id
                    var metaObjects = LoadMetaObjectCollection(entryRow.CatalogEntryId, entryRow.MetaClassId, model.Languages, currentTime);
                    model.SetMetaData(entryRow.MetaClassId, metaObjects);
                }

                // Make sure there is a node relation to the catalog if the user came from a node
                // NOTE: This is done AFTER SaveCatalogEntry because we need to have generated the Id
                if (model.CatalogId > 0 && model.CatalogNodeId > 0)
                {
                    // Matching on entry, catalog and node keeps a second save from adding a
                    // duplicate relation; a newly added one becomes the primary relation with sort
                    // order 0.
                    var nodeEntryRelationRow = model.CatalogRelationDto.NodeEntryRelation.FirstOrDefault(row => row.CatalogEntryId == entryRow.CatalogEntryId && row.CatalogId == model.CatalogId && row.CatalogNodeId == model.CatalogNodeId);

                    // Add it to the dto if it doesn't exist
                    if (nodeEntryRelationRow == null)
                    {
                        nodeEntryRelationRow = model.CatalogRelationDto.NodeEntryRelation.NewNodeEntryRelationRow();
                        nodeEntryRelationRow.CatalogId = model.CatalogId;
                        nodeEntryRelationRow.CatalogNodeId = model.CatalogNodeId;
                        nodeEntryRelationRow.CatalogEntryId = entryRow.CatalogEntryId;
                        nodeEntryRelationRow.SortOrder = 0;
                        nodeEntryRelationRow.IsPrimary = true;
                        model.CatalogRelationDto.NodeEntryRelation.Rows.Add(nodeEntryRelationRow);
                    }
                }

                // Set all added CatalogEntryRelation's CatalogEntryRelation.ParentEntryId to the catalog entry Id
                foreach (var addedRelationRow in model.CatalogRelationDto.CatalogEntryRelation.Where(row => row.RowState == DataRowState.Added && row.ParentEntryId <= 0))
                {
                    addedRelationRow.ParentEntryId = entryRow.CatalogEntryId;
                }

                // The relation and association DTOs are checked again after CommitChanges and the
                // second entry save, so changes made in between are also written.
                if (model.CatalogRelationDto.HasChanges())
                {
                    _catalogSystem.SaveCatalogRelationDto(model.CatalogRelationDto);
                }

                // Set all added Association's CatalogAssociation.CatalogEntry.Id to the catalog entry Id
                foreach (var addedAssociationRow in model.CatalogAssociationDto.CatalogAssociation.Where(row => row.RowState == DataRowState.Added && row.CatalogEntryId <= 0))
                {
                    addedAssociationRow.CatalogEntryId = entryRow.CatalogEntryId;
                }

                if (model.CatalogAssociationDto.HasChanges())
                {
                    _catalogSystem.SaveCatalogAssociation(model.CatalogAssociationDto);
                }

                // A fresh context dictionary is built here, after the id has been assigned, and
                // the entry row is saved again to store what the control committed.
                viewControl.CommitChanges(model.CreateContextDictionary());
                _catalogSystem.SaveCatalogEntry(model.CatalogEntryDto);

                // Set the ModifierId, and LastModified
                var context = CatalogContext.MetaDataContext.Clone();
                context.UseCurrentThreadCulture = false;
                // Copies publish state (IsActive, StartDate, EndDate) from the entry row into each
                // language's meta object, so the Epi_ fields mirror the row as it was just saved.
                foreach (var pair in model.MetaObjects)
                {
                    pair.Value["Epi_IsPublished"] = entryRow.IsActive;
                    pair.Value["Epi_StartPublish"] = entryRow.StartDate;
                    pair.Value["Epi_StopPublish"] = entryRow.EndDate;
                    pair.Value.ModifierId = creatorId;
                    pair.Value.Modified = currentTime;
                    context.Language = pair.Key;
                    pair.Value.AcceptChanges(context);
                }
                if (model.CatalogRelationDto.HasChanges())
                {
                    _catalogSystem.SaveCatalogRelationDto(model.CatalogRelationDto);
                }

                if (model.CatalogAssociationDto.HasChanges())
                {
                    _catalogSystem.SaveCatalogAssociation(model.CatalogAssociationDto);
                }

                // Mapping rows added while the entry had no id (CatalogEntryId 0) get the real id
                // and the first node relation's sort order. Deleted rows are skipped because their
                // fields can't be read. Nothing is changed when no node relation exists.
                var firstRow = model.CatalogRelationDto.NodeEntryRelation.FirstOrDefault();
                if (firstRow != null)
                {
                    foreach (var row in model.MappingCatalogRelationDto.NodeEntryRelation.Where(row => row.RowState != DataRowState.Deleted && row.CatalogEntryId == 0))
                    {
                        row.CatalogEntryId = entryRow.CatalogEntryId;
                        row.SortOrder = firstRow.SortOrder;                        
                    }
                }
                
                if (model.MappingCatalogRelationDto.HasChanges())
                {
                    _catalogSystem.SaveCatalogRelationDto(model.MappingCatalogRelationDto);
                }
                // Built from the saved row, so prices added on a new entry carry its real key.
                var catalogKey = new CatalogKey(entryRow);

                // Update or delete prices (delete is when count is 0)
                if (ShouldSavePrices(model, CatalogEntryModel.GetModelCopy(viewControl.Session)))
                {
                    // Each price is copied into a new PriceValue and given the saved entry's key,
                    // replacing whatever key the detail value held.
                    var prices = model.PriceValues.Select(c => new PriceValue(c)).ToList();
                    prices.ForEach(p => p.CatalogKey = catalogKey);
                    _priceService.SetCatalogEntryPricesIfNotReadOnly(catalogKey, prices);
                }
                // Compared against the model copy kept in session; an unchanged inventory list
                // skips the save.
                var saveInventory = ShouldSaveInventory(model, CatalogEntryModel.GetModelCopy(viewControl.Session));
                if (saveInventory)
                {
                    // Each record is stamped with the entry's code and takes its
                    // purchase-available time from the entry's StartDate; Save enumerates this
                    // lazy projection.
                    var inventories = model.WarehouseInventories.Select(i =>
                    {
                        var inventory = new InventoryRecord(i)
                        {
                            PurchaseAvailableUtc = entryRow.StartDate
                        };
                        inventory.CatalogEntryCode = entryRow.Code;
                        return inventory;
                    });
                    _inventoryService.Save(inventories);
                }

            scope.Complete();
            }
            // Runs only after the scope is disposed without an exception; if any step throws, the
            // session copy stays in place.
            CatalogEntryModel.ClearSession(viewControl.Session);
        }

        /// <summary>
        /// Both lists are sorted by IsTracked before an element-by-element comparison, so any
        /// difference in count or in an element at the same position means a save.
        /// </summary>
        private bool ShouldSaveInventory(CatalogEntryModel modified, CatalogEntryModel original)
        {
            return
                !Enumerable.SequenceEqual(modified.WarehouseInventories.OrderBy(x => x.IsTracked),
                    original.WarehouseInventories.OrderBy(x => x.IsTracked));
        }

        /// <summary>
        /// Sorting by PriceValueId lines up prices numbered by ConvertToPriceDetail; a changed
        /// count, including a list emptied to zero, makes the sequences unequal.
        /// </summary>
        private bool ShouldSavePrices(CatalogEntryModel modified, CatalogEntryModel original)
        {
            return
                !Enumerable.SequenceEqual(modified.PriceValues.OrderBy(x => x.PriceValueId),
                    original.PriceValues.OrderBy(x => x.PriceValueId));
        }

        private void InventoryToRecord(InventoryRecord source, DateTime purchaseAvailableUtc)
        {
            source.PurchaseAvailableUtc = purchaseAvailableUtc;
        }

        /// <summary>
        /// A DTO with more than one entry row throws; exactly one row fetches that entry's prices
        /// by its catalog key; a null DTO or zero rows gives an empty list.
        /// </summary>
        private IEnumerable<IPriceDetailValue> LoadPriceValues(CatalogEntryDto catalogEntryDto)
        {
            if (catalogEntryDto != null && catalogEntryDto.CatalogEntry.Count > 1)
            {
                throw new InvalidOperationException("Cannot load price values for multiple catalog entries in this context.");
            }
            if (catalogEntryDto != null && catalogEntryDto.CatalogEntry.Count == 1)
            {
                var unitPrices = _priceService.GetCatalogEntryPrices(new CatalogKey(catalogEntryDto.CatalogEntry.First()));
                return ConvertToPriceDetail(unitPrices);
            }

            return Enumerable.Empty<PriceDetailValue>().ToList();
        }

        private IEnumerable<IPriceDetailValue> ConvertToPriceDetail(IEnumerable<IPriceValue> prices)
        {
            // Ids are numbered locally from 1 in the order the prices are returned: three prices
            // get ids 1, 2 and 3. They exist only for ShouldSavePrices to sort on.
            var idCount = 1;
            var returnList = new List<IPriceDetailValue>();
            foreach (var c in prices)
            {
                returnList.Add(new PriceDetailValue
                {
                    PriceValueId = idCount,
                    CatalogKey = c.CatalogKey,
                    CustomerPricing = c.CustomerPricing,
                    MarketId = c.MarketId,
                    MinQuantity = c.MinQuantity,
                    ValidFrom = c.ValidFrom,
                    ValidUntil = c.ValidUntil,
                    UnitPrice = c.UnitPrice
                });
                idCount++;
            }

            return returnList;
        }

        /// <summary>
        /// Returns one meta object per language. A stored object is loaded when present; otherwise
        /// a new one is created for the meta class. If the class cannot be loaded, null is stored
        /// for that language.
        /// </summary>
        private Dictionary<string, MetaObject> LoadMetaObjectCollection(int catalogEntryId, int metaClassId, IEnumerable<string> languages, DateTime? created = null)
        {
            var metaObjects = new Dictionary<string, MetaObject>();

            MetaClass metaClass = null;
            // The shared context is cloned so that setting Language per iteration does not alter
            // CatalogContext.MetaDataContext.
            var context = CatalogContext.MetaDataContext.Clone();
            context.UseCurrentThreadCulture = false;
            foreach (var language in languages)
            {
                context.Language = language;
                var metaObject = MetaObject.Load(context, catalogEntryId, metaClassId);
                if (metaObject == null)
                {
                    // The meta class is loaded at most once per call and reused for every language
                    // that lacks a stored object.
                    metaClass = metaClass ?? MetaClass.Load(context, metaClassId);
                    if (metaClass != null)
                    {
                        metaObject = new MetaObject(metaClass, catalogEntryId);
                        // SaveChanges passes its own timestamp here so new meta objects get the
                        // same time it uses as their Modified value; other callers get the current
                        // UTC time.
                        metaObject.Created = created ?? DateTime.UtcNow;
                        metaObject.CreatorId = PrincipalInfo.CurrentPrincipal.Identity.Name;
                    }
                }
                // The indexer overwrites, so a repeated language code keeps the last object
                // loaded. Keys use the default case-sensitive comparer.
                metaObjects[language] = metaObject;
            }

            return metaObjects;
        }

        private Dictionary<string, MetaObject> CreatePlaceholderMetaObjectCollection(IEnumerable<string> languages)
        {
            // Keys ignore case; a language list containing the same code twice, in any casing,
            // makes ToDictionary throw.
            return languages.ToDictionary(l => l, l => (MetaObject)null, StringComparer.OrdinalIgnoreCase);
        }

    }
}
