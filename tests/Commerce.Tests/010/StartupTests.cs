using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Events.ChangeNotification;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data.Initialization;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Events;
using Mediachase.Commerce.Catalog.Impl;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers.Security;
using Mediachase.Commerce.Initialization;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Pricing.Database;
using Mediachase.MetaDataPlus.Internal;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// Starts the commerce assemblies through the host's initialization engine in read-write mode on the
    /// database stand-in, with catalog auto-configuration on: the start-up's installs (price types, the
    /// catalog's and the customers' meta classes) write to the commerce database.
    /// </summary>
    [Collection("ServiceLocator")]
    public class StartupTests
    {
        [Fact]
        public void The_engine_starts_the_commerce_modules_in_order_and_their_services_resolve()
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "DatabaseMode", "ReadWrite" },
                { "ConnectionStrings:EcfSqlConnection", Part015.DatabaseHost.ConnectionString },
                { "ConnectionStrings:CalretecSqlConnection", Part015.DatabaseHost.ConnectionString }
            }).Build();
            var engine = new InitializationEngine(new[] { typeof(Mediachase.Data.Provider.DataService).Assembly, typeof(Mediachase.MetaDataPlus.MetaDataContext).Assembly,
                typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly },
                HostType.WebApplication, configuration);
            engine.Initialize();
            try
            {
                var modules = engine.Modules.Select(m => m.GetType().Name).ToList();
                Assert.True(modules.IndexOf("ServiceInitialization") < modules.IndexOf("CommerceInitialization"));
                Assert.True(modules.IndexOf("CatalogInitialization") < modules.IndexOf("CommerceInitialization"));
                Assert.Contains("ConfigurationInitialization", modules);
                Assert.Contains("BackgroundTaskManager", modules);

                var locator = engine.Locate.Advanced;
                Assert.IsType<PriceServiceDatabase>(locator.GetInstance<IPriceService>());
                Assert.Same(locator.GetInstance<DefaultCatalogEvents>(), locator.GetInstance<ICatalogEvents>());
                Assert.IsType<CatalogContextImpl>(locator.GetInstance<ICatalogSystem>());
                Assert.IsType<DefaultSiteContext>(locator.GetInstance<SiteContext>());
                Assert.IsType<DefaultCatalogMetaObjectUpdateNotifier>(locator.GetInstance<ICatalogMetaObjectUpdateNotifier>());
                Assert.NotNull(locator.GetInstance<IChangeNotificationManager>());
                Assert.IsType<CustomerSecurityProvider>(locator.GetInstance<ISecurityProvider>());
                Assert.IsType<CatalogContextImpl>(locator.GetInstance<Mediachase.Commerce.Catalog.Internal.ReducedCacheCatalogSystemAccessor>()());
                Assert.IsType<DefaultReturnOrderService>(locator.GetInstance<IReturnOrderService>());
            }
            finally
            {
                engine.Uninitialize();
            }
        }
    }
}
