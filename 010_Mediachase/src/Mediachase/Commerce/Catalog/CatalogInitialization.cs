using EPiServer.Framework;
using EPiServer.Framework.Initialization;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Starts the catalog: makes sure the default catalog meta data is configured on boot.
    /// </summary>
    [InitializableModule]
    public class CatalogInitialization : IInitializableModule
    {
        /// <summary>
        /// Configures the default catalog meta data when the catalog options ask for it.
        /// </summary>
        public void Initialize(InitializationEngine context)
        {
            context.Locate.Advanced.GetInstance<DefaultCatalogMetaDataModule>().EnsureDefaultMetaData();
        }

        /// <summary>
        /// Nothing is held that needs stopping.
        /// </summary>
        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
