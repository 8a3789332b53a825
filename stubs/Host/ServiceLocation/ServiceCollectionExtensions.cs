// Stands in for the CMS host framework: the registration helpers that modules call on the service collection.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.ServiceLocation
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>Registers <typeparamref name="TImplementation"/> as <typeparamref name="TService"/>, one instance per HTTP request or thread.</summary>
        public static IServiceCollection AddHttpContextOrThreadScoped<TService, TImplementation>(this IServiceCollection services)
            where TService : class
            where TImplementation : class, TService
        {
            return services.AddHttpContextOrThreadScoped<TService>(provider => ActivatorUtilities.CreateInstance<TImplementation>(provider));
        }

        /// <summary>Registers the factory's result as <typeparamref name="TService"/>, one instance per HTTP request or thread.</summary>
        public static IServiceCollection AddHttpContextOrThreadScoped<TService>(this IServiceCollection services, Func<IServiceProvider, TService> factory)
            where TService : class
        {
            return services.AddHybrid(typeof(TService), provider => factory(provider));
        }

        /// <summary>Resolves <typeparamref name="TTo"/> as the instance registered for <typeparamref name="TFrom"/>.</summary>
        public static IServiceCollection Forward<TFrom, TTo>(this IServiceCollection services)
            where TFrom : class, TTo
            where TTo : class
        {
            return services.AddTransient<TTo>(provider => provider.GetRequiredService<TFrom>());
        }

        /// <summary>Registers a <see cref="ServiceAccessor{TService}"/> that resolves <typeparamref name="TService"/> when called.</summary>
        public static IServiceCollection AddServiceAccessor<TService>(this IServiceCollection services)
        {
            return services.AddSingleton<ServiceAccessor<TService>>(provider => () => provider.GetRequiredService<TService>());
        }

        internal static IServiceCollection AddHybrid(this IServiceCollection services, Type serviceType, Func<IServiceProvider, object> factory)
        {
            var key = new object();
            services.AddTransient(serviceType, provider => HybridScope.GetOrCreate(key, () => factory(provider)));
            return services;
        }
    }
}
