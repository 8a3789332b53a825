using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.SessionState;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Pricing;
using Mediachase.MetaDataPlus;

namespace Mediachase.Commerce.Manager.Apps.Catalog
{
    /// <summary>
    /// Serializable class containing the model to work with a CatalogEntryDialog.
    /// </summary>
    [Serializable]
    class CatalogEntryModel
    {
        /// <summary>
        /// The constant string to store and access the CatalogEntryModel in Session
        /// </summary>
        private const string SessionKeyCatalogEntryModel = "CatalogEntryModel";

        /// <summary>
        /// The constant string to store and access a copy of the CatalogEntryModel in Session
        /// </summary>
        private const string SessionKeyCatalogEntryModelCopy = "CatalogEntryModelCopy";

        /// <summary>
        /// Gets the catalog id.
        /// </summary>
        public int CatalogId { get; private set; }

        /// <summary>
        /// Gets the catalog node id.
        /// </summary>
        public int CatalogNodeId { get; private set; }

        /// <summary>
        /// Gets the catalog entry DTO.
        /// </summary>
        public CatalogEntryDto CatalogEntryDto { get; private set; }

        /// <summary>
        /// Gets the catalog relation DTO.
        /// </summary>
        public CatalogRelationDto CatalogRelationDto { get; private set; }

        /// <summary>
        /// Gets the catalog association DTO.
        /// </summary>
        public CatalogAssociationDto CatalogAssociationDto { get; private set; }

        /// <summary>
        /// Gets the mapping catalog relation DTO.
        /// </summary>
        public CatalogRelationDto MappingCatalogRelationDto { get; private set; }

        /// <summary>
        /// Gets the price values.
        /// </summary>
        public IList<IPriceDetailValue> PriceValues { get; private set; }

        /// <summary>
        /// Gets the warehouse inventories.
        /// </summary>
        public IList<InventoryRecord> WarehouseInventories { get; private set; }

        /// <summary>
        /// Gets the default currency.
        /// </summary>
        public Currency? DefaultCurrency { get; private set; }

        /// <summary>
        /// Gets the languages.
        /// </summary>
        public List<string> Languages { get; private set; }

        /// <summary>
        /// Gets the meta objects.
        /// </summary>
        /// <value>
        /// The meta objects.
        /// </value>
        public Dictionary<string, MetaObject> MetaObjects { get; private set; }

        /// <summary>
        /// The currency is stored as nullable even though this constructor always supplies a value.
        /// </summary>
        public CatalogEntryModel(
               int catalogId, 
               int catalogNodeId, 
               CatalogEntryDto catalogEntryDto, 
               CatalogRelationDto catalogRelationDto, 
               CatalogAssociationDto catalogAssociationDto,
               CatalogRelationDto mappingCatalogRelationDto, 
               IEnumerable<IPriceDetailValue> priceValues, 
               IList<InventoryRecord> warehouseInventories,
               Currency defaultCurrency,
               List<string> languages,
               Dictionary<string, MetaObject> metaObjects
            )
        {
            CatalogId = catalogId;
            CatalogNodeId = catalogNodeId;
            CatalogEntryDto = catalogEntryDto;
            CatalogRelationDto = catalogRelationDto;
            CatalogAssociationDto = catalogAssociationDto;
            MappingCatalogRelationDto = mappingCatalogRelationDto;
            // ToList() snapshots the prices into a new list, so later changes to the source
            // sequence are not seen; a null sequence throws ArgumentNullException. The other
            // collections are kept as the references passed in.
            PriceValues = priceValues.ToList();
            WarehouseInventories = warehouseInventories;
            DefaultCurrency = defaultCurrency;
            Languages = languages;
            MetaObjects = metaObjects;
        }

        public void SetMetaData(int metaClassId, Dictionary<string, MetaObject> metaObjects)
        {
            // Single() throws unless the entry table holds exactly one row, so this model only
            // supports editing one entry at a time.
            CatalogEntryDto.CatalogEntry.Single().MetaClassId = metaClassId;
            MetaObjects = metaObjects;
        }

        /// <summary>
        /// Clears the session.
        /// </summary>
        /// <param name="session">The session.</param>
        public static void ClearSession(HttpSessionState session)
        {
            // Removes both keys, so GetModel and GetModelCopy return null afterwards.
            session.Remove(SessionKeyCatalogEntryModel);
            session.Remove(SessionKeyCatalogEntryModelCopy);
        }

        /// <summary>
        /// Gets the model from the context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public static CatalogEntryModel GetModel(IDictionary context)
        {
            // Returns null when the key is absent and throws InvalidCastException if another type
            // is stored under it.
            return (CatalogEntryModel)context[SessionKeyCatalogEntryModel];
        }

        /// <summary>
        /// Gets the model from the session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        public static CatalogEntryModel GetModel(HttpSessionState session)
        {
            // Returns null when nothing was saved or after ClearSession, so callers must handle a
            // missing model.
            return (CatalogEntryModel)session[SessionKeyCatalogEntryModel];
        }

        /// <summary>
        /// Reads the instance stored by SaveCopyToSession, or null if none was saved.
        /// </summary>
        public static CatalogEntryModel GetModelCopy(HttpSessionState session)
        {
            return (CatalogEntryModel)session[SessionKeyCatalogEntryModelCopy];
        }

        /// <summary>
        /// Stores this instance in the session.
        /// </summary>
        /// <param name="session">The session.</param>
        public void SaveToSession(HttpSessionState session)
        {
            session[SessionKeyCatalogEntryModel] = this;
        }

        /// <summary>
        /// Stores this instance in the session.
        /// </summary>
        /// <param name="session">The session.</param>
        public void SaveCopyToSession(HttpSessionState session)
        {
            // Stores this very instance, not a clone, so if the same object is also saved under
            // the main key, both keys refer to one model.
            session[SessionKeyCatalogEntryModelCopy] = this;
        }

        /// <summary>
        /// Builds the dictionary that GetModel(IDictionary) reads back; both must use the main key.
        /// </summary>
        public IDictionary CreateContextDictionary()
        {
            var contextDictionary = new Dictionary<string, object>();
            contextDictionary.Add(SessionKeyCatalogEntryModel, this);
            return contextDictionary;
        }
    }
}
