using System.Collections.Generic;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;

namespace EPiServer.Business.Commerce.HttpModules
{
    /// <summary>
    /// Maps a product link of the site back to its catalog entry, as the storefront's entry route reads it: the
    /// entry whose SEO URI is the link's path, else the entry whose code the "ec" query value names.
    /// </summary>
    public class ProductUrlRewriteModule
    {
        /// <summary>
        /// Gets the entry of a product link, keyed by its code; null when the link names no entry.
        /// </summary>
        /// <param name="url">The link, relative to the site or stripped of the site's host.</param>
        public static Dictionary<string, CatalogEntryDto> GetProductByLink(UrlBuilder url)
        {
            var path = url.Path.TrimStart('~').TrimStart('/');
            CatalogEntryDto dto = string.IsNullOrEmpty(path) ? null : CatalogContext.Current.GetCatalogEntryByUriDto(path, url.QueryLanguage);
            if ((dto == null || dto.CatalogEntry.Count == 0) && !string.IsNullOrEmpty(url.QueryCollection["ec"]))
            {
                dto = CatalogContext.Current.GetCatalogEntryDto(url.QueryCollection["ec"]);
            }

            if (dto == null || dto.CatalogEntry.Count == 0)
            {
                return null;
            }

            return new Dictionary<string, CatalogEntryDto> { { dto.CatalogEntry[0].Code, dto } };
        }
    }
}
