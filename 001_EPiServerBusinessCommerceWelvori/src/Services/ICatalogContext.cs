using Mediachase.Commerce.Catalog.Objects;
using Mediachase.MetaDataPlus;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Resposible for providing context information about the current catalog.
    /// </summary>
    public interface ICatalogContext
    {
        /// <summary>
        /// Gets a catalog entry by its code.
        /// </summary>
        /// <param name="code">The entry code.</param>
        /// <returns>The catalog entry.</returns>
        Entry GetCatalogEntry(string code);

        /// <summary>
        /// Gets or sets the meta data context.
        /// </summary>
        MetaDataContext MetadataContext { get; set; }
    }
}
