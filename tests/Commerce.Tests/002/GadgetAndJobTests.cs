using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using EPiServer.Business.Commerce.UI.Admin.Plugins;
using EPiServer.Business.Commerce.UI.Controllers;
using EPiServer.Data.Dynamic;
using EPiServer.Framework.Initialization;
using Mediachase.BusinessFoundation.Data.Initialization;
using EPiServer.Framework.Cache;
using Mediachase.Data.Provider;
using Mediachase.Commerce.Initialization;
using Microsoft.Extensions.Configuration;
using Xunit;
using OrderGadgetSettings = EPiServer.Business.Commerce.UI.Models.OrderGadget.Settings;

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// The cache-clearing job and the gadgets' settings kept in the dynamic data store, with the host started as
    /// the program starts it, and their texts from part 002's language file.
    /// </summary>
    [Collection("ServiceLocator")]
    public class GadgetAndJobTests : IDisposable
    {
        private readonly InitializationEngine _engine;

        public GadgetAndJobTests()
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "DatabaseMode", "ReadOnly" },
                { "Commerce:CatalogOptions:AutoConfigure", "false" }
            }).Build();
            _engine = new InitializationEngine(new[] { typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly, typeof(OverviewController).Assembly },
                HostType.WebApplication, configuration);
            _engine.Initialize();
        }

        public void Dispose()
        {
            _engine.Uninitialize();
        }

        [Fact]
        public void The_cache_job_drops_the_cached_catalog_data_and_reports_success()
        {
            var cache = _engine.Locate.Advanced.GetInstance<ISynchronizedObjectInstanceCache>();
            cache.Insert("catalog-test", new object(), new CacheEvictionPolicy(TimeSpan.FromMinutes(5), CacheTimeoutType.Absolute, null, new[] { MasterCacheKeys.RootKey }));

            Assert.Equal("The commerce cache was cleared.", ClearCommerceCacheJob.Execute());
            Assert.Null(cache.Get("catalog-test"));
        }

        [Fact]
        public void The_order_gadget_keeps_its_update_interval_per_gadget_until_the_gadget_is_deleted()
        {
            var storeFactory = _engine.Locate.Advanced.GetInstance<DynamicDataStoreFactory>();
            var controller = new OrderGadgetController(storeFactory);
            var gadgetId = Guid.NewGuid();

            Assert.Equal(30, ((OrderGadgetSettings)((ViewResult)controller.Configure(gadgetId)).Model).UpdateInterval);
            Assert.Equal("Index", ((ViewResult)controller.StoreConfiguration(gadgetId, new OrderGadgetSettings { UpdateInterval = 10 })).ViewName);
            Assert.Equal(10, ((OrderGadgetSettings)((ViewResult)controller.Configure(gadgetId)).Model).UpdateInterval);
            Assert.Equal(30, ((OrderGadgetSettings)((ViewResult)controller.Configure(Guid.NewGuid())).Model).UpdateInterval);

            var refusing = new OrderGadgetController(storeFactory);
            Assert.Equal("Configure", ((ViewResult)refusing.StoreConfiguration(gadgetId, new OrderGadgetSettings { UpdateInterval = 0 })).ViewName);
            Assert.Equal("The update interval must be a whole number of at least 1.", refusing.ModelState["UpdateInterval"].Errors.Single().ErrorMessage);
            Assert.Equal(10, ((OrderGadgetSettings)((ViewResult)controller.Configure(gadgetId)).Model).UpdateInterval);

            controller.OnDeleted(gadgetId);
            Assert.Equal(30, ((OrderGadgetSettings)((ViewResult)controller.Configure(gadgetId)).Model).UpdateInterval);
        }
    }
}
