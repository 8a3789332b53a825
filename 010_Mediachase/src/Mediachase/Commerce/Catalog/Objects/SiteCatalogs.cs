/*
 * Serializable wrapper holding an array of SiteCatalog entries in Catalog.
 */
using System;

namespace Mediachase.Commerce.Catalog.Objects
{
    [Serializable]
    public class SiteCatalogs
    {
        #region Public Methods

        public SiteCatalog[] Catalog { get; set; }
        #endregion
    }
}
