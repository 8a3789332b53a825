/*
 * Registers the three exporters as singletons, so one instance of each serves every job run. It
 * also adds IHttpClientFactory, which the export job uses to probe each endpoint.
 */
using EPiServer.Commerce.ODP.Internal;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Commerce.ODP
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddODPIntegration(this IServiceCollection services)
        {
            services.AddSingleton<IProductExporter, ProductExporter>();
            services.AddSingleton<IOrderExporter, OrderExporter>();
            services.AddSingleton<ICustomerExporter, CustomerExporter>();
            services.AddHttpClient();

            return services;
        }
    }
}
