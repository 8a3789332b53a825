/*
 * Serializable catalog identifier and name; DtoToObjectMapper fills both from the catalog row's
 * Name.
 */
using System;

namespace Mediachase.Commerce.Catalog.Objects
{
    [Serializable]
    public class SiteCatalog
    {
        #region Public Methods

        public string CatalogId { get; set; }

        public string Name { get; set; }
        #endregion
    }
}
