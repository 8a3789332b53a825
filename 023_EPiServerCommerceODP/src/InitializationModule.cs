/*
 * Registers the ODP export services while the container is configured. The export job settings are
 * bound as options and filled from appSettings by the settings transform. The product, order and
 * customer exporters are added as singletons, along with the HTTP client factory. Initialize and
 * Uninitialize do nothing.
 */
using EPiServer.Commerce.ODP.Internal;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Commerce.ODP
{
    [InitializableModule]
    [ModuleDependency(typeof(ServiceContainerInitialization))]
    internal class InitializationModule : IConfigurableModule
    {
        public void Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }

        void IConfigurableModule.ConfigureContainer(ServiceConfigurationContext context)
        {

            context.Services.Configure<ODPExportJobSettings>(ODPExportJobSettingsTransform.Transform);
            context.Services.AddSingleton<ODPExportJobSettings>();

            context.Services.AddSingleton<IProductExporter, ProductExporter>();
            context.Services.AddSingleton<IOrderExporter, OrderExporter>();
            context.Services.AddSingleton<ICustomerExporter, CustomerExporter>();
            // The exporters and the job take the HTTP client factory, which nothing else registers.
            context.Services.AddHttpClient();
        }
    }
}
