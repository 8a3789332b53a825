// Stands in for the CMS host framework: the service locator that the program resolves its services from.
using System;
using System.Collections.Generic;

namespace EPiServer.ServiceLocation
{
    /// <summary>
    /// Resolves services from the one container built at start-up.
    /// </summary>
    public interface IServiceLocator : IServiceProvider
    {
        /// <summary>Gets the service of the given type; throws when none is registered.</summary>
        object GetInstance(Type serviceType);

        /// <summary>Gets the service of type <typeparamref name="TService"/>; throws when none is registered.</summary>
        TService GetInstance<TService>();

        /// <summary>Gets every registered service of the given type.</summary>
        IEnumerable<object> GetAllInstances(Type serviceType);

        /// <summary>Gets every registered service of type <typeparamref name="TService"/>.</summary>
        IEnumerable<TService> GetAllInstances<TService>();

        /// <summary>Gets the service of the given type if one is registered.</summary>
        bool TryGetExistingInstance(Type serviceType, out object instance);

        /// <summary>Gets the service of type <typeparamref name="TService"/> if one is registered.</summary>
        bool TryGetExistingInstance<TService>(out TService instance);
    }
}
