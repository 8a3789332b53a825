using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using EPiServer.Business.Commerce.UI.Admin.Plugins;
using EPiServer.Business.Commerce.UI.Controllers;
using EPiServer.Business.Commerce.UI.Models.CmoGadget;
using EPiServer.Data.Dynamic;
using EPiServer.Framework.Initialization;
using Mediachase.BusinessFoundation.Data.Initialization;
using EPiServer.Framework.Cache;
using Mediachase.Data.Provider;
using Mediachase.Commerce.Initialization;
using Microsoft.Extensions.Configuration;
using Xunit;
using CmoViewData = EPiServer.Business.Commerce.UI.Models.CmoGadget.ViewData;
using OverviewSettings = EPiServer.Business.Commerce.UI.Models.Overview.Settings;
using OrderGadgetSettings = EPiServer.Business.Commerce.UI.Models.OrderGadget.Settings;

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// The cache-clearing job and the gadgets' settings kept in the dynamic data store, with the host started as
    /// the program starts it.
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

            Assert.Equal("/Commerce/admin/plugins/removecachejob/successmessage", ClearCommerceCacheJob.Execute());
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
            Assert.False(refusing.ModelState.IsValid);
            Assert.Equal(10, ((OrderGadgetSettings)((ViewResult)controller.Configure(gadgetId)).Model).UpdateInterval);

            controller.OnDeleted(gadgetId);
            Assert.Equal(30, ((OrderGadgetSettings)((ViewResult)controller.Configure(gadgetId)).Model).UpdateInterval);
        }

        [Fact]
        public void The_overview_gadget_refuses_a_refresh_interval_below_one()
        {
            var controller = new OverviewController(_engine.Locate.Advanced.GetInstance<DynamicDataStoreFactory>());
            var gadgetId = Guid.NewGuid();

            var refused = (ViewResult)controller.StoreConfiguration(gadgetId, new OverviewSettings { RefreshInterval = 0 });
            Assert.Equal("Configure", refused.ViewName);
            Assert.Equal(30, ((OverviewSettings)((ViewResult)controller.Configure(gadgetId)).Model).RefreshInterval);
        }

        [Fact]
        public void Campaign_monitors_are_added_edited_and_deleted_in_the_dynamic_data_store_and_invalid_or_duplicate_ones_refused()
        {
            var storeFactory = _engine.Locate.Advanced.GetInstance<DynamicDataStoreFactory>();
            var gadgetId = Guid.NewGuid();
            foreach (var old in storeFactory.GetOrCreateStore(typeof(MonitorData)).LoadAll<MonitorData>())
            {
                storeFactory.GetOrCreateStore(typeof(MonitorData)).Delete(old.Id);
            }
            var shirt = new MonitorData { Name = "Shirt views", Code = "SHIRT", ApplicationKey = "key1", Url = "http://127.0.0.1/kpi", Type = CommerceMonitorType.View };
            var shoe = new MonitorData { Name = "Shoe orders", Code = "SHOE", ApplicationKey = "key2", Url = "http://127.0.0.1/kpi", Type = CommerceMonitorType.Order };

            new CmoGadgetController(storeFactory).Add(gadgetId, shirt);
            var listed = (CmoViewData)((ViewResult)new CmoGadgetController(storeFactory).Add(gadgetId, shoe)).Model;
            Assert.Equal(new[] { "SHIRT", "SHOE" }, listed.TableRows.Select(m => m.Code).OrderBy(c => c));

            var missingUrl = new CmoGadgetController(storeFactory);
            missingUrl.Add(gadgetId, new MonitorData { Code = "HAT", ApplicationKey = "key3", Type = CommerceMonitorType.View });
            Assert.True(missingUrl.ModelState.ContainsKey("Url"));
            var duplicate = new CmoGadgetController(storeFactory);
            duplicate.Add(gadgetId, new MonitorData { Code = "SHIRT", ApplicationKey = "key1", Url = "http://127.0.0.1/kpi", Type = CommerceMonitorType.View });
            Assert.False(duplicate.ModelState.IsValid);

            var edited = (MonitorData)((ViewResult)new CmoGadgetController(storeFactory).Edit(gadgetId, shirt.Id)).Model;
            edited.Url = "http://127.0.0.1/kpi2";
            new CmoGadgetController(storeFactory).Edit(gadgetId, edited);
            var rows = ((CmoViewData)((ViewResult)new CmoGadgetController(storeFactory).Index(gadgetId)).Model).TableRows;
            Assert.Equal("http://127.0.0.1/kpi2", rows.Single(m => m.Code == "SHIRT").Url);
            Assert.Equal(2, rows.Count);

            rows.Single(m => m.Code == "SHIRT").IsSelected = true;
            var left = (CmoViewData)((ViewResult)new CmoGadgetController(storeFactory).Delete(gadgetId, new CmoViewData { TableRows = rows })).Model;
            Assert.Equal("SHOE", Assert.Single(left.TableRows).Code);
        }

        [Fact]
        public void The_criterion_editors_restore_their_values_under_the_naming_container()
        {
            var frequency = (ViewResult)new OrdersFrequencyController().Edit("c1", 3, null);
            Assert.Equal("c1", frequency.ViewData["NamingContainer"]);
            Assert.Equal(3, frequency.ViewData["c1OrderTimes"]);
            Assert.Equal(0, frequency.ViewData["c1NumberOfDays"]);
        }
    }
}
