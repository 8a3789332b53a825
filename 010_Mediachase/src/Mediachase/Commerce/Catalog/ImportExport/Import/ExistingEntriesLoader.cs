/*
 * Loads the stored catalog entries for a set of ids, with their variations and SEO data. It
 * indexes the SEO rows by entry id and language code so the getters can answer without further
 * queries. Load must run first; each getter returns null while no DTO has been loaded.
 */
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class ExistingEntriesLoader
    {
        private readonly ICatalogSystem _catalogSystem;
        private Dictionary<int, Dictionary<string, CatalogEntryDto.CatalogItemSeoRow>> _seoRows;
        public CatalogEntryDto Dto { get; private set; }

        public ExistingEntriesLoader(ICatalogSystem catalogSystem)
        {
            _catalogSystem = catalogSystem;
        }

        public virtual void Load(IEnumerable<int> catalogEntryIds)
        {
            // An empty sequence, or one holding only zeros, returns at once and leaves Dto and the
            // SEO index as a previous call left them.
            if(catalogEntryIds.All(x => x == 0))
            {
                return;
            }

            Dto = _catalogSystem.GetCatalogEntriesDto(catalogEntryIds.ToArray(), false, System.TimeSpan.MaxValue, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Variations | CatalogEntryResponseGroup.ResponseGroup.ItemSeo));
            if (Dto == null)
            {
                _seoRows = null;
                return;
            }

            // Language codes use the default case-sensitive comparer. Add throws if the loaded
            // data holds two SEO rows for the same entry and language.
            _seoRows = new Dictionary<int, Dictionary<string, CatalogEntryDto.CatalogItemSeoRow>>();
            foreach (var row in Dto.CatalogItemSeo)
            {
                if (!_seoRows.ContainsKey(row.CatalogEntryId))
                {
                    _seoRows[row.CatalogEntryId] = new Dictionary<string, CatalogEntryDto.CatalogItemSeoRow>();
                }
                _seoRows[row.CatalogEntryId].Add(row.LanguageCode, row);
            }
        }

        public virtual CatalogEntryDto.CatalogEntryRow GetEntryRow(int catalogEntryId)
        {
            return Dto?.CatalogEntry.FindByCatalogEntryId(catalogEntryId);
        }

        public virtual CatalogEntryDto.CatalogItemSeoRow GetSeoRow(int catalogEntryId, string languageCode)
        {
            if (_seoRows == null)
            {
                return null;
            }

            if (_seoRows.ContainsKey(catalogEntryId))
            {
                if (!_seoRows[catalogEntryId].ContainsKey(languageCode))
                {
                    return null;
                }
                return _seoRows[catalogEntryId][languageCode];
            }

            return null;
        }

        public virtual CatalogEntryDto.VariationRow GetVariationRow(int catalogEntryId)
        {
            return Dto?.Variation.FindByCatalogEntryId(catalogEntryId);
        }
    }
}
