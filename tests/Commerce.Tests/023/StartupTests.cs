using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.ODP;
using EPiServer.Commerce.ODP.Internal;
using EPiServer.Framework.Initialization;
using Mediachase.BusinessFoundation.Data.Initialization;
using Mediachase.Commerce;
using Mediachase.Commerce.Initialization;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Commerce.Tests.Part023
{
    [Collection("ServiceLocator")]
    public class StartupTests
    {
        [Fact]
        public void TheHostStartsTheExportJobWithItsSettingsExportersAndChangeHandler()
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "DatabaseMode", "ReadOnly" },
                { "Commerce:CatalogOptions:AutoConfigure", "false" },
                { "Commerce:ODPJobOptions:CustomerBatchSize", "20" },
                { "Commerce:ODPJobOptions:MarketKeys:0:MarketIds:0", "US" },
                { "Commerce:ODPJobOptions:MarketKeys:0:EndpointUrl", OdpServers.EndpointUrl },
                { "Commerce:ODPJobOptions:MarketKeys:0:S3Options:ServiceUrl", OdpServers.S3Url }
            }).Build();
            var engine = new InitializationEngine(new[] { typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly, typeof(ODPExportJob).Assembly },
                HostType.WebApplication, configuration);
            engine.Initialize();
            try
            {
                var locator = engine.Locate.Advanced;
                var options = locator.GetInstance<ODPJobOptions>();
                Assert.Equal(20, options.CustomerBatchSize);
                Assert.Equal(OdpServers.S3Url, options.MarketKeys.Single().S3Options.ServiceUrl);
                Assert.NotNull(locator.GetInstance<ODPExportJob>());
                Assert.IsType<CustomerExporter>(locator.GetInstance<ICustomerExporter>());
                Assert.IsType<ProductExporter>(locator.GetInstance<IProductExporter>());
                Assert.IsType<OrderExporter>(locator.GetInstance<IOrderExporter>());
                Assert.IsType<CatalogItemChangeForODP>(Assert.Single(locator.GetAllInstances<CatalogItemChangeHandlerBase>()));
            }
            finally
            {
                engine.Uninitialize();
            }
        }
    }
}
