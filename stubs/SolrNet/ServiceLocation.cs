// Stands in for the service locator library (Microsoft.Practices.ServiceLocation, version 1) that
// the SolrNet client ships with; the registry serves only version 2, under another namespace.
using System;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>Finds services by type and key.</summary>
    public interface IServiceLocator
    {
        T GetInstance<T>();

        T GetInstance<T>(string key);
    }

    /// <summary>The program's current service locator.</summary>
    public static class ServiceLocator
    {
        private static Func<IServiceLocator> _provider;

        public static IServiceLocator Current
        {
            get { return _provider(); }
        }

        public static void SetLocatorProvider(Func<IServiceLocator> provider)
        {
            _provider = provider;
        }
    }

    /// <summary>A service that could not be found.</summary>
    public class ActivationException : Exception
    {
        public ActivationException(string message)
            : base(message)
        {
        }
    }
}
