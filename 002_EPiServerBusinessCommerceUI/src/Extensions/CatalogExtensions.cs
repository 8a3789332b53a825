using System;
using System.Linq;
using EPiServer.Core;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;

namespace EPiServer.Business.Commerce.Extensions
{
    /// <summary>
    /// Whether catalog items can be shown and sold now.
    /// </summary>
    public static class CatalogExtensions
    {
        /// <summary>
        /// An entry is available when it exists, is active and now lies between its start and end dates.
        /// </summary>
        public static bool IsAvailable(this Entry entry)
        {
            return entry != null && IsAvailable(entry.IsActive, entry.StartDate, entry.EndDate);
        }

        /// <summary>
        /// A catalog is available when it exists, is active and now lies between its start and end dates.
        /// </summary>
        public static bool IsAvailable(this CatalogDto.CatalogRow catalog)
        {
            return catalog != null && IsAvailable(catalog.IsActive, catalog.StartDate, catalog.EndDate);
        }

        /// <summary>
        /// A catalog node is available when it exists, is active and now lies between its start and end dates.
        /// </summary>
        public static bool IsAvailable(this CatalogNode node)
        {
            return node != null && IsAvailable(node.IsActive, node.StartDate, node.EndDate);
        }

        /// <summary>
        /// Gets the page that shows the entry in the language: the entry's SEO URI in that language (else its
        /// first one), which the storefront's entry route serves, or the start page with the entry's code when it
        /// has none; null for no entry.
        /// </summary>
        public static PageData GetProductViewPage(this CatalogEntryDto.CatalogEntryRow entry, string language)
        {
            if (entry == null)
            {
                return null;
            }

            var dto = CatalogContext.Current.GetCatalogEntryDto(entry.Code, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.ItemSeo));
            var seo = dto == null ? null : dto.CatalogItemSeo.Cast<CatalogEntryDto.CatalogItemSeoRow>()
                .Where(row => !string.IsNullOrEmpty(row.Uri))
                .OrderBy(row => string.Equals(row.LanguageCode, language, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .FirstOrDefault();
            return new PageData
            {
                Name = entry.Name,
                LanguageBranch = language,
                LinkURL = seo != null ? "~/" + seo.Uri : "~/?ec=" + Uri.EscapeDataString(entry.Code)
            };
        }

        private static bool IsAvailable(bool isActive, DateTime startDate, DateTime endDate)
        {
            var now = DateTime.UtcNow;
            return isActive && startDate.ToUniversalTime() <= now && endDate.ToUniversalTime() >= now;
        }
    }
}
