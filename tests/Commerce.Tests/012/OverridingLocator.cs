using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;

namespace Commerce.Tests.Part012
{
    /// <summary>
    /// The services of a started host, with some of them answered by the test's own: those that the host would read
    /// from data no test here has (the current visitor's market, stock).
    /// </summary>
    internal class OverridingLocator : IServiceLocator
    {
        private readonly IServiceLocator _host;
        private readonly Dictionary<Type, object> _services;

        public OverridingLocator(IServiceLocator host, Dictionary<Type, object> services)
        {
            _host = host;
            _services = services;
        }

        public object GetService(Type serviceType) => _services.TryGetValue(serviceType, out object service) ? service : _host.GetService(serviceType);
        public object GetInstance(Type serviceType) => _services.TryGetValue(serviceType, out object service) ? service : _host.GetInstance(serviceType);
        public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService));
        public IEnumerable<object> GetAllInstances(Type serviceType) => _services.TryGetValue(serviceType, out object service) ? new[] { service } : _host.GetAllInstances(serviceType);
        public IEnumerable<TService> GetAllInstances<TService>() => GetAllInstances(typeof(TService)).Cast<TService>();
        public bool TryGetExistingInstance(Type serviceType, out object instance) => (instance = GetService(serviceType)) != null;

        public bool TryGetExistingInstance<TService>(out TService instance)
        {
            bool found = TryGetExistingInstance(typeof(TService), out object value);
            instance = found ? (TService)value : default(TService);
            return found;
        }
    }
}
