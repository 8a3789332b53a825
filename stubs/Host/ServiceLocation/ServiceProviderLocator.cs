// Stands in for the CMS host framework: the locator over the built container.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.ServiceLocation
{
    internal class ServiceProviderLocator : IServiceLocator
    {
        private readonly IServiceProvider _provider;

        public ServiceProviderLocator(IServiceProvider provider)
        {
            _provider = provider;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IServiceLocator) || serviceType == typeof(IServiceProvider))
            {
                return this;
            }
            return _provider.GetService(serviceType);
        }

        public object GetInstance(Type serviceType)
        {
            var instance = GetService(serviceType);
            if (instance == null)
            {
                throw new InvalidOperationException("No service is registered for " + serviceType.FullName + ".");
            }
            return instance;
        }

        public TService GetInstance<TService>()
        {
            return (TService)GetInstance(typeof(TService));
        }

        public IEnumerable<TService> GetAllInstances<TService>()
        {
            return _provider.GetServices<TService>();
        }

        public bool TryGetExistingInstance<TService>(out TService instance)
        {
            object value;
            TryGetExistingInstance(typeof(TService), out value);
            instance = value is TService ? (TService)value : default(TService);
            return value is TService;
        }

        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return _provider.GetServices(serviceType);
        }

        public bool TryGetExistingInstance(Type serviceType, out object instance)
        {
            instance = GetService(serviceType);
            return instance != null;
        }
    }
}
