using System;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Shared;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Manages losting easily at current context container. If in context do not exist, create one.
    /// </summary>
    public class CatalogContext
    {
        /// <summary>
        /// Resolved once on first use and kept for the life of the process.
        /// </summary>
        private static readonly Lazy<IConnectionStringHandler> ConnectionHandler = new Lazy<IConnectionStringHandler>(() => ServiceLocator.Current.GetInstance<IConnectionStringHandler>());

        /// <summary>
        /// Gets or sets the current meta data context.
        /// </summary>
        public static Mediachase.MetaDataPlus.MetaDataContext MetaDataContext
        {
            get
            {
                var cacheKey = CatalogCache.CreateCacheKey("MetaDataContext");
                // The context is stored per context container under a catalog cache key, so each
                // container lazily gets its own instance.
                var context = CommerceHelper.GetContextParameter<MetaDataContext>(cacheKey, null);
                if (context == null)
                {
                    // A new context uses the commerce connection string and is stored so later
                    // reads in the same container reuse it.
                    context = new MetaDataContext(ConnectionHandler.Value.Commerce.ConnectionString);
                    CommerceHelper.SetContextParameter(cacheKey, context);
                }
                return context;
            }
            set
            {
                var cacheKey = CatalogCache.CreateCacheKey("MetaDataContext");
                // Setting null makes the next read create and store a fresh context.
                CommerceHelper.SetContextParameter(cacheKey, value);
            }
        }

        /// <summary>
        /// Gets the catalog system.
        /// </summary>
        /// <value>The catalog system.</value>
        public static ICatalogSystem Current
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ICatalogSystem>();
            }
        }

        /// <summary>
        /// Gets a boolean that represents if version sync should be disabled or not. Used after importing a bunch of items.
        /// </summary>
        public static bool DisableVersionSync
        {
            get { return ServiceLocator.Current.GetInstance<MetaDataOptions>().DisableVersionSync; }
        }
    }
}
