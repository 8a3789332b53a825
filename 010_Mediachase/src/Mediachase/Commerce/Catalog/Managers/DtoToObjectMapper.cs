using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Objects;
using Foundation = Mediachase.BusinessFoundation;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Class used for mapping between DTOs and Objects
    /// </summary>
    public static class DtoToObjectMapper
    {
        /// <summary>
        /// Creates the site catalog.
        /// </summary>
        /// <param name="input">The input.</param>
        public static SiteCatalog CreateSiteCatalog(CatalogDto.CatalogRow input)
        {
            SiteCatalog cat = new SiteCatalog();

            // Null input still yields an instance, with both properties left null.
            if (input != null)
            {
                cat.Name = input.Name;
                // Two catalogs with the same name get the same CatalogId.
                cat.CatalogId = input.Name; // fake id
            }

            return cat;
        }
    }
}
