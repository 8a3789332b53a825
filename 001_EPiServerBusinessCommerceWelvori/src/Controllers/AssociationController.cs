using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    /// <summary>
    /// Lists the available entries of one named association of a catalog entry (the name given by
    /// <see cref="AssociationFilter"/>), each turned into an item by <see cref="GetAssociationItem"/>.
    /// </summary>
    public abstract class AssociationController
    {
        private readonly Func<string, CatalogEntryResponseGroup, Entry> _getCatalogEntry;
        private readonly Func<string, string> _resolveUrlBySettings;

        protected AssociationController()
            : this((code, responseGroup) => CatalogContext.Current.GetCatalogEntry(code, responseGroup), new DefaultStoreHelper(),
            new DefaultLanguageManager(), new RatingHelper(), UriSupport.ResolveUrlBySettings)
        {
        }

        protected AssociationController(Func<string, CatalogEntryResponseGroup, Entry> getCatalogEntry, IStoreHelper storeHelper, ILanguageManager languageManager, RatingHelper ratingHelper, Func<string, string> resolveUrlBySettings)
        {
            _getCatalogEntry = getCatalogEntry;
            StoreHelper = storeHelper;
            LanguageManager = languageManager;
            RatingHelper = ratingHelper;
            _resolveUrlBySettings = resolveUrlBySettings;
        }

        /// <summary>
        /// The name of the association whose entries are listed.
        /// </summary>
        public abstract string AssociationFilter { get; }

        public abstract AssociationItem GetAssociationItem(EntryAssociation association);

        protected IStoreHelper StoreHelper { get; private set; }

        protected ILanguageManager LanguageManager { get; private set; }

        protected RatingHelper RatingHelper { get; private set; }

        protected string GetFriendlyLink(string path)
        {
            return _resolveUrlBySettings(path);
        }

        /// <summary>
        /// At most maxItems items of the entry's available associated entries; IsSuccess is false
        /// for an empty code or an entry that is not found.
        /// </summary>
        public AssociationResult GetAssociatedProducts(string productCode, int maxItems)
        {
            var result = new AssociationResult { IsSuccess = false, Items = new List<AssociationItem>() };
            if (string.IsNullOrEmpty(productCode))
            {
                return result;
            }

            var entry = _getCatalogEntry(productCode, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Associations));
            if (entry == null)
            {
                return result;
            }

            var associations = (entry.Associations ?? new Association[0])
                .Where(a => a.Name == AssociationFilter && a.EntryAssociations != null && a.EntryAssociations.Association != null)
                .SelectMany(a => a.EntryAssociations.Association)
                .Where(a => a.Entry != null && a.Entry.IsAvailable());

            result.Items = associations.Take(maxItems).Select(GetAssociationItem).ToList();
            result.IsSuccess = true;
            return result;
        }
    }
}
