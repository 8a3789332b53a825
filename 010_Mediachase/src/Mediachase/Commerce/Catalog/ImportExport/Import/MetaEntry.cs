namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    using System.Xml.Linq;
    using Mediachase.Commerce.Catalog.Dto;

    /// <summary>
    /// Defines the <see cref="MetaEntry" />
    /// </summary>
    internal class MetaEntry
    {
        /// <summary>
        /// Gets or sets the Row
        /// </summary>
        public CatalogEntryDto.CatalogEntryRow Row { get; set; }

        /// <summary>
        /// Gets or sets the XEntry
        /// </summary>
        public XElement XEntry { get; set; }

        /// <summary>
        /// Gets or sets the ExistingCatalogEntryId
        /// </summary>
        public int ExistingCatalogEntryId { get; set; }
    }
}
