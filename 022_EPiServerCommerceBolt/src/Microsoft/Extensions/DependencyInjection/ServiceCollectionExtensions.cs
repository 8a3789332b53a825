/*
 * Registers the Bolt payment method, one shared ApiService, its options and the named HTTP client
 * that ApiService needs.
 */
using EPiServer.Commerce.Bolt;
using EPiServer.Commerce.Order;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddBolt(this IServiceCollection services)
        {
            // TryAddEnumerable skips this pair if it is already registered, so calling AddBolt
            // twice adds one payment method.
            services.TryAddEnumerable(
                ServiceDescriptor.Transient<IPaymentMethod, BoltPaymentMethod>());
            services.AddSingleton<IApiService, ApiService>();
            // ApiService takes the options and the named "Bolt" client, so both are registered here.
            services.AddOptions<BoltOptions>();
            // Exposes the options value directly so ApiService can take BoltOptions.
            services.TryAddSingleton(provider => provider.GetRequiredService<Options.IOptions<BoltOptions>>().Value);
            services.AddHttpClient("Bolt");

            return services;
        }
    }
}
