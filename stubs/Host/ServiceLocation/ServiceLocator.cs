// Stands in for the CMS host framework: the static entry to the service container.
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.ServiceLocation
{
    /// <summary>
    /// Holds the locator of the running program; the initialization engine sets it once the
    /// container is built. Until then it is a locator over an empty container, in which every
    /// look-up finds nothing.
    /// </summary>
    public static class ServiceLocator
    {
        private static IServiceLocator _current = new ServiceProviderLocator(new ServiceCollection().BuildServiceProvider());

        /// <summary>Gets the current locator.</summary>
        public static IServiceLocator Current => _current;

        /// <summary>Sets the locator that <see cref="Current"/> returns.</summary>
        public static void SetLocator(IServiceLocator locator)
        {
            _current = locator;
        }
    }
}
