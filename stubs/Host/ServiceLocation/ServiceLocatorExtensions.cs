// Stands in for the CMS host framework: typed look-ups on a service provider or locator.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.ServiceLocation
{
    public static class ServiceLocatorExtensions
    {
        /// <summary>Gets the service of type <typeparamref name="T"/> from any provider; throws when none is registered.</summary>
        public static T GetInstance<T>(this IServiceProvider provider)
        {
            var locator = provider as IServiceLocator;
            if (locator != null)
            {
                return locator.GetInstance<T>();
            }
            var instance = provider.GetService(typeof(T));
            if (instance == null)
            {
                throw new InvalidOperationException("No service is registered for " + typeof(T).FullName + ".");
            }
            return (T)instance;
        }

        /// <summary>Gets every registered service of type <typeparamref name="T"/>.</summary>
        public static IEnumerable<T> GetAllInstances<T>(this IServiceProvider provider)
        {
            var locator = provider as IServiceLocator;
            if (locator != null)
            {
                return locator.GetAllInstances<T>();
            }
            return ((IEnumerable<T>)provider.GetService(typeof(IEnumerable<T>))) ?? Enumerable.Empty<T>();
        }

        /// <summary>Gets the service of type <typeparamref name="T"/> if one is registered.</summary>
        public static bool TryGetExistingInstance<T>(this IServiceProvider provider, out T instance)
        {
            var locator = provider as IServiceLocator;
            if (locator != null)
            {
                return locator.TryGetExistingInstance(out instance);
            }
            var value = provider.GetService(typeof(T));
            instance = value is T ? (T)value : default(T);
            return value is T;
        }
    }
}
