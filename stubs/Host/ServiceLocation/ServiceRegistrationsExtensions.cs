// Stands in for the CMS host framework: the registration methods that configurable modules call.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.ServiceLocation
{
    public static class ServiceRegistrationsExtensions
    {
        /// <summary>Registers <typeparamref name="TImplementation"/> as <typeparamref name="TService"/>, a new instance on every resolve.</summary>
        public static IServiceCollection AddTransient<TService, TImplementation>(this IServiceRegistrations services)
            where TService : class
            where TImplementation : class, TService
        {
            return ServiceCollectionServiceExtensions.AddTransient<TService, TImplementation>(services);
        }

        /// <summary>Registers <typeparamref name="TService"/> as itself, one instance for the program.</summary>
        public static IServiceCollection AddSingleton<TService>(this IServiceRegistrations services)
            where TService : class
        {
            return ServiceCollectionServiceExtensions.AddSingleton<TService>(services);
        }

        /// <summary>Registers <typeparamref name="TImplementation"/> as <typeparamref name="TService"/>, one instance for the program.</summary>
        public static IServiceCollection AddSingleton<TService, TImplementation>(this IServiceRegistrations services)
            where TService : class
            where TImplementation : class, TService
        {
            return ServiceCollectionServiceExtensions.AddSingleton<TService, TImplementation>(services);
        }

        /// <summary>Runs <paramref name="configure"/> on the options when they are first built.</summary>
        public static IServiceCollection Configure<TOptions>(this IServiceRegistrations services, Action<TOptions> configure)
            where TOptions : class
        {
            return OptionsServiceCollectionExtensions.Configure(services, configure);
        }
    }
}
