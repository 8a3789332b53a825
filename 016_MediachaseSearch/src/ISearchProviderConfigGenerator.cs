using Mediachase.MetaDataPlus;

namespace Mediachase.Search
{
    /// <summary>
    /// A provider that can write the index configuration for the catalog's meta fields.
    /// </summary>
    public interface ISearchProviderConfigGenerator
    {
        /// <summary>
        /// Generates the index configuration for the catalog entry meta classes.
        /// </summary>
        string GenerateCatalogConfiguration(MetaDataContext catalogContext);
    }
}
