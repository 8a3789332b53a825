using EPiServer.Commerce.Catalog;
using EPiServer.Core;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Starts the catalog: makes sure the default catalog meta data is configured on boot, and mounts the catalog
    /// content provider among the host's content providers.
    /// </summary>
    [InitializableModule]
    public class CatalogInitialization : IInitializableModule
    {
        /// <summary>
        /// Configures the default catalog meta data when the catalog options ask for it, and mounts the catalog content
        /// provider.
        /// </summary>
        public void Initialize(InitializationEngine context)
        {
            context.Locate.Advanced.GetInstance<DefaultCatalogMetaDataModule>().EnsureDefaultMetaData();
            context.Locate.Advanced.GetInstance<ContentProviderMap>().AddProvider(context.Locate.Advanced.GetInstance<CatalogContentProvider>());
        }

        /// <summary>
        /// Nothing is held that needs stopping.
        /// </summary>
        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
