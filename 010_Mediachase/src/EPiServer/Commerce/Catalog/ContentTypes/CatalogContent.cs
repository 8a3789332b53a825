using System;
using System.Collections.Generic;
using System.Globalization;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// A catalog as a content item.
    /// </summary>
    [Serializable]
    public class CatalogContent : CatalogContentBase
    {
        /// <summary>
        /// Gets or sets the id of the catalog.
        /// </summary>
        public virtual int CatalogId { get; set; }

        /// <summary>
        /// Gets or sets the language the catalog is authored in.
        /// </summary>
        public virtual CultureInfo MasterLanguage { get; set; }

        /// <summary>
        /// Gets or sets the ids of the sites the catalog belongs to; empty means every site.
        /// </summary>
        public virtual IEnumerable<string> Sites { get; set; } = new string[0];
    }
}
